// Stand-in for the GData extension elements of Google.GData.Extensions that the calendar and contacts
// feeds carry: times, recurrence, reminders, participants, places, phone numbers, organizations,
// postal addresses and a number value.
using System;

namespace Google.GData.Extensions
{
    public class When
    {
        public When(DateTime p_Start, DateTime p_End, bool p_AllDay)
        {
            StartTime = p_Start;
            EndTime = p_End;
            AllDay = p_AllDay;
        }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool AllDay { get; set; }
    }

    /// <summary>A recurring event's DTSTART, DTEND and RRULE lines (and VTIMEZONE), CRLF-ended.</summary>
    public class Recurrence
    {
        public string Value { get; set; }
    }

    public class Reminder
    {
        public enum ReminderMethod { unspecified, alert, all, email, none, sms }

        public ReminderMethod Method { get; set; }
        public int Minutes { get; set; }
        public int Hours { get; set; }
        public int Days { get; set; }
    }

    /// <summary>A participant: Rel ends in "#event.organizer" or "#event.attendee".</summary>
    public class Who
    {
        public string Rel { get; set; }
        public string Email { get; set; }
    }

    public class Where
    {
        public string ValueString { get; set; }
    }

    public class PhoneNumber
    {
        public string Value { get; set; }
        /// <summary>e.g. "http://schemas.google.com/g/2005#mobile".</summary>
        public string Rel { get; set; }

        public bool IsType(string p_Rel)
        {
            return Rel == p_Rel;
        }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string Title { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string Rel { get; set; }
        public string Pobox { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
    }

    public class SimpleElement
    {
        public float FloatValue { get; set; }
    }
}

namespace Google.GData.Extensions.MediaRss
{
    // Imported by the contacts download, which takes nothing from it; a namespace exists only with a type in it.
    internal static class NamespaceMarker { }
}
