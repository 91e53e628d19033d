// Stand-in for DDay.iCal's RecurrencePattern / IRecurrencePattern: an RRULE kept as its text.
using System;
using System.Text.RegularExpressions;

namespace DDay.iCal
{
    public interface IRecurrencePattern
    {
        DateTime Until { get; set; }
    }

    public class RecurrencePattern : IRecurrencePattern
    {
        private string m_Rule;
        private DateTime m_Until = DateTime.MinValue;

        /// <summary>
        /// Takes a rule such as "FREQ=WEEKLY;COUNT=3", with or without "RRULE:", or recurrence text
        /// (DTSTART, DTEND, RRULE lines) whose RRULE line it takes.
        /// </summary>
        public RecurrencePattern(string p_Value)
        {
            Match objLine = Regex.Match(p_Value, @"^RRULE:([^\r\n]*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            p_Value = objLine.Success ? objLine.Groups[1].Value : p_Value;
            m_Rule = p_Value.StartsWith("RRULE:", StringComparison.OrdinalIgnoreCase) ? p_Value.Substring(6) : p_Value;
        }

        /// <summary>Setting it rewrites the rule's UNTIL part (keeping a "Z" that was there).</summary>
        public DateTime Until
        {
            get { return m_Until; }
            set
            {
                m_Until = value;
                Match objMatch = Regex.Match(m_Rule, @"UNTIL=([0-9TZ]*)", RegexOptions.IgnoreCase);
                string strUntil = "UNTIL=" + value.ToString("yyyyMMdd'T'HHmmss") +
                    (value.Kind == DateTimeKind.Utc || objMatch.Groups[1].Value.EndsWith("Z") ? "Z" : "");
                m_Rule = objMatch.Success ? m_Rule.Replace(objMatch.Value, strUntil) : m_Rule + ";" + strUntil;
            }
        }

        public override string ToString()
        {
            return m_Rule;
        }
    }
}
