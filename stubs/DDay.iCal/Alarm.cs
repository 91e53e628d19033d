// Stand-in for DDay.iCal's Alarm / IAlarm / AlarmAction / Trigger / ITrigger (a VALARM and its TRIGGER).
using System;

namespace DDay.iCal
{
    public enum AlarmAction
    {
        Audio,
        Display,
        Email,
        Procedure
    }

    public interface IAlarm
    {
        AlarmAction Action { get; set; }
        ITrigger Trigger { get; set; }
    }

    public class Alarm : IAlarm
    {
        public AlarmAction Action { get; set; } = AlarmAction.Display;
        public ITrigger Trigger { get; set; }
    }

    public interface ITrigger
    {
        TimeSpan Duration { get; }
    }

    /// <summary>A trigger relative to the event's start.</summary>
    public class Trigger : ITrigger
    {
        public Trigger(TimeSpan p_Duration)
        {
            Duration = p_Duration;
        }

        public TimeSpan Duration { get; private set; }
    }
}
