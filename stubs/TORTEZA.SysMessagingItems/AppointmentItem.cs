// Stands in for AppointmentItem of the maker's TORTEZA.SysMessagingItems library: a calendar
// event, filled from the Google event, with the .ics file a writer reads (ICSPath).
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class AppointmentRecurrence
    {
        public DateTime RecurrenceStartDate;
    }

    [Serializable]
    public class AppointmentItem : GenericMessageItem
    {
        public string ICSPath;
        public string Location;
        public string Organizer;
        public string NetShowURL;
        /// <summary>"mailto:" addresses, each followed by a comma.</summary>
        public string RequiredAttendees;
        public DateTime Start;
        public string StartTimeZone;
        public DateTime End;
        public string EndTimeZone;
        public AppointmentRecurrence RecurrenceObject = new AppointmentRecurrence();
    }
}
