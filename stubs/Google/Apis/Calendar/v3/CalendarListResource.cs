// Stand-in for Google.Apis.Calendar.v3.CalendarListResource: the account's calendars (its .ics files).
using System.IO;
using System.Linq;
using Google.Apis.Calendar.v3.Data;

namespace Google.Apis.Calendar.v3
{
    public class CalendarListResource
    {
        private readonly CalendarService m_Service;

        internal CalendarListResource(CalendarService p_Service)
        {
            m_Service = p_Service;
        }

        public ListRequest List()
        {
            return new ListRequest(m_Service);
        }

        public class ListRequest
        {
            private readonly CalendarService m_Service;

            internal ListRequest(CalendarService p_Service)
            {
                m_Service = p_Service;
            }

            public CalendarList Execute()
            {
                string strFolder = m_Service.CalendarsFolder();
                string[] arrFiles = Directory.Exists(strFolder) ? Directory.GetFiles(strFolder, "*.ics") : new string[0];
                // All calendars come at once, sorted and titled by id; the Calendar API pages its
                // results and gives each calendar's own title.
                return new CalendarList
                {
                    Items = arrFiles.OrderBy(f => f, System.StringComparer.Ordinal).Select(f => Path.GetFileNameWithoutExtension(f))
                        .Select(n => new CalendarListEntry { Id = n, Summary = n }).ToList()
                };
            }
        }
    }
}
