// Stand-in for DDay.iCal's Attendee (ATTENDEE, e.g. "mailto:a@b.c").
using System;

namespace DDay.iCal
{
    public class Attendee
    {
        public Attendee(Uri p_Value)
        {
            Value = p_Value;
        }

        public Uri Value { get; private set; }
    }
}
