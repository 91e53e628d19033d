// Stand-in for DDay.iCal's Organizer / IOrganizer (ORGANIZER, e.g. "mailto:a@b.c").
namespace DDay.iCal
{
    public interface IOrganizer
    {
        string Value { get; }
    }

    public class Organizer : IOrganizer
    {
        public Organizer(string p_Value)
        {
            Value = p_Value;
        }

        public string Value { get; private set; }
    }
}
