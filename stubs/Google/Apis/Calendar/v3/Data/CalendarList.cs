// Stand-in for Google.Apis.Calendar.v3.Data.CalendarList and CalendarListEntry: the account's calendars.
using System.Collections.Generic;

namespace Google.Apis.Calendar.v3.Data
{
    public class CalendarList
    {
        public IList<CalendarListEntry> Items { get; set; }
    }

    public class CalendarListEntry
    {
        public string Id { get; set; }
        public string Summary { get; set; }
    }
}
