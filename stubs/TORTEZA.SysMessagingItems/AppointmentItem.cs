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

    /// <summary>What kind of calendar entry an appointment is.</summary>
    public enum AppointmentType
    {
        Appointment,
        Meeting,
        MeetingReceived,
        MeetingCanceled
    }

    /// <summary>How the owner shows during the appointment.</summary>
    public enum BusyStatusType
    {
        Free,
        Tentative,
        Busy,
        OutOfOffice
    }

    public enum ImportanceType
    {
        Low,
        Normal,
        High
    }

    /// <summary>How a recurring appointment repeats; None when it does not.</summary>
    public enum RecurrencePatternType
    {
        None,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    [Serializable]
    public class AppointmentItem : GenericMessageItem
    {
        /// <summary>Size of the appointment in bytes, as the space a writer needs for it.</summary>
        public long Size;
        public AppointmentType AppoinmentType;
        public BusyStatusType BusyStatus = BusyStatusType.Busy;
        public ImportanceType Importance = ImportanceType.Normal;
        public RecurrencePatternType RecurrenceType;
        /// <summary>The recurrence rule as text, e.g. "RRULE:FREQ=WEEKLY;COUNT=4".</summary>
        public string RecurrenceString;
        /// <summary>The description as RTF, when the source has one.</summary>
        public string RTFBody;

        /// <summary>The same value as m_objIPMClassType.</summary>
        public IPMClassType IPMClass
        {
            get { return m_objIPMClassType; }
            set { m_objIPMClassType = value; }
        }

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
