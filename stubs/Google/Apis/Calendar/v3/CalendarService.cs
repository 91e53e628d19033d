// Stand-in for Google.Apis.Calendar.v3.CalendarService: each <root>/<email>/calendars/<name>.ics of the
// signed-in account is a calendar with id and title <name>, its VEVENTs the calendar's events.
using Google.Apis.Services;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
            public const string CalendarReadonly = "https://www.googleapis.com/auth/calendar.readonly";
            public const string CalendarEventsReadonly = "https://www.googleapis.com/auth/calendar.events.readonly";
        }

        public CalendarService(Initializer p_Initializer) : base(p_Initializer)
        {
            CalendarList = new CalendarListResource(this);
            Calendars = new CalendarsResource(this);
            Events = new EventsResource(this);
        }

        public CalendarListResource CalendarList { get; private set; }
        public CalendarsResource Calendars { get; private set; }
        public EventsResource Events { get; private set; }

        /// <summary>The .ics file of a calendar id; throws as Google does for an unknown calendar.</summary>
        internal string CalendarFile(string p_CalendarId)
        {
            string strPath = System.IO.Path.Combine(CalendarsFolder(), (p_CalendarId ?? "") + ".ics");
            if (string.IsNullOrEmpty(p_CalendarId) || p_CalendarId.IndexOfAny(new[] { '/', '\\' }) >= 0 || !System.IO.File.Exists(strPath))
                throw new GoogleApiException("calendar", "Not Found: " + p_CalendarId);
            return strPath;
        }

        internal string CalendarsFolder()
        {
            return System.IO.Path.Combine(AccountFolder(), "calendars");
        }
    }
}
