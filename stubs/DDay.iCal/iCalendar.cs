// Stand-in for DDay.iCal's iCalendar (a calendar of events), which can't be had here.
using System.Collections.Generic;
using System.IO;

namespace DDay.iCal
{
    public class iCalendar
    {
        public IList<Event> Events { get; } = new List<Event>();

        /// <summary>Creates an event and adds it to this calendar.</summary>
        public T Create<T>() where T : Event, new()
        {
            T p_Event = new T();
            Events.Add(p_Event);
            return p_Event;
        }

        /// <summary>Reads every VCALENDAR of an iCalendar (.ics) file.</summary>
        public static IList<iCalendar> LoadFromFile(string p_Path)
        {
            using (StreamReader objReader = new StreamReader(p_Path))
                return Serialization.iCalendar.iCalendarSerializer.Parse(objReader);
        }
    }
}
