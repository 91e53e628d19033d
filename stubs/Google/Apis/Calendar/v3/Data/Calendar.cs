// Stand-in for Google.Apis.Calendar.v3.Data.Calendar: one calendar.
namespace Google.Apis.Calendar.v3.Data
{
    public class Calendar
    {
        public string Id { get; set; }
        public string Summary { get; set; }
    }
}
