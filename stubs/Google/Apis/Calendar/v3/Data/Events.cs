// Stand-in for Google.Apis.Calendar.v3.Data.Events: a calendar's events, with the calendar's title.
using System.Collections.Generic;

namespace Google.Apis.Calendar.v3.Data
{
    public class Events
    {
        public string Summary { get; set; }
        public IList<Event> Items { get; set; }
        public string NextPageToken { get; set; }
    }
}
