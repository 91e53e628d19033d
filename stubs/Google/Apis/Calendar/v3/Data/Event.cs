// Stand-in for Google.Apis.Calendar.v3.Data.Event (with EventDateTime, EventAttendee, EventReminder):
// a calendar event as the Calendar API gives it.
using System;
using System.Collections.Generic;

namespace Google.Apis.Calendar.v3.Data
{
    public class Event
    {
        public class CreatorData
        {
            public string Email { get; set; }
        }

        public class SourceData
        {
            public string Title { get; set; }
        }

        public class ExtendedPropertiesData
        {
            public IDictionary<string, string> Private__ { get; set; }
            public IDictionary<string, string> Shared { get; set; }
        }

        public class RemindersData
        {
            public IList<EventReminder> Overrides { get; set; }
        }

        public string Id { get; set; }
        public string ICalUID { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public string HtmlLink { get; set; }
        public string ColorId { get; set; }
        public string Visibility { get; set; }
        public string RecurringEventId { get; set; }
        public int? Sequence { get; set; }
        public bool? AnyoneCanAddSelf { get; set; }
        public bool? AttendeesOmitted { get; set; }
        public bool? EndTimeUnspecified { get; set; }
        public bool? PrivateCopy { get; set; }
        public DateTime? Created { get; set; }
        public CreatorData Creator { get; set; }
        public SourceData Source { get; set; }
        public EventDateTime Start { get; set; }
        public EventDateTime End { get; set; }
        public IList<EventAttendee> Attendees { get; set; }
        public IList<string> Recurrence { get; set; }
        public RemindersData Reminders { get; set; }
        public ExtendedPropertiesData ExtendedProperties { get; set; }
    }

    public class EventDateTime
    {
        public string Date { get; set; }
        public DateTime? DateTime { get; set; }
        public string TimeZone { get; set; }
    }

    public class EventAttendee
    {
        public string Email { get; set; }
    }

    public class EventReminder
    {
        public string Method { get; set; }
        public int? Minutes { get; set; }
    }
}
