/*
 * Backs up a user's Google calendars. CreateICSFile authenticates, lists the account's calendars,
 * pages through each calendar's events and turns each event into a DDay.iCal event with
 * createCalendarEvent, which also copies the same fields into the shared objAppointmentItem.
 * WriteCalenderEntry serializes each finished iCalendar to a .ics file under a Calendars folder,
 * picking a name that does not clash with an existing file. In PST or PDF mode it hands that file
 * to the OnUpdatePstItems handler under one Calendar folder created on first use. Success and
 * failure counts per title collect in m_DicCalendars and m_DicFailedCalendars and are written to
 * CSV reports after the calendar loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v2;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Google.GData.Contacts;
using GData = Google.GData;
using MailBackup.Common;
using DataSourceCommon;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using DDay.iCal;
using TORTEZA.SysMessagingItems;
using TimeZoneConverter;

namespace MailBackup.Model
{
    partial class ReadingManager
    {
        #region CreateICSFile Method
        /// <summary>
        /// Fills iCalEvent from one Google event and overwrites the matching fields of the
        /// class-level objAppointmentItem, so after a calendar is processed that object holds the
        /// values of the last event that had them. Every step sits in one outer try, so a throw in
        /// any step is logged and leaves the later fields unset. Attendee, recurrence and reminder
        /// entries each have their own try, so one bad entry is skipped and the rest are kept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void createCalendarEvent(ref DDay.iCal.Event iCalEvent, Google.Apis.Calendar.v3.Data.Event cal_EventEntry)
        {
            try
            {
                DateTime d = DateTime.MinValue;
                string strRecurringCalendarEntryID = null;    // Slave Calendar Entry

                IList<EventAttendee> AttendeeList = null;
                IDictionary<string, string> exprivate = null;   // key, value
                IDictionary<string, string> exshared = null;

                iCalEvent.Summary = cal_EventEntry.Summary;

                objAppointmentItem.Subject = cal_EventEntry.Summary;
                objAppointmentItem.Body = cal_EventEntry.Description;

                bool? AnyoneCanAddSelf = cal_EventEntry.AnyoneCanAddSelf;
                bool? AttendeesOmitted = cal_EventEntry.AttendeesOmitted;

                string ColorId = cal_EventEntry.ColorId;
                if (cal_EventEntry.Creator != null)
                {
                    // The organizer comes from the event's creator. With no creator, neither
                    // target is touched, so objAppointmentItem keeps whatever organizer the
                    // previous event gave it.
                    iCalEvent.Organizer = new Organizer("MailTo:" + cal_EventEntry.Creator.Email);
                    objAppointmentItem.Organizer = cal_EventEntry.Creator.Email.ToString();
                }

                iCalEvent.Description = cal_EventEntry.Description;

                int sequence = Convert.ToInt32(cal_EventEntry.Sequence);

                string sGOAL_CalType = null;
                if (cal_EventEntry.Source != null)
                {
                    sGOAL_CalType = cal_EventEntry.Source.Title;
                }

                string eventstatus = cal_EventEntry.Status;
                // Status is compared case-insensitively against the three values, and any other
                // text leaves iCalEvent.Status at its default. The value must not be null: ToLower
                // on null throws, and the outer catch then ends the conversion here.
                if (eventstatus.ToLower() == "confirmed") iCalEvent.Status = EventStatus.Confirmed;
                if (eventstatus.ToLower() == "cancelled") iCalEvent.Status = EventStatus.Cancelled;
                if (eventstatus.ToLower() == "tentative") iCalEvent.Status = EventStatus.Tentative;

                iCalEvent.Location = cal_EventEntry.Location;
                objAppointmentItem.Location = cal_EventEntry.Location;

                string Visibility = cal_EventEntry.Visibility;

                bool? EndTimeUnspecified = cal_EventEntry.EndTimeUnspecified;

                // HtmlLink must be a valid absolute URI. A null or malformed value makes the Uri
                // constructor throw, and the outer catch then stops the conversion with attendees,
                // start, end, recurrence and reminders unset.
                iCalEvent.Url = new Uri(cal_EventEntry.HtmlLink);

                iCalEvent.UID = cal_EventEntry.ICalUID;

                bool? PrivateCopy = cal_EventEntry.PrivateCopy;

                objAppointmentItem.NetShowURL = new Uri(cal_EventEntry.HtmlLink).ToString();

                // Cleared on each call so the previous event's attendees do not carry over. The
                // loop below appends "mailto:" plus the address and a comma for each attendee, so
                // two attendees A and B give "mailto:A,mailto:B," with a trailing comma.
                objAppointmentItem.RequiredAttendees = null;
                if (cal_EventEntry.Attendees != null && cal_EventEntry.Attendees.Count > 0)
                {
                    AttendeeList = cal_EventEntry.Attendees;

                    if (AttendeeList != null && AttendeeList.Count > 0)
                    {
                        foreach (EventAttendee iObjEventAttendee in AttendeeList)
                        {
                            // Each attendee has its own try. An address that does not form a valid
                            // URI throws before the string append, so that attendee is left out of
                            // both the iCal list and the appointment string, and the loop moves
                            // on.
                            try
                            {
                                iCalEvent.Attendees.Add
                                    (new Attendee(new Uri("mailto:" + iObjEventAttendee.Email)));

                                objAppointmentItem.RequiredAttendees += "mailto:" + iObjEventAttendee.Email + ",";
                            }
                            catch (Exception Ex)
                            {
                                MessageConst.m_ExceptionLogger.LogError("ReadingManager",
                                        "createCalendarEvent:", Ex);
                            }
                        }
                    }
                }
                if (cal_EventEntry.Created != null)
                {
                    // Created is nullable, and the cast only runs after the null check has passed.
                    iCalEvent.Created = new iCalDateTime((DateTime)cal_EventEntry.Created);
                    objAppointmentItem.CreationTime =
                        Convert.ToDateTime(cal_EventEntry.Created);
                }
                // Start comes in one of two forms: a timed DateTime, or a date-only string for
                // all-day events. With neither, the start is left unset on both targets.
                if (cal_EventEntry.Start != null)
                {
                    int nYear = 0;
                    int nMonth = 0;
                    int nDate = 0;
                    // The appointment keeps the machine-local clock parts read here, while the
                    // iCal start gets the clock time of the event's own zone. The two differ
                    // whenever the machine's zone and the event's zone differ.
                    if (cal_EventEntry.Start.DateTime.HasValue)
                    {
                        DateTime sttime = cal_EventEntry.Start.DateTime.Value;

                        nYear = cal_EventEntry.Start.DateTime.Value.Year;
                        nMonth = cal_EventEntry.Start.DateTime.Value.Month;
                        nDate = cal_EventEntry.Start.DateTime.Value.Day;

                        int nHour = cal_EventEntry.Start.DateTime.Value.Hour;
                        int nMinute = cal_EventEntry.Start.DateTime.Value.Minute;
                        int nSecond = cal_EventEntry.Start.DateTime.Value.Second;

                        // The API gives the time in local time. The calendar gets the clock time
                        // of the event's own zone, which its TZID names, rebuilt from its parts,
                        // so milliseconds are dropped.
                        if (cal_EventEntry.Start.TimeZone != null)
                            sttime = TimeZoneInfo.ConvertTime(sttime, TZConvert.GetTimeZoneInfo(cal_EventEntry.Start.TimeZone));
                        // Example: the machine is on UTC+1 and reads 15:30, and Start.TimeZone is
                        // America/New_York at UTC-5. ConvertTime gives 09:30, so the iCal start is
                        // 09:30 with TZID America/New_York. When there is no zone, no conversion
                        // happens and TZID is null.
                        iCalEvent.Start = new iCalDateTime(sttime.Year, sttime.Month, sttime.Day, sttime.Hour, sttime.Minute, sttime.Second);
                        iCalEvent.Start.TZID = cal_EventEntry.Start.TimeZone;
                        // Built from the unconverted local parts read above, so in the example the
                        // appointment start stays 15:30 while StartTimeZone still names the
                        // event's zone.
                        objAppointmentItem.Start = new DateTime(nYear, nMonth, nDate, nHour, nMinute, nSecond);
                        objAppointmentItem.StartTimeZone = cal_EventEntry.Start.TimeZone;
                    }
                    else if (cal_EventEntry.Start.Date != null)
                    {
                        // Date-only values are read by position, so the string must be yyyy-MM-dd:
                        // characters 0-3 give the year, 5-6 the month and 8-9 the day. A shorter
                        // string makes Substring throw, and the outer catch stops the conversion.
                        nYear = Convert.ToInt32(cal_EventEntry.Start.Date.Substring(0, 4));
                        nMonth = Convert.ToInt32(cal_EventEntry.Start.Date.Substring(5, 2));
                        nDate = Convert.ToInt32(cal_EventEntry.Start.Date.Substring(8, 2));

                        // The three-argument iCalDateTime carries no time of day, which matches
                        // the all-day form.
                        iCalEvent.Start = new iCalDateTime(nYear, nMonth, nDate);
                        iCalEvent.Start.TZID = cal_EventEntry.Start.TimeZone;
                        objAppointmentItem.Start = new DateTime(nYear, nMonth, nDate);
                        objAppointmentItem.StartTimeZone = cal_EventEntry.Start.TimeZone;
                    }
                }
                // End mirrors Start step for step: the local parts go to the appointment and the
                // zone-converted clock goes to iCal. A change to one of the two conversions has to
                // be made in both blocks to keep them consistent.
                if (cal_EventEntry.End != null)
                {
                    int nYear = 0;
                    int nMonth = 0;
                    int nDate = 0;
                    if (cal_EventEntry.End.DateTime.HasValue)
                    {
                        DateTime etime = cal_EventEntry.End.DateTime.Value;

                        int nHour = 0;
                        int nMinute = 0;
                        int nSecond = 0;

                        nYear = cal_EventEntry.End.DateTime.Value.Year;
                        nMonth = cal_EventEntry.End.DateTime.Value.Month;
                        nDate = cal_EventEntry.End.DateTime.Value.Day;

                        nHour = cal_EventEntry.End.DateTime.Value.Hour;
                        nMinute = cal_EventEntry.End.DateTime.Value.Minute;
                        nSecond = cal_EventEntry.End.DateTime.Value.Second;

                        // Same as the start: the clock time of the event's zone, to the second.
                        if (cal_EventEntry.End.TimeZone != null)
                            etime = TimeZoneInfo.ConvertTime(etime, TZConvert.GetTimeZoneInfo(cal_EventEntry.End.TimeZone));
                        iCalEvent.End = new iCalDateTime(etime.Year, etime.Month, etime.Day, etime.Hour, etime.Minute, etime.Second);
                        iCalEvent.End.TZID = cal_EventEntry.End.TimeZone;
                        objAppointmentItem.End = new DateTime(nYear, nMonth, nDate, nHour, nMinute, nSecond);
                        objAppointmentItem.EndTimeZone = cal_EventEntry.End.TimeZone;
                    }
                    else if (cal_EventEntry.End.Date != null)
                    {
                        // Uses the same fixed yyyy-MM-dd positions as the start date.
                        nYear = Convert.ToInt32(cal_EventEntry.End.Date.Substring(0, 4));
                        nMonth = Convert.ToInt32(cal_EventEntry.End.Date.Substring(5, 2));
                        nDate = Convert.ToInt32(cal_EventEntry.End.Date.Substring(8, 2));

                        iCalEvent.End = new iCalDateTime(nYear, nMonth, nDate);
                        iCalEvent.End.TZID = cal_EventEntry.End.TimeZone;
                        objAppointmentItem.End = new DateTime(nYear, nMonth, nDate);
                        objAppointmentItem.EndTimeZone = cal_EventEntry.End.TimeZone;
                    }
                }

                // Labels for Calendar start...
                if (cal_EventEntry.ExtendedProperties != null)
                {
                    if (cal_EventEntry.ExtendedProperties.Private__ != null && cal_EventEntry.ExtendedProperties.Private__.Count > 0)
                    {
                        exprivate = cal_EventEntry.ExtendedProperties.Private__;
                    }
                    if (cal_EventEntry.ExtendedProperties.Shared != null && cal_EventEntry.ExtendedProperties.Shared.Count > 0)
                    {
                        exshared = cal_EventEntry.ExtendedProperties.Shared;
                    }
                }
                // Labels for Calendar end...

                if (cal_EventEntry.Recurrence != null && cal_EventEntry.Recurrence.Count > 0)
                {
                    // Each recurrence string becomes its own RecurrencePattern added to
                    // RecurrenceRules. Blank strings are skipped. A string the parser rejects is
                    // logged by the inner catch, and later strings are still tried.
                    try
                    {
                        IRecurrencePattern iRecurrencePattern = null;
                        foreach (string recurrence in cal_EventEntry.Recurrence)
                        {
                            try
                            {
                                if (string.IsNullOrEmpty(recurrence))
                                {
                                    continue;
                                }
                                // The pattern is parsed before UNTIL is examined, so the Until set
                                // below replaces whatever the parser read from the same text.
                                iRecurrencePattern = new RecurrencePattern(recurrence);

                                #region Catering to missing recurrence end-date

                                //RRULE:FREQ=DAILY;UNTIL=20080101T065959Z;BYHOUR=2,7;BYMINUTE=20,39
                                if (recurrence.Contains("UNTIL="))
                                {
                                    string requiredDate = null;
                                    string year = null;
                                    string month = null;
                                    string day = null;
                                    string TimeOnly = null;
                                    string hour = null;
                                    string minute = null;
                                    string second = null;
                                    // requiredDate is everything after "UNTIL=" up to the end of
                                    // the rule, so it can still hold later parts such as
                                    // ";BYHOUR=...". Only the characters just before and just
                                    // after the 'T' are read from it.
                                    requiredDate =
                                        recurrence.Substring(recurrence.IndexOf("UNTIL=") + 6, recurrence.Length - recurrence.IndexOf("UNTIL=") - 6);
                                    if (!string.IsNullOrEmpty(requiredDate))
                                    {
                                        // The date must be eight digits, yyyyMMdd, in front of a
                                        // 'T'. A date-only UNTIL has no 'T': IndexOf returns -1,
                                        // Substring throws, the inner catch logs it and this rule
                                        // is not added at all.
                                        string datePortion = requiredDate.Substring(0, requiredDate.IndexOf('T'));
                                        year = datePortion.Substring(0, 4);
                                        month = datePortion.Substring(4, 2);
                                        day = datePortion.Substring(6, 2);

                                        TimeOnly = requiredDate.Substring(requiredDate.IndexOf('T') + 1,
                                           requiredDate.Length - requiredDate.IndexOf('T') - 1);
                                        // The time parts are the first six characters after the
                                        // 'T' (HHmmss). A trailing 'Z' or any later rule text is
                                        // ignored, so Until is built as a DateTime of unspecified
                                        // kind rather than as UTC.
                                        hour = TimeOnly.Substring(0, 2);
                                        minute = TimeOnly.Substring(2, 2);
                                        second = TimeOnly.Substring(4, 2);

                                        DateTime untilTime = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), Convert.ToInt32(second));
                                        iRecurrencePattern.Until = untilTime;
                                    }
                                }
                                #endregion

                                // Reached only if parsing and the UNTIL handling above did not
                                // throw, so each rule that is added already carries its rebuilt
                                // Until.
                                iCalEvent.RecurrenceRules.Add(iRecurrencePattern);
                            }
                            catch (Exception Ex)
                            {
                                MessageConst.m_ExceptionLogger.LogError("ReadingManager",
                                       "createCalendarEvent::recurrence", Ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager",
                                       "createCalendarEvent::recurrence", ex);
                    }

                    // RecurringEventId is examined only inside the recurrence branch. An event
                    // that has this id but no recurrence strings leaves RecurrenceID unset.
                    if (cal_EventEntry.RecurringEventId != null)
                    {
                        strRecurringCalendarEntryID = cal_EventEntry.RecurringEventId;
                        // RecurrenceID is copied from a new RecurringComponent constructed with
                        // the recurring event id; this method does not parse the id text itself.
                        RecurringComponent iCalSlaveEvt = new RecurringComponent(strRecurringCalendarEntryID);

                        iCalEvent.RecurrenceID = iCalSlaveEvt.RecurrenceID;
                    }
                }

                var calreminders = cal_EventEntry.Reminders;
                // Only explicit overrides become alarms. When Overrides is null, no alarm is added
                // for the event.
                if (calreminders != null && calreminders.Overrides != null)
                {
                    IList<EventReminder> ReminderList = calreminders.Overrides;

                    // Each override gets an alarm of its own.

                    if (ReminderList != null && ReminderList.Count > 0)
                    {
                        foreach (EventReminder iObjEventReminder in ReminderList)
                        {
                            try
                            {
                                IAlarm objAlarm = new Alarm();
                                string strMethod = "";
                                strMethod = iObjEventReminder.Method;
                                // Methods are matched case-insensitively: popup maps to a display
                                // alarm and email to an email alarm. Any other method leaves
                                // Action at the Alarm default, and the alarm is still added.
                                if (!string.IsNullOrEmpty(strMethod) && strMethod.ToLower() == "popup") objAlarm.Action = AlarmAction.Display;
                                if (!string.IsNullOrEmpty(strMethod) && strMethod.ToLower() == "email") objAlarm.Action = AlarmAction.Email;

                                int? nAlarmMinutes = iObjEventReminder.Minutes;
                                // When Minutes is null the alarm is added without a trigger.
                                if (nAlarmMinutes != null)
                                {
                                    int nWhenMinute = Convert.ToInt32(nAlarmMinutes);

                                    // A reminder comes the override's minutes before the start,
                                    // for example 10 minutes gives -00:10:00.
                                    ITrigger calAlarm = new Trigger(new TimeSpan(0, -nWhenMinute, 0));
                                    objAlarm.Trigger = calAlarm;
                                }
                                iCalEvent.Alarms.Add(objAlarm);
                            }
                            catch (Exception Ex)
                            {
                                MessageConst.m_ExceptionLogger.LogError("ReadingManager",
                                                  "createCalendarEvent:::Reminder", Ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager",
                                                  "createCalendarEvent", ex);
            }
        }

        /// <summary>
        /// Backs up the user's calendars under p_strDestPathWithUser. It resets objAppointmentItem,
        /// authenticates for CALENDAR and builds the service. Then, for each calendar, it fetches
        /// all event pages, converts them into one iCalendar, writes it through WriteCalenderEntry,
        /// updates counters and progress, and removes intermediate files in PST or PDF mode.
        /// Finally it writes the CSV reports. Errors are logged rather than thrown; a failing
        /// calendar is logged and the loop goes on to the next one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreateICSFile(string p_strUserName, string p_strDestPathWithUser, bool p_IsPST, bool p_IsPdf)
        {
            string strFnName = "CreateICSFile()";

            bool res = false;
            bool b_WriteOperation = false;

            // One AppointmentItem is shared by every calendar and event in this call.
            // createCalendarEvent rewrites it for each event and WriteCalenderEntry passes it on
            // for PDF output, so it must exist before either of them runs.
            objAppointmentItem = new AppointmentItem();
            
            try
            {
                if (OnCurrentFolder != null)
                    OnCurrentFolder(Constants.CalendarFolderName);

        // create service required to access Goggle Calendar
        
                res = authenticateUser(p_strUserName, "CALENDAR");

                // When authentication fails, the method ends without logging anything here and
                // without writing any report.
                if (res)   // if authentication is true
                {
                     // The service is built only after authenticateUser has succeeded for the same
                     // user. A null service is logged and nothing is written.
                     CalendarService calService = createCalendarService(p_strUserName);

                    if (calService != null)
                    {
                        IList<CalendarListEntry> calendarListEntries = null;
                        CheckInternetConnection();
                        if (calService.CalendarList != null)
                            calendarListEntries = calService.CalendarList.List().Execute().Items;

                        if (calendarListEntries != null)
                        {
                            if (calendarListEntries.Count > 0)
                            {
                                // m_CalendarsCount records how many calendars were listed, not how
                                // many were written. It later becomes the Total Calendars line of
                                // the failure report.
                                m_CalendarsCount = calendarListEntries.Count;
                                foreach (CalendarListEntry curCalendarEntry in calendarListEntries)
                                {
                                    try
                                    {
                                        // nIndex counts the events converted in the current
                                        // calendar and drives the per-calendar demo limit. It
                                        // starts at zero for each calendar.
                                        int nIndex = 0;
                                        if (Constants.IsPause)
                                        {
                                            // While paused, the thread blocks on PauseManResetEve
                                            // until it is set again. This happens once per
                                            // calendar here and once per event below.
                                            PauseManResetEve.WaitOne();
                                        }
                                        if (curCalendarEntry != null)
                                        {
                                            CheckInternetConnection();
                                            CalendarsResource.GetRequest getcal = calService.Calendars.Get(curCalendarEntry.Id);

                                            if (getcal != null)
                                            {
                                                Calendar cal = getcal.Execute();
                                                if (cal != null)
                                                {
                                                    // query keeps its settings between pages and only
                                                    // PageToken changes, so each Execute returns the
                                                    // next page. request.Summary, the title of the
                                                    // calendar from the first page, later names the
                                                    // file.
                                                    var query = calService.Events.List(cal.Id);
                                                    var request = query.Execute();
                                                    // The events of later result pages are added to the first page's.
                                                    for (var page = request; page.NextPageToken != null; )
                                                    {
                                                        query.PageToken = page.NextPageToken;
                                                        page = query.Execute();
                                                        foreach (var pageEvent in page.Items)
                                                            request.Items.Add(pageEvent);
                                                    }
                                                    // One iCalendar holds all events of this calendar
                                                    // and is written as a single .ics file.
                                                    iCalendar iCal = new iCalendar();
                                                    // Both m_CalendarEntryID and
                                                    // objAppointmentItem.EntryID receive the calendar's
                                                    // id, not an event id.
                                                    m_CalendarEntryID = curCalendarEntry.Id;
                                                    objAppointmentItem.EntryID = curCalendarEntry.Id;
                                                    string destFolderPath;

                                    // call ics write mehod to write ics file to respective destination folder

                                                    foreach (Google.Apis.Calendar.v3.Data.Event curEv in request.Items)
                                                    {
                                                        if (Constants.IsPause)
                                                        {
                                                            PauseManResetEve.WaitOne();
                                                        }

                                                        // The two demo checks differ in scope.
                                                        // CalendarCounter counts calendars already written
                                                        // in this call; nIndex counts events converted in
                                                        // this calendar. Once 25 calendars have been
                                                        // written, the event loop stops at once; otherwise
                                                        // it stops after 25 events.
                                                        if (Constants.IsDemoVersion)
                                                        {
                                                            if (CalendarCounter >= 25) // Demo calendar limit
                                                            {
                                                                break;
                                                            }
                                                            if (nIndex >= 25) // Demo calendar limit
                                                            {
                                                                break;
                                                            }
                                                        }
                                                       
                                                        // Create attaches the new event to iCal before it is
                                                        // filled, so an event whose conversion stopped
                                                        // part-way stays in the calendar with whatever
                                                        // fields were already set.
                                                        DDay.iCal.Event iCalEvent = iCal.Create<DDay.iCal.Event>();

                                                        try
                                                        {
                                                            createCalendarEvent(ref iCalEvent, curEv);

                                                            nIndex++;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", strFnName + ":: Inside Foreach : ", ex.Message);
                                                            MessageConst.m_ExceptionLogger.LogError("Stack Trace", null, ex.StackTrace);
                                                        }
                                                    }
                                                    // This break leaves the calendar loop, not just this
                                                    // calendar, so no further calendars are written once
                                                    // the demo count is reached. The CSV report after
                                                    // the loop still runs.
                                                    if (Constants.IsDemoVersion)
                                                    {
                                                        if (CalendarCounter >= 25) // Demo calendar limit
                                                        {
                                                            break;
                                                        }
                                                    }

                                    // create folder Calendars and store all calendars within this folder
                                                    destFolderPath = p_strDestPathWithUser;
                                                    // Every calendar file of the call goes into the same
                                                    // Calendars subfolder of the user's destination.
                                                    destFolderPath = Path.Combine(destFolderPath, "Calendars");

                                                    string CalenderFileName = request.Summary;
                                                    // The file name is the calendar title with invalid
                                                    // file name characters replaced. The same sanitized
                                                    // title keys the success and failure counts, so two
                                                    // calendars with one title share a count.
                                                    CalenderFileName = RemoveInvalidChar(CalenderFileName);
                                                    WriteCalendarEntry objWriteCalenderEntry = new WriteCalendarEntry(CalenderFileName, destFolderPath, iCal, p_IsPST, p_IsPdf);
                                                    b_WriteOperation = WriteCalenderEntry(objWriteCalenderEntry);
                                                    nIndex = 0;
                                                    if (b_WriteOperation)
                                                    {
                                                        // A write counts as a success when the .ics file is
                                                        // still present, or in PST and PDF mode regardless,
                                                        // because there WriteCalenderEntry may already have
                                                        // deleted the .ics after conversion. The path is
                                                        // rebuilt from m_strFileName, which
                                                        // WriteCalenderEntry updates while picking a free
                                                        // name.
                                                        if (File.Exists(objWriteCalenderEntry.m_strDestinationPath + "\\" + objWriteCalenderEntry.m_strFileName + ".ics") ||
                                                            p_IsPdf || p_IsPST)
                                                        {
                                                            // CalendarCounter feeds progress reporting and the
                                                            // demo limit. LastCalendarID and m_ArrCalenderEntry
                                                            // record which calendar ids have completed.
                                                            CalendarCounter += 1;
                                                            DocumentEntryFound(CalendarCounter, DOWNLOAD_TYPE.CALENDER);
                                                            m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID = curCalendarEntry.Id;

                                                            m_ArrCalenderEntry.Add(curCalendarEntry.Id);
                                                            AddCalEntryInSuccessCount(CalenderFileName);
                                                        }
                                                        // delete ics file
                                                        if (p_IsPST)
                                                        {
                                                            // In PST mode the .ics is only an intermediate file.
                                                            // It is deleted, then the whole Calendars folder is
                                                            // removed recursively. Errors from the folder delete
                                                            // are ignored, while a failing file delete falls
                                                            // through to the per-calendar catch.
                                                            File.Delete(objWriteCalenderEntry.m_strDestinationPath + "\\" + objWriteCalenderEntry.m_strFileName + ".ics");
                                                            try
                                                            {
                                                                if (Directory.Exists(objWriteCalenderEntry.m_strDestinationPath))
                                                                    Directory.Delete(objWriteCalenderEntry.m_strDestinationPath, true); 
                                                            }
                                                            catch
                                                            {

                                                            }
                                                        }
                                                        if (p_IsPdf)
                                                        {
                                                            try
                                                            {
                                                                // In PDF mode the Calendar folder and its parent
                                                                // .pdf folder named after the user are removed.
                                                                // Directory.Delete without recursion removes only
                                                                // empty folders, and any exception here is ignored,
                                                                // so folders that still hold files stay.
                                                                string PdfDestPath = p_strDestPathWithUser + "\\" + Constants.UserName + ".pdf\\Calendar";
                                                                string PdfFolderPath = p_strDestPathWithUser + "\\" + Constants.UserName + ".pdf";
                                                                if (Directory.Exists(PdfDestPath))
                                                                {

                                                                    Directory.Delete(PdfDestPath);
                                                                    Directory.Delete(PdfFolderPath);
                                                                }
                                                            }
                                                            catch (Exception)
                                                            {

                                                            }                                                           
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A failed write is counted against the calendar
                                                        // title. Such a calendar adds nothing to
                                                        // CalendarCounter or to the success report.
                                                        AddCalEntryInFailureCount(CalenderFileName);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", strFnName + ": : Iterating each google calendar : ", Ex.Message);
                                        MessageConst.m_ExceptionLogger.LogError("Stack Trace", null, Ex.StackTrace);
                                    }
                                }
                                // The reports are written once, after the calendar loop ends,
                                // including when the demo limit stopped the loop early.
                                CreateCalendarExportCSVReport(p_strDestPathWithUser);
                            }
                            else
                            {
                                MessageConst.m_ExceptionLogger.LogInformation(p_strUserName + "=> Calendar count is zero");
                            }
                        }
                        else
                        {                            
                            MessageConst.m_ExceptionLogger.LogInformation(p_strUserName + "=> Calendar list  is null");
                        }
                    }
                    else
                    {                        
                        MessageConst.m_ExceptionLogger.LogInformation(p_strUserName + "=> Calendar Service is null.");
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", strFnName, Ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Stack Trace", null, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes two CSV reports into the Calendars subfolder from the counters kept per title.
        /// Every line is appended, so a folder reused by an earlier call gets a second header and a
        /// second set of rows. The success report gets its header even when it has no rows. The
        /// failure report is written only when some calendar failed, and it ends with a Total
        /// Calendars line taken from m_CalendarsCount. Example: Work written twice and Home once
        /// give the rows "Work,2" and "Home,1".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateCalendarExportCSVReport(string p_DirectoryPath)
        {
            p_DirectoryPath = Path.Combine(p_DirectoryPath, "Calendars");
            try
            {
                // PST cleanup may already have deleted this folder, so it is created again before
                // the reports are appended.
                if (!Directory.Exists(p_DirectoryPath))
                    Directory.CreateDirectory(p_DirectoryPath);

                File.AppendAllText(p_DirectoryPath + "\\CalendarExportReport.csv",
                                                                "Calendar Title,Success Count," + Environment.NewLine);
                   if (m_DicCalendars != null && m_DicCalendars.Count > 0)
                    {
                        foreach(string Key in m_DicCalendars.Keys)
                        {
                            File.AppendAllText(p_DirectoryPath + "\\CalendarExportReport.csv", 
                                Key + "," + Convert.ToString(m_DicCalendars[Key])+ Environment.NewLine);
                        }
                    }

                if (m_DicFailedCalendars != null && m_DicFailedCalendars.Count > 0)
                {
                    File.AppendAllText(p_DirectoryPath + "\\CalendarExportFailedReport.csv",
                                                              "Calendar Title,Failure Count," + Environment.NewLine);
                    if (m_DicFailedCalendars != null && m_DicFailedCalendars.Count > 0)
                    {
                        foreach (string Key in m_DicFailedCalendars.Keys)
                        {
                            File.AppendAllText(p_DirectoryPath + "\\CalendarExportFailedReport.csv",
                                Key + "," + Convert.ToString(m_DicFailedCalendars[Key]) + Environment.NewLine);
                        }
                    }
                    File.AppendAllText(p_DirectoryPath + "\\CalendarExportFailedReport.csv",
                        "Total Calendars," + Convert.ToString(m_CalendarsCount) + Environment.NewLine);
                }

            }
            catch (Exception Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", " CreateCalendarExportCSVReport ", Ex);
            }
        }

        /// <summary>
        /// Adds one to the failure count for a calendar title; a title not yet present starts at 1.
        /// When the dictionary is null nothing is recorded. Any exception is logged and the count
        /// stays as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void  AddCalEntryInFailureCount(string strCalEntryName)
        {
            try
            {
                if(m_DicFailedCalendars != null)
                {
                    if(m_DicFailedCalendars.ContainsKey(strCalEntryName) )
                    {
                        m_DicFailedCalendars[strCalEntryName]++;
                    }
                    else
                    {
                        m_DicFailedCalendars.Add(strCalEntryName, 1);
                    }
                }
           
            }
            catch(Exception Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", " AddCalEntryInFailureCount ", Ex.Message);
            }

        }

        /// <summary>
        /// Success counterpart of AddCalEntryInFailureCount. The first successful write of a title
        /// starts its count at 1, and later calendars with the same sanitized title add to it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddCalEntryInSuccessCount(string strCalEntryName)
        {
            try
            {
                if (m_DicCalendars != null)
                {
                    if (m_DicCalendars.ContainsKey(strCalEntryName))
                    {
                        m_DicCalendars[strCalEntryName]++;
                    }
                    else
                    {
                        m_DicCalendars.Add(strCalEntryName, 1);
                    }
                }

            }
            catch (Exception Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", " AddCalEntryInSuccessCount ", Ex.Message);
            }

        }

        /// <summary>
        /// Serializes the iCalendar in p_objWriteCalenderEntry to a .ics file in its destination
        /// folder under a name that does not clash with an existing file. In PST or PDF mode, when
        /// the file exists, it passes the file to OnUpdatePstItems and deletes it once the result
        /// is true. Returns the serializer's result, replaced by the handler's result when a
        /// handler ran, and false while paused or after any other exception. It writes the chosen
        /// base name back into m_strFileName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool WriteCalenderEntry(WriteCalendarEntry p_objWriteCalenderEntry)
        {
            bool isSuccess = false;
            String strFileName = String.Empty;
            String destPath = String.Empty;
            iCalendar iCal = null;

            String strPath = string.Empty;

            int nCalenderFileNameCounter = 0;
            AppointmentItem GenericMessageItemObj = null;
            string strDestPath = null;
            try
            {
                // While paused nothing is written and false is returned, so CreateICSFile records
                // the calendar as a failure instead of waiting.
                if (Constants.IsPause)
                    return isSuccess;

                GenericMessageItemObj = new AppointmentItem();

                strFileName = p_objWriteCalenderEntry.m_strFileName;
                destPath = p_objWriteCalenderEntry.m_strDestinationPath;
                iCal = p_objWriteCalenderEntry.m_objCalenderEntry;

                // The folder is created on demand, because PST cleanup in the caller may have
                // removed it after the previous calendar.
                if (!Directory.Exists(destPath))
                    Directory.CreateDirectory(destPath);

                 DDay.iCal.Serialization.iCalendar.iCalendarSerializer serializer = new DDay.iCal.Serialization.iCalendar.iCalendarSerializer();

                // The name is sanitized a second time. A title the caller has already cleaned
                // comes back unchanged; a null title comes back null and takes the fixed-name
                // branch.
                strDestPath = RemoveInvalidChar(strFileName);
                p_objWriteCalenderEntry.m_strFileName = strDestPath;
                strPath = destPath;
                // Null names, empty names and names of 230 characters or more get the fixed name,
                // and so does any full path over 244 characters. Example: a 20-character title
                // under a 250-character folder gives 250 + 1 + 20 + 4 = 275 characters, so the
                // fixed name is used.
                if (!string.IsNullOrEmpty(strDestPath) && strDestPath.Length < 230)
                    strDestPath = strPath + "\\" + strDestPath + ".ics";
                else
                {
                    strDestPath = strPath + "\\" + "cal_Big_path.ics";
                }

                if (strDestPath.Length > 244)
                {
                    strDestPath = strPath + "\\" + "cal_Big_path.ics";
                }

                // Suffixes pile up on each clash: "Work" becomes "Work_0", then "Work_0_1", and so
                // on until the path is free. The fixed name takes the counter as well, so
                // "cal_Big_path.ics" becomes "cal_Big_path_1.ics", then "cal_Big_path_2.ics".
                while (System.IO.File.Exists(strDestPath))
                {
                    // strFileName keeps growing across iterations, so a name that collides again
                    // and again can pass the 230-character limit and switch to the numbered fixed
                    // name partway through the loop.
                    strFileName += "_" + nCalenderFileNameCounter++.ToString();

                    strDestPath = strFileName;
                    // m_strFileName follows the suffixed name, so the caller's File.Exists check
                    // looks for the file under that name.
                    p_objWriteCalenderEntry.m_strFileName = strDestPath;
                    strPath = destPath;
                    if (!string.IsNullOrEmpty(strDestPath) && strDestPath.Length < 230)
                    {
                        strDestPath = strPath + "\\" + strDestPath + ".ics";
                    }
                    else
                    {
                        strDestPath = strPath + "\\" + "cal_Big_path_" + nCalenderFileNameCounter.ToString() + ".ics";
                    }

                    if (strDestPath.Length > 244)
                    {
                        strDestPath = strPath + "\\" + "cal_Big_path_" + nCalenderFileNameCounter.ToString() + ".ics";
                    }
                }

                // A serializer failure only clears isSuccess. The PST and PDF step below still
                // runs, and its File.Exists check skips conversion when no file was written.
                try
                {
                    serializer.Serialize(iCal, strDestPath);
                    isSuccess = true;
                }
                catch
                {
                    isSuccess = false;
                }
                if (p_objWriteCalenderEntry.m_IsPst || p_objWriteCalenderEntry.m_IsPDF)
                {
                    // The Calendar target folder is created once and reused for every later
                    // calendar. Its mailbox and parent IDs come from the first selected folder.
                    if (m_CalendarFolder == null)
                    {
                        Folder BackupFolder = null;
                        if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders?.Count > 0)
                        {
                            BackupFolder = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders[0];
                        }
                        m_CalendarFolder = new Folder();

                        m_CalendarFolder.m_FolderType = FolderType.FOLDER_GENERIC;
                        m_CalendarFolder.m_folderPath = "Calendar";
                        m_CalendarFolder.m_strFolderName = "Calendar";
                        m_CalendarFolder.m_objFolderID = new FolderID();

                        // The folder id is a new Guid generated here, and OnUpdatePstFolders is
                        // told about the folder only at this point of creation.
                        m_CalendarFolder.m_objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                        m_CalendarFolder.m_strMailboxName = "Calendar";
                        // With no mail folder ticked there is no first folder to take these from;
                        // the folder then has no mailbox or parent.
                        m_CalendarFolder.m_objFolderID.m_objMailboxId = BackupFolder?.m_objFolderID.m_objMailboxId;
                        m_CalendarFolder.m_parentFolderID = BackupFolder?.m_objFolderID.m_strFolderID;
                        if (OnUpdatePstFolders != null)
                        {
                            OnUpdatePstFolders(m_CalendarFolder);
                        }
                    }
                    string strToDestAdd = destPath + "\\" + strFileName;
                    strToDestAdd = destPath;
                    // Directory.CreateDirectory does nothing when the folder already exists, so
                    // this call only matters when the folder has been removed in the meantime.
                    Directory.CreateDirectory(strToDestAdd);

                    if (System.IO.File.Exists(strDestPath))
                    {
                        // For PST output the item carries only the .ics path and the calendar
                        // class. DestinationFileNameWithoutExtension holds the full .ics path in
                        // this case.
                        GenericMessageItemObj.ICSPath = strDestPath;
                        GenericMessageItemObj.m_objIPMClassType = IPMClassType.enIPMClassCalender;

                        TORTEZA.Writer.CreateParams objCreatePst = new TORTEZA.Writer.CreateParams();
                        objCreatePst.DestinationFileNameWithoutExtension = strDestPath;
                        objCreatePst.objGenericMsgItem = GenericMessageItemObj;

                        // For PDF output the shared objAppointmentItem replaces the bare item, so
                        // the PDF uses the fields of the last event converted by
                        // createCalendarEvent together with this .ics path. The destination folder
                        // and file name are split out of the path, and the page is set to Letter
                        // landscape with 2.0 margins.
                        if (p_objWriteCalenderEntry.m_IsPDF)
                        {
                            objAppointmentItem.ICSPath = strDestPath;
                            objAppointmentItem.m_objIPMClassType = IPMClassType.enIPMClassCalender;
                            objCreatePst.objGenericMsgItem = objAppointmentItem;
                            objCreatePst.DestinationFolderPath = Path.GetDirectoryName(strDestPath);
                            objCreatePst.ShortFolderPath = Path.GetDirectoryName(strDestPath);
                            objCreatePst.DestinationFileNameWithoutExtension = Path.GetFileNameWithoutExtension(strDestPath);

                            objCreatePst.pdfPageDetails = new TORTEZA.Writer.SysWriterCommon.PDFSettings();
                            objCreatePst.pdfPageDetails.Paper_Size = "Letter";
                            objCreatePst.pdfPageDetails.Top_Margin = "2.0";
                            objCreatePst.pdfPageDetails.Bottom_Margin = "2.0";
                            objCreatePst.pdfPageDetails.Left_Margin = "2.0";
                            objCreatePst.pdfPageDetails.Right_Margin = "2.0";
                            objCreatePst.pdfPageDetails.Paper_Orientation = "Landscape";
                            // Temporary files go to a Temp folder beside the running assembly, not
                            // beside the output.
                            objCreatePst.TempStorageFolderPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Temp\\";
                        }
                        // Without a handler, isSuccess keeps the serializer's result, and when
                        // that is true the .ics is deleted below just the same.
                        if (OnUpdatePstItems != null)
                            isSuccess = OnUpdatePstItems(objCreatePst, m_CalendarFolder);

                        if (isSuccess)
                        {
                            try
                            {
                                // Once converted, the .ics is removed. A delete error is ignored
                                // and the result stays true.
                                File.Delete(strDestPath);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "WriteCalenderEntry", Ex.Message + Ex.StackTrace + "\n");
            }
            finally
            {
                strFileName = null;
                destPath = null;
                iCal = null;
            }
            return isSuccess;
        }       

        /// <summary>
        /// Copies the start of the .ics at p_Path, up to its first END:VEVENT line, into
        /// f_DestPath\1.ics. It closes the copy with END:VEVENT and END:VCALENDAR and returns a
        /// list holding that one path. Every line is upper-cased, values included, and earlier
        /// lines such as BEGIN:VCALENDAR and the calendar properties are kept. The list is empty
        /// when opening or the first read throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ArrayList readICS(string p_Path, string f_DestPath)   // write to Destination
        {
            int counter = 1;
            ArrayList f_icsFilePath = new ArrayList();
            StreamReader sreader = null;
            StreamWriter swriter = null;
            string line = string.Empty;
            string fullIcsDataString = string.Empty;
            string eventIndividualString = string.Empty;
            string singleIcsFileName = f_DestPath + "\\" + counter + ".ics";
            try
            {
                sreader = new StreamReader(p_Path);
                swriter = new StreamWriter(singleIcsFileName);
                line += sreader.ReadLine().ToUpper();

                // The match is exact on the upper-cased line, so a line with trailing spaces after
                // END:VEVENT does not end the loop.
                while (!line.Equals("END:VEVENT"))
                {
                    try
                    {
                        eventIndividualString += line + Environment.NewLine;
                        // At the end of the file ReadLine returns null and ToUpper throws. The
                        // catch logs this and leaves the loop, and the closing lines are still
                        // written.
                        line = sreader.ReadLine().ToUpper();
                    }
                    catch (Exception Ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", "readICSreading ics file", Ex);
                        break;
                    }
                }

                eventIndividualString += "END:VEVENT" + Environment.NewLine;
                eventIndividualString += "END:VCALENDAR" + Environment.NewLine;

                swriter.WriteLine(eventIndividualString);
                swriter.Flush();
                swriter.Close();
                eventIndividualString = string.Empty;

                f_icsFilePath.Add(singleIcsFileName);

            }
            catch (Exception Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "readICS", Ex);
            }
            finally
            {
                if (sreader != null)
                {
                    sreader.Close();
                    sreader.Dispose();
                    sreader = null;
                }
                if (swriter != null)
                {
                    swriter.Close();
                    swriter = null;
                }
            }
            return f_icsFilePath;
        }
        #endregion

        /// <summary>
        /// Replaces each character listed by Path.GetInvalidFileNameChars with an underscore, using
        /// one Replace per invalid character. Example on Windows: "Team: Q1/Plans" becomes "Team_
        /// Q1_Plans". A null input throws inside the loop, and null is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String RemoveInvalidChar(String strString)
        {
            string strFnName = "RemoveInvalidChar";
            try
            {
                foreach (char ch in Path.GetInvalidFileNameChars())
                {
                    strString = strString.Replace(ch, '_');
                }
                return strString;
            }
            catch(Exception)
            {
                return null;
            }
        }
    }
}
