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
    }

    // Stand-in for DDay.iCal's EventStatus (STATUS of a VEVENT).
    public enum EventStatus
    {
        Tentative,
        Confirmed,
        Cancelled
    }
}
