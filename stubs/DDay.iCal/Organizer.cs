// Stand-in for DDay.iCal's Organizer / IOrganizer (ORGANIZER, e.g. "mailto:a@b.c").
namespace DDay.iCal
{
    public interface IOrganizer
    {
        string Value { get; }
        /// <summary>The CN parameter; none when null.</summary>
        string CommonName { get; set; }
        /// <summary>The SENT-BY parameter; none when null.</summary>
        System.Uri SentBy { get; set; }
    }

    public class Organizer : IOrganizer
    {
        public Organizer(string p_Value)
        {
            Value = p_Value;
        }

        public string Value { get; private set; }
        public string CommonName { get; set; }
        public System.Uri SentBy { get; set; }
    }
}
