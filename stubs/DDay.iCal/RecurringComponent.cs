// Stand-in for DDay.iCal's RecurringComponent: a component with recurrence rules and a recurrence id.
using System.Collections.Generic;

namespace DDay.iCal
{
    public class RecurringComponent
    {
        public RecurringComponent() { }

        public RecurringComponent(string p_Name)
        {
            Name = p_Name;
        }

        public string Name { get; set; }
        public iCalDateTime RecurrenceID { get; set; }
        public IList<IRecurrencePattern> RecurrenceRules { get; } = new List<IRecurrencePattern>();
    }
}
