// Stand-in for Google.Apis.Calendar.v3.CalendarsResource: one calendar (.ics file) by id.
using Google.Apis.Calendar.v3.Data;

namespace Google.Apis.Calendar.v3
{
    public class CalendarsResource
    {
        private readonly CalendarService m_Service;

        internal CalendarsResource(CalendarService p_Service)
        {
            m_Service = p_Service;
        }

        public GetRequest Get(string p_CalendarId)
        {
            return new GetRequest(m_Service, p_CalendarId);
        }

        public class GetRequest
        {
            private readonly CalendarService m_Service;
            private readonly string m_CalendarId;

            internal GetRequest(CalendarService p_Service, string p_CalendarId)
            {
                m_Service = p_Service;
                m_CalendarId = p_CalendarId;
            }

            public Data.Calendar Execute()
            {
                m_Service.CalendarFile(m_CalendarId);
                // The title is the id here; the Calendar API returns the calendar's own title.
                return new Data.Calendar { Id = m_CalendarId, Summary = m_CalendarId };
            }
        }
    }
}
