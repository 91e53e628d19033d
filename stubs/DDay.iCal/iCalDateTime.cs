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

        public DateTime Value { get; private set; }
        public bool HasTime { get; private set; }
        public string TZID { get; set; }
    }
}
