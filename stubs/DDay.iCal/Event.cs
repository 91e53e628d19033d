// Stand-in for DDay.iCal's Event (a VEVENT).
using System;
using System.Collections.Generic;

namespace DDay.iCal
{
    public class Event : RecurringComponent
    {
        public Event() : base("VEVENT") { }

        public string UID { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public EventStatus? Status { get; set; }
        public Uri Url { get; set; }
        public IOrganizer Organizer { get; set; }
        public IList<Attendee> Attendees { get; } = new List<Attendee>();
        public iCalDateTime Created { get; set; }
        public iCalDateTime Start { get; set; }
        public iCalDateTime End { get; set; }
        public IList<IAlarm> Alarms { get; } = new List<IAlarm>();
        /// <summary>CLASS, e.g. "PRIVATE"; none when null.</summary>
        public string Class { get; set; }

        /// <summary>An event of whole days: setting it makes Start and End dates.</summary>
        public bool IsAllDay
        {
            get { return Start != null && !Start.HasTime; }
            set
            {
                if (!value)
                    return;
                if (Start != null)
                    Start = new iCalDateTime(Start.Value.Year, Start.Value.Month, Start.Value.Day);
                if (End != null)
                    End = new iCalDateTime(End.Value.Year, End.Value.Month, End.Value.Day);
            }
        }
    }

    // Stand-in for DDay.iCal's EventStatus (STATUS of a VEVENT).
    public enum EventStatus
    {
        Tentative,
        Confirmed,
        Cancelled
    }
}
