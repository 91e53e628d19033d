// Stand-in for DDay.iCal's iCalDateTime: a date, or a date and time that is UTC, floating or in a TZID.
using System;

namespace DDay.iCal
{
    public class iCalDateTime
    {
        public iCalDateTime(DateTime p_Value)
        {
            Value = p_Value;
            HasTime = true;
        }

        public iCalDateTime(int p_Year, int p_Month, int p_Day, int p_Hour, int p_Minute, int p_Second)
            : this(new DateTime(p_Year, p_Month, p_Day, p_Hour, p_Minute, p_Second)) { }

        public iCalDateTime(int p_Year, int p_Month, int p_Day)
        {
            Value = new DateTime(p_Year, p_Month, p_Day);
            HasTime = false;
        }

        /// <summary>Takes "20240105" (date), "20240105T093000Z" (UTC) or "20240105T093000".</summary>
        public iCalDateTime(string p_Value)
        {
            iCalDateTime objDate = Serialization.iCalendar.iCalendarSerializer.ParseDate(new string[0], p_Value);
            Value = objDate.Value;
            HasTime = objDate.HasTime;
        }

        public DateTime Value { get; private set; }
        /// <summary>The value in local time (a UTC value converted, any other as it is).</summary>
        public DateTime Local { get { return Value.Kind == DateTimeKind.Utc ? Value.ToLocalTime() : Value; } }

        public TimeSpan Subtract(iCalDateTime p_Other)
        {
            return Value - p_Other.Value;
        }
        public bool HasTime { get; private set; }
        public string TZID { get; set; }
    }
}
