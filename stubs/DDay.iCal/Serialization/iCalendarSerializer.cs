// Stand-in for DDay.iCal's iCalendarSerializer: writes iCalendar (RFC 5545) text and reads it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Cal = DDay.iCal;

namespace DDay.iCal.Serialization.iCalendar
{
    public class iCalendarSerializer
    {
        #region Writing
        /// <summary>Writes the calendar to p_Path as a VCALENDAR (UTF-8, CRLF, folded lines).</summary>
        public void Serialize(Cal.iCalendar p_Calendar, string p_Path)
        {
            StringBuilder sb = new StringBuilder();
            Line(sb, "BEGIN:VCALENDAR");
            Line(sb, "VERSION:2.0");
            Line(sb, "PRODID:-//MailBackup//DDay.iCal stand-in//EN");
            // Only the calendar's events are written in this stub; DDay.iCal's serializer also
            // writes the calendar's other components, such as to-dos, journals and time zones.
            foreach (Event objEvent in p_Calendar.Events)
            {
                Line(sb, "BEGIN:VEVENT");
                Line(sb, "UID:" + (objEvent.UID ?? Guid.NewGuid().ToString()));
                Line(sb, "DTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'"));
                Date(sb, "CREATED", objEvent.Created);
                Date(sb, "DTSTART", objEvent.Start);
                Date(sb, "DTEND", objEvent.End);
                Text(sb, "SUMMARY", objEvent.Summary);
                Text(sb, "DESCRIPTION", objEvent.Description);
                Text(sb, "LOCATION", objEvent.Location);
                if (objEvent.Status.HasValue)
                    Line(sb, "STATUS:" + objEvent.Status.Value.ToString().ToUpperInvariant());
                if (objEvent.Organizer != null)
                    Line(sb, "ORGANIZER" + (objEvent.Organizer.CommonName == null ? "" : ";CN=\"" + objEvent.Organizer.CommonName + "\"")
                        + (objEvent.Organizer.SentBy == null ? "" : ";SENT-BY=\"" + objEvent.Organizer.SentBy.OriginalString + "\"") + ":" + objEvent.Organizer.Value);
                if (objEvent.Class != null)
                    Line(sb, "CLASS:" + objEvent.Class);
                foreach (Attendee objAttendee in objEvent.Attendees)
                    Line(sb, "ATTENDEE:" + objAttendee.Value.OriginalString);
                if (objEvent.Url != null)
                    Line(sb, "URL:" + objEvent.Url.OriginalString);
                foreach (IRecurrencePattern objRule in objEvent.RecurrenceRules)
                    Line(sb, "RRULE:" + objRule);
                Date(sb, "RECURRENCE-ID", objEvent.RecurrenceID);
                foreach (IAlarm objAlarm in objEvent.Alarms)
                {
                    Line(sb, "BEGIN:VALARM");
                    Line(sb, "ACTION:" + objAlarm.Action.ToString().ToUpperInvariant());
                    if (objAlarm.Trigger != null)
                        Line(sb, "TRIGGER:" + FormatDuration(objAlarm.Trigger.Duration));
                    Line(sb, "END:VALARM");
                }
                Line(sb, "END:VEVENT");
            }
            Line(sb, "END:VCALENDAR");
            File.WriteAllText(p_Path, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Adds a content line, folded after 75 characters.</summary>
        private static void Line(StringBuilder sb, string p_Line)
        {
            int i = Math.Min(75, p_Line.Length);
            sb.Append(p_Line, 0, i).Append("\r\n");
            for (; i < p_Line.Length; i += 74)
                sb.Append(' ').Append(p_Line, i, Math.Min(74, p_Line.Length - i)).Append("\r\n");
        }

        private static void Text(StringBuilder sb, string p_Name, string p_Value)
        {
            if (p_Value == null)
                return;
            Line(sb, p_Name + ":" + p_Value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                .Replace("\r\n", "\\n").Replace("\n", "\\n"));
        }

        private static void Date(StringBuilder sb, string p_Name, iCalDateTime p_Date)
        {
            if (p_Date == null)
                return;
            if (!p_Date.HasTime)
                Line(sb, p_Name + ";VALUE=DATE:" + p_Date.Value.ToString("yyyyMMdd"));
            else if (p_Date.Value.Kind == DateTimeKind.Utc)
                Line(sb, p_Name + ":" + p_Date.Value.ToString("yyyyMMdd'T'HHmmss'Z'"));
            else
                Line(sb, p_Name + (string.IsNullOrEmpty(p_Date.TZID) ? "" : ";TZID=" + p_Date.TZID) + ":" + p_Date.Value.ToString("yyyyMMdd'T'HHmmss"));
        }

        private static string FormatDuration(TimeSpan p_Span)
        {
            TimeSpan ts = p_Span.Duration();
            string strTime = (ts.Hours > 0 ? ts.Hours + "H" : "") + (ts.Minutes > 0 ? ts.Minutes + "M" : "") + (ts.Seconds > 0 ? ts.Seconds + "S" : "");
            return (p_Span < TimeSpan.Zero ? "-" : "") + "P" + (ts.Days > 0 ? ts.Days + "D" : "") +
                (strTime.Length > 0 || ts.Days == 0 ? "T" + (strTime.Length > 0 ? strTime : "0S") : "");
        }
        #endregion

        #region Reading
        /// <summary>Reads VCALENDARs with their VEVENTs (and VALARMs) from iCalendar text.</summary>
        internal static IList<Cal.iCalendar> Parse(TextReader p_Reader)
        {
            List<Cal.iCalendar> lstCalendars = new List<Cal.iCalendar>();
            Cal.iCalendar objCalendar = null;
            Event objEvent = null;
            Alarm objAlarm = null;
            foreach (string strLine in Unfold(p_Reader))
            {
                int iColon = ValueStart(strLine);
                if (iColon < 0)
                    continue;
                string[] arrHead = strLine.Substring(0, iColon).Split(';');
                string strName = arrHead[0].ToUpperInvariant();
                string strValue = strLine.Substring(iColon + 1);
                string strUpper = strValue.Trim().ToUpperInvariant();
                // Reading in this stub builds only calendars, events and their alarms: lines of
                // any other component, such as a VTODO or VTIMEZONE, match no branch and are
                // dropped, whereas DDay.iCal loads those components too.
                if (strName == "BEGIN" && strUpper == "VCALENDAR")
                    lstCalendars.Add(objCalendar = new Cal.iCalendar());
                else if (strName == "BEGIN" && strUpper == "VEVENT" && objCalendar != null)
                    objEvent = objCalendar.Create<Event>();
                else if (strName == "BEGIN" && strUpper == "VALARM" && objEvent != null)
                    objAlarm = new Alarm();
                else if (strName == "END" && strUpper == "VALARM" && objAlarm != null)
                {
                    objEvent.Alarms.Add(objAlarm);
                    objAlarm = null;
                }
                else if (strName == "END" && strUpper == "VEVENT")
                    objEvent = null;
                else if (objAlarm != null)
                {
                    if (strName == "ACTION")
                        objAlarm.Action = (AlarmAction)Enum.Parse(typeof(AlarmAction), strUpper, true);
                    else if (strName == "TRIGGER")
                        objAlarm.Trigger = new Trigger(ParseDuration(strUpper));
                }
                else if (objEvent != null)
                    SetProperty(objEvent, strName, arrHead, strValue);
            }
            return lstCalendars;
        }

        private static void SetProperty(Event p_Event, string p_Name, string[] p_Head, string p_Value)
        {
            // Properties not named here are dropped in this stub, and ORGANIZER keeps only its
            // value, not its CN or SENT-BY parameters; DDay.iCal keeps other properties on the
            // component and reads those parameters into the organizer.
            switch (p_Name)
            {
                case "UID": p_Event.UID = p_Value; break;
                case "SUMMARY": p_Event.Summary = Unescape(p_Value); break;
                case "DESCRIPTION": p_Event.Description = Unescape(p_Value); break;
                case "LOCATION": p_Event.Location = Unescape(p_Value); break;
                case "STATUS": p_Event.Status = (EventStatus)Enum.Parse(typeof(EventStatus), p_Value.Trim(), true); break;
                case "URL": p_Event.Url = new Uri(p_Value); break;
                case "ORGANIZER": p_Event.Organizer = new Organizer(p_Value); break;
                case "ATTENDEE": p_Event.Attendees.Add(new Attendee(new Uri(p_Value))); break;
                case "RRULE": p_Event.RecurrenceRules.Add(new RecurrencePattern(p_Value)); break;
                case "CREATED": p_Event.Created = ParseDate(p_Head, p_Value); break;
                case "DTSTART": p_Event.Start = ParseDate(p_Head, p_Value); break;
                case "DTEND": p_Event.End = ParseDate(p_Head, p_Value); break;
                case "RECURRENCE-ID": p_Event.RecurrenceID = ParseDate(p_Head, p_Value); break;
            }
        }

        /// <summary>Joins folded lines (a line starting with a space or tab continues the one before).</summary>
        private static IEnumerable<string> Unfold(TextReader p_Reader)
        {
            string strLine, strCurrent = null;
            while ((strLine = p_Reader.ReadLine()) != null)
            {
                if (strCurrent != null && strLine.Length > 0 && (strLine[0] == ' ' || strLine[0] == '\t'))
                {
                    strCurrent += strLine.Substring(1);
                    continue;
                }
                if (strCurrent != null)
                    yield return strCurrent;
                strCurrent = strLine;
            }
            if (strCurrent != null)
                yield return strCurrent;
        }

        /// <summary>Index of the colon that ends name and parameters (a quoted parameter may hold colons).</summary>
        private static int ValueStart(string p_Line)
        {
            bool bQuoted = false;
            for (int i = 0; i < p_Line.Length; i++)
            {
                if (p_Line[i] == '"')
                    bQuoted = !bQuoted;
                else if (p_Line[i] == ':' && !bQuoted)
                    return i;
            }
            return -1;
        }

        private static string Unescape(string p_Value)
        {
            return Regex.Replace(p_Value, @"\\([\\;,nN])", m => m.Groups[1].Value.ToLowerInvariant() == "n" ? "\n" : m.Groups[1].Value);
        }

        /// <summary>"20240105" (date), "20240105T093000Z" (UTC) or "20240105T093000" (floating or TZID).</summary>
        internal static iCalDateTime ParseDate(string[] p_Head, string p_Value)
        {
            string strValue = p_Value.Trim();
            if (strValue.Length == 8)
                return new iCalDateTime(int.Parse(strValue.Substring(0, 4)), int.Parse(strValue.Substring(4, 2)), int.Parse(strValue.Substring(6, 2)));
            bool bUtc = strValue.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            DateTime dt = DateTime.ParseExact(strValue.TrimEnd('Z', 'z'), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            iCalDateTime objDate = new iCalDateTime(DateTime.SpecifyKind(dt, bUtc ? DateTimeKind.Utc : DateTimeKind.Unspecified));
            foreach (string strParam in p_Head)
            {
                if (strParam.StartsWith("TZID=", StringComparison.OrdinalIgnoreCase))
                    objDate.TZID = strParam.Substring(5).Trim('"');
            }
            return objDate;
        }

        private static TimeSpan ParseDuration(string p_Value)
        {
            Match m = Regex.Match(p_Value, @"^([+-])?P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$");
            if (!m.Success)
                throw new FormatException("Not an iCalendar duration: " + p_Value);
            Func<int, int> Part = i => m.Groups[i].Success ? int.Parse(m.Groups[i].Value) : 0;
            TimeSpan ts = new TimeSpan(Part(2) * 7 + Part(3), Part(4), Part(5), Part(6));
            return m.Groups[1].Value == "-" ? ts.Negate() : ts;
        }
        #endregion
    }
}
