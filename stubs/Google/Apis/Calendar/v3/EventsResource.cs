// Stand-in for Google.Apis.Calendar.v3.EventsResource: the events of a calendar, read from its .ics file
// (through the DDay.iCal stand-in) and given in the shape the Calendar API gives them.
using System;
using System.Collections.Generic;
using System.Linq;
using DDay.iCal;
using Google.Apis.Calendar.v3.Data;
using GEvent = Google.Apis.Calendar.v3.Data.Event;
using ICalEvent = DDay.iCal.Event;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// Builds a calendar's event list from its local .ics file, where the real EventsResource
    /// fetches it from the Google Calendar API. ListRequest.Execute loads every VCALENDAR in the
    /// file, turns each VEVENT into the API's Event shape through ToGoogle, and pages the whole
    /// list in memory.
    /// </summary>
    public class EventsResource
    {
        private readonly CalendarService m_Service;

        internal EventsResource(CalendarService p_Service)
        {
            m_Service = p_Service;
        }

        public ListRequest List(string p_CalendarId)
        {
            return new ListRequest(m_Service, p_CalendarId);
        }

        public class ListRequest
        {
            private readonly CalendarService m_Service;
            private readonly string m_CalendarId;

            internal ListRequest(CalendarService p_Service, string p_CalendarId)
            {
                m_Service = p_Service;
                m_CalendarId = p_CalendarId;
            }

            public string PageToken { get; set; }

            /// <summary>One page of 250 events, the API's default page size; the token is the next page's first index.</summary>
            public Events Execute()
            {
                string strPath = m_Service.CalendarFile(m_CalendarId);
                List<GEvent> lstEvents = new List<GEvent>();
                foreach (iCalendar objCalendar in iCalendar.LoadFromFile(strPath))
                    lstEvents.AddRange(objCalendar.Events.Select(e => ToGoogle(e, strPath)));
                string strNext;
                List<GEvent> lstPage = Paging.Page(lstEvents, PageToken, 250, out strNext);
                return new Events { Summary = m_CalendarId, Items = lstPage, NextPageToken = strNext };
            }
        }

        private static GEvent ToGoogle(ICalEvent p_Event, string p_Path)
        {
            // HtmlLink becomes the .ics file's URI with the event UID as its fragment, where the
            // real API gives a link to the event in Google Calendar's web page.
            GEvent objEvent = new GEvent
            {
                Id = p_Event.UID,
                ICalUID = p_Event.UID,
                Summary = p_Event.Summary,
                Description = p_Event.Description,
                Location = p_Event.Location,
                Status = p_Event.Status.HasValue ? p_Event.Status.Value.ToString().ToLowerInvariant() : "confirmed",
                HtmlLink = new Uri(p_Path).AbsoluteUri + "#" + Uri.EscapeDataString(p_Event.UID ?? ""),
                Created = p_Event.Created == null ? (DateTime?)null : p_Event.Created.Value,
                Start = ToGoogle(p_Event.Start),
                End = ToGoogle(p_Event.End)
            };
            if (p_Event.Organizer != null)
                objEvent.Creator = new GEvent.CreatorData { Email = WithoutMailto(p_Event.Organizer.Value) };
            if (p_Event.Attendees.Count > 0)
                objEvent.Attendees = p_Event.Attendees.Select(a => new EventAttendee { Email = WithoutMailto(a.Value.OriginalString) }).ToList();
            if (p_Event.RecurrenceRules.Count > 0)
                objEvent.Recurrence = p_Event.RecurrenceRules.Select(r => "RRULE:" + r).ToList();
            if (p_Event.Alarms.Count > 0)
                objEvent.Reminders = new GEvent.RemindersData
                {
                    Overrides = p_Event.Alarms.Select(a => new EventReminder
                    {
                        Method = a.Action == AlarmAction.Email ? "email" : "popup",
                        Minutes = a.Trigger == null ? (int?)null : (int)Math.Abs(a.Trigger.Duration.TotalMinutes)
                    }).ToList()
                };
            return objEvent;
        }

        /// <summary>A UTC or TZID time is given in local time, as the API's DateTime is, with its zone; a date as "yyyy-MM-dd".</summary>
        private static EventDateTime ToGoogle(iCalDateTime p_Date)
        {
            if (p_Date == null)
                return null;
            if (!p_Date.HasTime)
                return new EventDateTime { Date = p_Date.Value.ToString("yyyy-MM-dd"), TimeZone = p_Date.TZID };
            return new EventDateTime
            {
                DateTime = p_Date.Value.Kind == DateTimeKind.Utc ? p_Date.Value.ToLocalTime()
                    : p_Date.TZID != null ? TimeZoneInfo.ConvertTime(p_Date.Value, TimeZoneInfo.FindSystemTimeZoneById(p_Date.TZID), TimeZoneInfo.Local) : p_Date.Value,
                TimeZone = p_Date.TZID
            };
        }

        private static string WithoutMailto(string p_Value)
        {
            return p_Value.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? p_Value.Substring(7) : p_Value;
        }
    }
}
