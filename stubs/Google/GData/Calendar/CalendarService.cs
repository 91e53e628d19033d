// Stand-in for Google.GData.Calendar (GData Calendar API): each <root>/<email>/calendars/<name>.ics of
// the signed-in account is a calendar titled <name> (feed ".../feeds/default/allcalendars/full"), its
// VEVENTs the entries of its event feed (".../feeds/<name>/private/full"). A recurring event carries
// its DTSTART, DTEND and RRULE (and the VTIMEZONE of a TZID) as recurrence text, any other its times.
using System;
using System.IO;
using System.Linq;
using DDay.iCal;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Calendar
{
    public class CalendarService : Service
    {
        private const string Feeds = "https://www.google.com/calendar/feeds/";

        public CalendarService(string p_ApplicationName) : base(p_ApplicationName)
        {
        }

        /// <summary>
        /// The query is ignored here: every .ics file in the account's calendars folder is listed,
        /// whereas the real service requests the feed at the query's address.
        /// </summary>
        public CalendarFeed Query(CalendarQuery p_Query)
        {
            CalendarFeed objFeed = new CalendarFeed();
            string strFolder = Path.Combine(AccountFolder(), "calendars");
            foreach (string strFile in Directory.Exists(strFolder) ? Directory.GetFiles(strFolder, "*.ics").OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>())
            {
                string strName = Path.GetFileNameWithoutExtension(strFile);
                objFeed.Entries.Add(new CalendarEntry
                {
                    Id = new AtomId { Uri = new AtomUri(Feeds + "default/allcalendars/full/" + Uri.EscapeDataString(strName)) },
                    Title = new AtomTextConstruct { Text = strName }
                });
            }
            return objFeed;
        }

        /// <summary>
        /// Only the calendar name in the address is read; its query parameters are ignored and all
        /// of the calendar's events come back in one feed, whereas the real service filters the
        /// events by those parameters.
        /// </summary>
        public EventFeed Query(EventQuery p_Query)
        {
            string[] arrPath = p_Query.Uri.AbsolutePath.Split('/');
            string strName = Uri.UnescapeDataString(arrPath[arrPath.Length - 3]);
            string strFile = Path.Combine(AccountFolder(), "calendars", strName + ".ics");
            if (strName.IndexOfAny(new[] { '/', '\\' }) >= 0 || !File.Exists(strFile))
                throw new GoogleApiException("calendar", "Not Found: " + p_Query.Uri);
            EventFeed objFeed = new EventFeed();
            foreach (Event objEvent in iCalendar.LoadFromFile(strFile).SelectMany(c => c.Events))
                objFeed.Entries.Add(Entry(objEvent));
            return objFeed;
        }

        private static EventEntry Entry(Event p_Event)
        {
            EventEntry objEntry = new EventEntry();
            objEntry.Title.Text = p_Event.Summary;
            objEntry.Content.Content = p_Event.Description;
            iCalDateTime objEnd = p_Event.End ?? p_Event.Start;
            if (p_Event.RecurrenceRules.Count > 0)
            {
                string strZone = p_Event.Start.TZID;
                objEntry.Recurrence = new Recurrence
                {
                    Value = Line("DTSTART", p_Event.Start) + Line("DTEND", objEnd) + string.Concat(p_Event.RecurrenceRules.Select(r => "RRULE:" + r + "\r\n"))
                        + (strZone == null ? "" : "BEGIN:VTIMEZONE\r\nTZID:" + strZone + "\r\nEND:VTIMEZONE\r\n")
                };
            }
            else if (p_Event.Start != null)
                objEntry.Times.Add(new When(p_Event.Start.Value, objEnd.Value, !p_Event.Start.HasTime));
            foreach (IAlarm objAlarm in p_Event.Alarms.Where(a => a.Trigger != null))
            {
                int iMinutes = (int)-objAlarm.Trigger.Duration.TotalMinutes;
                Reminder objReminder = new Reminder { Method = objAlarm.Action == AlarmAction.Email ? Reminder.ReminderMethod.email : Reminder.ReminderMethod.alert };
                if (iMinutes % 1440 == 0 && iMinutes != 0)
                    objReminder.Days = iMinutes / 1440;
                else if (iMinutes % 60 == 0 && iMinutes != 0)
                    objReminder.Hours = iMinutes / 60;
                else
                    objReminder.Minutes = iMinutes;
                objEntry.Reminders.Add(objReminder);
            }
            if (p_Event.Organizer != null)
                objEntry.Participants.Add(new Who { Rel = "http://schemas.google.com/g/2005#event.organizer", Email = Address(p_Event.Organizer.Value) });
            foreach (Attendee objAttendee in p_Event.Attendees)
                objEntry.Participants.Add(new Who { Rel = "http://schemas.google.com/g/2005#event.attendee", Email = Address(objAttendee.Value.OriginalString) });
            if (p_Event.Location != null)
                objEntry.Locations.Add(new Where { ValueString = p_Event.Location });
            return objEntry;
        }

        private static string Address(string p_MailTo)
        {
            return p_MailTo.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? p_MailTo.Substring(7) : p_MailTo;
        }

        /// <summary>A DTSTART or DTEND line as iCalendar writes it.</summary>
        private static string Line(string p_Name, iCalDateTime p_Date)
        {
            if (!p_Date.HasTime)
                return p_Name + ";VALUE=DATE:" + p_Date.Value.ToString("yyyyMMdd") + "\r\n";
            return p_Name + (p_Date.TZID == null ? "" : ";TZID=" + p_Date.TZID) + ":" + p_Date.Value.ToString("yyyyMMdd'T'HHmmss")
                + (p_Date.Value.Kind == DateTimeKind.Utc ? "Z" : "") + "\r\n";
        }
    }

    public class CalendarQuery : FeedQuery
    {
    }

    public class EventQuery : FeedQuery
    {
        public EventQuery()
        {
        }

        public EventQuery(string p_BaseUri) : base(p_BaseUri)
        {
        }
    }

    public class CalendarFeed : AtomFeed
    {
    }

    public class CalendarEntry : AtomEntry
    {
    }

    public class EventFeed : AtomFeed
    {
    }

    public class EventEntry : AtomEntry
    {
        /// <summary>Value ends in "#event.default", "#event.private" or "#event.public".</summary>
        public class Visibility
        {
            /// <summary>
            /// Entries built here never set it, so it stays event.default, whereas the real entry
            /// carries the visibility that the feed reports.
            /// </summary>
            public string Value { get; set; } = "http://schemas.google.com/g/2005#event.default";
        }

        public System.Collections.Generic.List<When> Times { get; } = new System.Collections.Generic.List<When>();
        /// <summary>Null for an event that does not recur.</summary>
        public Recurrence Recurrence { get; set; }
        public Visibility EventVisibility { get; } = new Visibility();
        public System.Collections.Generic.List<Reminder> Reminders { get; } = new System.Collections.Generic.List<Reminder>();
        public System.Collections.Generic.List<Who> Participants { get; } = new System.Collections.Generic.List<Who>();
        public System.Collections.Generic.List<Where> Locations { get; } = new System.Collections.Generic.List<Where>();
    }
}
