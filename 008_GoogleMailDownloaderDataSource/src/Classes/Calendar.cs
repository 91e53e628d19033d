/*
 * Downloads every calendar of a Google account through the GData calendar feeds and turns each one
 * into a DDay.iCal iCalendar, which it hands to subscribers of OnCalEntryFoundForWrite for
 * writing. The constructor stores the credentials and makes a "Calendars" subfolder under the
 * destination path, and CreateICSFile then runs the whole pass. For each calendar it pages through
 * the event feed by NextChunk, converting times, recurrence, visibility, reminders, participants
 * and text into iCal events. After the handler returns, a calendar is counted only if its .ics
 * file exists, and the running count is raised through OnCalEvent. Failures are logged and
 * appended to CalendarsError.csv by writeToFile, so a bad event or calendar does not end the pass.
 */
using System;
using System.Collections.Generic;
using Google.GData.Calendar;
using Google.GData.Extensions;
using Google.GData.Client;
using System.IO;
using Google.GData.Contacts;
using DataSourceCommon;
using DDay.iCal;
using GoogleMailDownloaderDataSource.Events.WriterEvents;
using PrinoVex.Gadgets;

namespace GoogleMailDownloaderDataSource.Classes
{
    /// <summary>
    /// Class for all the Calendar Operation
    /// </summary>
    public class Calendar
    {
        #region Private Variables
        private const string CLASS_NAME = "Calendar";
        /// <summary>
        /// Static, so every Calendar instance shares this one logger; progress messages are written
        /// at Error level too, not only failures.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ErrorWarning");    //This is for logging all exception in the application

        String sUsername;
        String sPassword;
        /// <summary>
        /// Set by the constructor to the destination path plus "Calendars"; each
        /// OnWriteCalenderEntry gets it as the folder its .ics file goes to.
        /// </summary>
        string sDownloadFolder;
        string sOldFolderPath;
        
        #endregion

        /// <summary>
        /// Raised with the running number of calendars whose .ics file was found on disk after the
        /// write handler ran.
        /// </summary>
        public event OnCalEventCreated OnCalEvent;
        public delegate void OnCalEventCreated(int iCount);

        /// <summary>
        /// Raised once per calendar with its file name, folder and built iCalendar; with no
        /// subscriber attached, nothing is handed off or counted.
        /// </summary>
        public event OnCalEntryFoundEvent OnCalEntryFoundForWrite;
        public delegate void OnCalEntryFoundEvent(OnWriteCalenderEntry p_objWriteCalenderEntry);

        /// <summary>
        /// Constructor for Class
        /// </summary>
        /// <param name="p_objSourceCredentials">Credentials of the user and the destination path</param>
        public Calendar(ClsSourceCredentials p_objSourceCredentials)
        {
            // Fields start empty so that, if reading the credentials throws below, they are empty
            // strings rather than null.
            sUsername = string.Empty;
            sPassword = string.Empty;
            sDownloadFolder = string.Empty;
            sOldFolderPath = string.Empty;

            try
            {
                // log4net is configured from the application config each time a Calendar is built.
                log4net.Config.XmlConfigurator.Configure();
                m_objLogFile.Error("CalenderLOg:- Calendar --> Calendar(String strUsername, String strPassword, String strDomain, String sDownloadFolder)  Method started.");
                //set Username calendar 
                sUsername = p_objSourceCredentials.STR_USER_NAME;
                sPassword = p_objSourceCredentials.STR_USER_PASSWORD;
                sDownloadFolder = p_objSourceCredentials.STR_DESTPATH;
                sOldFolderPath = p_objSourceCredentials.STR_DESTPATH;

                // For example, a destination of C:\Backup gives C:\Backup\Calendars, which is
                // created if it is absent.
                sDownloadFolder = Path.Combine(sDownloadFolder, "Calendars");
                if (!Directory.Exists(sDownloadFolder))
                    Directory.CreateDirectory(sDownloadFolder);
                m_objLogFile.Error("CalenderLOg:- Calendar --> Calendar(String strUsername, String strPassword, String strDomain, String sDownloadFolder)  Sucessfully out from method.");
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the caller still gets an object whose
                // fields may be empty or whose folder may not exist.
                m_objLogFile.Error("CalendarCalendar(String strUsername, String strPassword, String strDomain, String sDownloadFolder)  Error while writing the file due to :- " + ex.Message);
                m_objLogFile.Error("StackTrace : " + ex.StackTrace); 
            }
        }

        /// <summary>
        /// Description of Event calendar
        /// </summary>
        /// <param name="evt">Calendar event</param>
        /// <returns>Description of the calendar event</returns>
        private static string GetDescription(DDay.iCal.Event evt)
        {
            try
            {
                // Starts as "<summary>: <short local start date>"; an all-day event then only gets
                // " (all day)" appended.
                string dateRange = evt.Summary + ": " + evt.Start.Local.ToShortDateString();

                if (evt.IsAllDay)
                {
                    return dateRange + " (all day)";
                }
                else
                {
                    dateRange += ", " + evt.Start.Local.ToShortTimeString();
                    // Length is rounded with Math.Round, which rounds halves to even: a 90-minute
                    // event gives 1.5 and shows "(2 hours)", a 150-minute one gives 2.5 and also
                    // shows "(2 hours)".
                    return dateRange + " (" + Math.Round(evt.End.Subtract(evt.Start).TotalHours) + " hours)" ;
                }
            }
            catch (Exception)
            {
            }

            // Reached only when building the text threw, for example on a missing start or end.
            return "";
        }

        /// <summary>
        /// Write Log File For ERROOR for the Calendar
        /// </summary>
        /// <param name="UserName">Email Address</param>
        /// <param name="CalendarName">CalenderName </param>
        /// <param name="Subject">Subject</param> 
        /// <param name="reason">Reason for error</param>
        public void writeToFile(String UserName, String CalendarName, String Subject, String reason)
        {
            try
            {
                m_objLogFile.Error("CalenderLOg:- Calendar --> writeToFile()  Method started.");

                System.IO.TextWriter writer = null;
                String FilePath = null;
                // The error file sits under MessageClass.sDestination, not under this object's
                // destination folder.
                FilePath = MessageClass.sDestination;
                FilePath += "\\CalendarsError.csv";
                // The header row is written only when the file is new; later calls open it in
                // append mode and add one row each.
                if (!System.IO.File.Exists(FilePath))
                {
                    writer = new StreamWriter(FilePath);
                    writer.WriteLine("UserName,Calendar Name,Subject of Event,Reason");
                }
                else
                    writer = new StreamWriter(FilePath, true);
                System.IO.TextWriter w = writer;
                // Values are joined with plain commas in the header's column order: user, calendar
                // name, event subject, reason.
                w.WriteLine(UserName + "," + CalendarName + "," + Subject + "," + reason);
                writer.Flush();
                writer.Close();

                m_objLogFile.Error("CalenderLOg:- Calendar --> writeToFile()  Sucessfully out from Method.");
            }
            catch (Exception ex)
            {
                // A failure to write the error file is only logged, so callers never see an
                // exception from this method.
                m_objLogFile.Error("Function:Calendar class -> writeToFile");
                m_objLogFile.Error("CalendarwriteToFile()  Error while writing the file due to :- " + ex.Message);
                m_objLogFile.Error("StackTrace : " + ex.StackTrace); 
            }
        }


    /// <summary>
    /// All Google Calender Download Logic
    /// </summary>
    public void CreateICSFile()
    {
        // Number of calendars whose .ics file was found after the handler ran; it drives both the
        // trial limit and OnCalEvent.
        int count = 0;
        int calendarCount = 0;
        try
        {
            CalendarService service = new CalendarService("exampleCo-exampleApp-1");

            if (service == null)
            {
                writeToFile(sUsername, "", "", "Calendar Service object could not be retrieved");
            }

            // Credentials are set before the first query, which is where the sign-in actually
            // takes place.
            service.setUserCredentials(sUsername, sPassword);

            CalendarQuery query = new CalendarQuery();
            // Feed listing all calendars of the signed-in account, owned and subscribed.
            query.Uri = new Uri("https://www.google.com/calendar/feeds/default/allcalendars/full");

            CalendarFeed resultFeed = service.Query(query);

            if (resultFeed == null)
            {
                writeToFile(sUsername, "", "", "Calendar Feed not found");
            }

            foreach (CalendarEntry calendar in resultFeed.Entries)
            {
                calendarCount = 0;

                try
                {

                    // A fresh iCalendar per Google calendar, so each calendar ends up in its own
                    // .ics file.
                    iCalendar iCal = new iCalendar();
                    calendarCount++;
                    EventQuery query1 = new EventQuery();
                    // The calendar id is a URI; the text after its last '/' is taken as the
                    // calendar id in the private/full event feed, so an id ending in "/xyz"
                    // queries feeds/xyz/private/full.
                    query1.Uri = new Uri("https://www.google.com/calendar/feeds/" + calendar.Id.Uri.Content.Substring(calendar.Id.Uri.Content.LastIndexOf("/") + 1) + "/private/full");
                    
                    EventFeed resultFeed1 = service.Query(query1);

                    try
                    {
                        if (resultFeed1 == null)
                        {
                            writeToFile(sUsername, calendar.Title.Text, "", "Event Feed not found");
                        }
                    }
                    catch (Exception ee)
                    {
                        m_objLogFile.Error("Calendar-->CreateICSFile() Error while CreateICSFile due to:- " + ee.Message + "  " + ee.StackTrace); 
                    }

                    // Each pass converts one page of events into iCal, then follows NextChunk to
                    // the next page; the loop ends when there is no next page or that query
                    // throws.
                    while (resultFeed1 != null)
                    {
                        foreach (EventEntry ae in resultFeed1.Entries)
                        {
                            try
                            {
                                DDay.iCal.Event evt1;
                                // The event is created through iCal and never added separately, so
                                // an entry whose later steps throw still stays in the calendar
                                // with the fields set so far.
                                evt1 = iCal.Create<DDay.iCal.Event>();

                                #region "1.. Setting Event Start Time & End Time"

                                //// Setting Event Start Time & End Time
                                if (ae.Times.Count > 0)
                                {
                                    // Only the first time span of the entry is used; recurring
                                    // entries have their start and end overwritten further down
                                    // from the recurrence text.
                                    evt1.Start = new iCalDateTime(ae.Times[0].StartTime);
                                    evt1.End = new iCalDateTime(ae.Times[0].EndTime);
                                    if (ae.Times[0].AllDay)
                                    {
                                        evt1.IsAllDay = true;
                                    }
                                }

                                #endregion
                                #region "2.. Setting Event RecurrenceRules, if the event is recurring"

                                //// Setting Event RecurrenceRules, if the event is recurring
                                if (ae.Recurrence != null)
                                {
                                    // Recurrence.Value holds iCal text lines such as DTSTART,
                                    // DTEND and RRULE separated by CRLF; an empty value leaves the
                                    // event non-recurring.
                                    if (ae.Recurrence.Value != null && ae.Recurrence.Value != "")
                                    {
                                        string strRecurrenceValue = ae.Recurrence.Value;

                                        RecurrencePattern pattern = new RecurrencePattern(ae.Recurrence.Value);

                                        // When the raw text has UNTIL but the parsed pattern lost
                                        // it, the end date is parsed by hand and set on the
                                        // pattern.
                                        if (strRecurrenceValue.Contains("UNTIL"))
                                        {
                                            if (!pattern.ToString().Contains("UNTIL"))
                                            {
                                                // Takes up to 15 characters after "UNTIL=", in the
                                                // form yyyyMMddTHHmmss, e.g. 20240131T235959 gives
                                                // 2024-01-31 23:59:59; a date without time gives midnight.
                                                int iUntilStart = strRecurrenceValue.IndexOf("UNTIL=") + 6;
                                                string strDate = strRecurrenceValue.Substring(iUntilStart, Math.Min(15, strRecurrenceValue.Length - iUntilStart));
                                                bool bHasTime = strDate.Length >= 15 && strDate[8] == 'T';

                                                int iYear = Convert.ToInt32(strDate.Substring(0, 4));
                                                int iMonth = Convert.ToInt32(strDate.Substring(4, 2));
                                                int iDay = Convert.ToInt32(strDate.Substring(6, 2));
                                                int iHours = bHasTime ? Convert.ToInt32(strDate.Substring(9, 2)) : 0;
                                                int iMinute = bHasTime ? Convert.ToInt32(strDate.Substring(11, 2)) : 0;
                                                int iSec = bHasTime ? Convert.ToInt32(strDate.Substring(13, 2)) : 0;

                                                // The resulting DateTime has unspecified kind, so no
                                                // time zone conversion is applied to the limit.
                                                DateTime dt = new DateTime(iYear, iMonth, iDay, iHours, iMinute, iSec);
                                                pattern.Until = dt;
                                            }
                                        }
                                        // The pattern is added whether or not UNTIL was repaired;
                                        // without UNTIL it repeats as the rule text says.
                                        evt1.RecurrenceRules.Add(pattern);

                                        //// Take start, end and time zone from the recurrence data
                                        string strData = ae.Recurrence.Value.ToString();
                                        string blyTimeZone = "";

                                        if (strData.Contains("TZID"))
                                        {
                                            // The zone name is read from a "TZID:" line, up to its
                                            // line break.
                                            blyTimeZone = strData.Substring(strData.IndexOf("TZID:") + 5);
                                            blyTimeZone = blyTimeZone.Substring(0, blyTimeZone.IndexOf("\r\n"));
                                        }

                                        // Takes the value of the first line, between its first ':'
                                        // and the first CRLF, which assumes the text starts with
                                        // the DTSTART line;
                                        // "DTSTART;TZID=Europe/Paris:20240105T090000" gives
                                        // "20240105T090000".
                                        string strDateOnly = strData.Substring(strData.IndexOf(":") + 1, (strData.IndexOf("\r\n")) - (strData.IndexOf(":") + 1));
                                        // A 'T' marks a date-time, which is parsed as iCal text;
                                        // otherwise it is a yyyyMMdd date, so "20240105" gives
                                        // 2024, 1, 5.
                                        if (strDateOnly.Contains("T"))
                                        {
                                            evt1.Start = new iCalDateTime(strDateOnly);
                                        }
                                        else
                                        {
                                            evt1.Start = new iCalDateTime(Convert.ToInt32(strDateOnly.Substring(0, 4)), Convert.ToInt32(strDateOnly.Substring(4, 2)), Convert.ToInt32(strDateOnly.Substring(6, 2)));
                                        }

                                        // The text is cut at DTEND so the same first-colon,
                                        // first-CRLF rule reads the end value; if there is no
                                        // DTEND, Substring(-1) throws and the entry falls to the
                                        // per-entry catch.
                                        int starts = strData.IndexOf("DTEND");
                                        strData = strData.Substring(starts);
                                        string strDateOnlyEnd = strData.Substring(strData.IndexOf(":") + 1, (strData.IndexOf("\r\n")) - (strData.IndexOf(":") + 1));
                                        if (strDateOnlyEnd.Contains("T"))
                                        {
                                            evt1.End = new iCalDateTime(strDateOnlyEnd);
                                        }
                                        else
                                        {
                                            evt1.End = new iCalDateTime(Convert.ToInt32(strDateOnlyEnd.Substring(0, 4)), Convert.ToInt32(strDateOnlyEnd.Substring(4, 2)), Convert.ToInt32(strDateOnlyEnd.Substring(6, 2)));
                                        }

                                        // Both values date-only means an all-day event; otherwise
                                        // the zone found above, if any, is put on both start and
                                        // end.
                                        if (!strDateOnly.Contains("T") && !strDateOnlyEnd.Contains("T"))
                                        {
                                            evt1.IsAllDay = true;
                                        }
                                        else
                                        {
                                            if (blyTimeZone != "")
                                            {
                                                evt1.Start.TZID = blyTimeZone;
                                                evt1.End.TZID = blyTimeZone;
                                            }
                                        }
                                    }
                                }

                                #endregion
                                #region "3.. Setting Event Visibility, whether the event is Private,  Public or Confidential"

                                //// Setting Event Visibility, whether the event is Private, 
                                //// Public or Confidential
                                if (ae.EventVisibility.Value.Contains("private"))
                                {
                                    // Any visibility value containing "private" maps to PRIVATE;
                                    // every other value leaves Class unset.
                                    evt1.Class = "PRIVATE";
                                }

                                #endregion
                                #region "4.. Setting Alarm for the Calendar Event"

                                //// Setting Alarm for the Calendar Event
                                foreach (Google.GData.Extensions.Reminder reminder in ae.Reminders)
                                {
                                    try
                                    {
                                        Alarm al = new Alarm();
                                        // Alert reminders display and sms reminders become Email;
                                        // any other method keeps the alarm's default action.
                                        if (reminder.Method == Google.GData.Extensions.Reminder.ReminderMethod.alert)
                                        {
                                            al.Action = AlarmAction.Display;
                                        }
                                        else if (reminder.Method == Google.GData.Extensions.Reminder.ReminderMethod.sms)
                                        {
                                            al.Action = AlarmAction.Email;
                                        }

                                        // The first nonzero unit among minutes, hours and days
                                        // wins, as a negative offset before the start: Minutes =
                                        // 30 fires 30 minutes earlier.
                                        if (reminder.Minutes != 0)
                                        {
                                            al.Trigger = new Trigger(TimeSpan.FromMinutes(-reminder.Minutes));
                                        }
                                        else if (reminder.Hours != 0)
                                        {
                                            al.Trigger = new Trigger(TimeSpan.FromHours(-reminder.Hours));
                                        }
                                        else if (reminder.Days != 0)
                                        {
                                            al.Trigger = new Trigger(TimeSpan.FromDays(-reminder.Days));
                                        }
                                        // The alarm is added even when all three units are zero
                                        // and no trigger was set.
                                        evt1.Alarms.Add(al);
                                    }
                                    catch (Exception exc)
                                    {
                                        m_objLogFile.Error("Calendar Class -> CreateICSFile for loop of alarms() :: " + exc.Message);
                                        m_objLogFile.Error("Stack Strace :: " + exc.StackTrace);
                                    }
                                } 

                                #endregion
                                #region "5. Setting Event Organizer, Attendees, Decription, Summary, Location"

                                //// Setting Event Organizer, Attendees, Decription, Summary, Location
                                if (ae.Participants.Count > 0)
                                {
                                    // A participant whose Rel contains both words is set as
                                    // organizer and also added as attendee; a failure on one
                                    // participant only skips that one.
                                    foreach (Google.GData.Extensions.Who p in ae.Participants)
                                    {
                                        try
                                        {
                                            if (p.Rel.Contains("organizer"))
                                            {
                                                // The organizer's address is used as its URI, its
                                                // common name and its SentBy value.
                                                IOrganizer orgnz = new Organizer("MailTo:" + p.Email);
                                                orgnz.CommonName = p.Email;
                                                orgnz.SentBy = new Uri("MailTo:" + p.Email);
                                                evt1.Organizer = orgnz;
                                            }

                                            if (p.Rel.Contains("attendee"))
                                            {
                                                evt1.Attendees.Add(new Attendee(new Uri("mailto:" + p.Email)));
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            m_objLogFile.Error("Calendar Class -> CreateICSFile for loop of Attendees() :: " + e.Message);
                                            m_objLogFile.Error("Stack Strace :: " + e.StackTrace);
                                        }
                                    }
                                }

                                // Summary, description and location are set last, so a throw in an
                                // earlier step leaves them empty on the kept event.
                                evt1.Summary = ae.Title.Text;
                                evt1.Description = ae.Content.Content;
                                if (ae.Locations.Count > 0)
                                {
                                    // Only the first location is used, and a null value becomes an
                                    // empty string.
                                    evt1.Location = ae.Locations[0].ValueString;
                                    if (evt1.Location == null)
                                        evt1.Location = "";
                                } 

                                #endregion

                            }
                            catch (Exception ex)
                            {
                                try
                                {
                                    // The failed entry is recorded in the error CSV with its
                                    // calendar and event title; if that write itself throws, it is
                                    // only logged.
                                    writeToFile(sUsername, calendar.Title.Text, ae.Title.Text, ex.Message);
                                }
                                catch (Exception exp)
                                {
                                    m_objLogFile.Error("Calendars class:2 " + exp.Message + "  " + exp.StackTrace); 
                                }

                                m_objLogFile.Error("Calendar Class -> CreateICSFile for loop of events() :: " + ex.Message);
                                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
                            }
                        }

                        // Logged after each page of events, not once per calendar.
                        m_objLogFile.Error("CalenderLOg:- Calendar --> CreateICSFile()  All entry Downloaded.");

                        try
                        {
                            // NextChunk is the link to the next page; a null link means the
                            // current page was the last.
                            if (resultFeed1.NextChunk != null)
                            {
                                query1 = new EventQuery(resultFeed1.NextChunk);
                                resultFeed1 = service.Query(query1);
                            }
                            else
                            {
                                break;
                            }

                        }
                        catch (Exception eh)
                        {
                            m_objLogFile.Error("Calendar Class -> CreateICSFile for loop() next calender feed:: " + eh.Message);
                            m_objLogFile.Error("Stack Strace :: " + eh.StackTrace);
                            // A failed page query ends paging for this calendar, but the events
                            // already converted are still handed off below.
                            break;
                        }
                    }

                    // Triggering Display Calendar Entries while downloading the Calendar
                    try
                    {
                        // Without a subscriber, the calendar is neither written nor counted.
                        if (this.OnCalEntryFoundForWrite != null)
                        {
                            string filename = calendar.Title.Text.ToString();
                            // The calendar title, with characters not allowed in Windows file
                            // names replaced, becomes the file name without extension.
                            filename = RemoveInvalidChar(filename);

                            if (!Util.IsFullVersion())
                            {
                                if (count >= 25) 
                                {   // Trial version saves at most 25 calendars
                                    // This leaves the calendar loop entirely, so every remaining
                                    // calendar is skipped, after this calendar's events were
                                    // already fetched.
                                    break;
                                }
                            }
                            OnWriteCalenderEntry objWriteCalenderEntry = new OnWriteCalenderEntry(filename, sDownloadFolder, iCal);
                            this.OnCalEntryFoundForWrite(objWriteCalenderEntry);

                            // The check reads the path back from the event object after the
                            // handler ran, so a handler that changes FILE_NAME or DESTINATION_PATH
                            // moves where it looks; with no file there, count and OnCalEvent stay
                            // unchanged.
                            if (File.Exists(objWriteCalenderEntry.DESTINATION_PATH + "\\" + objWriteCalenderEntry.FILE_NAME + ".ics"))
                            {
                                count++;
                                if (OnCalEvent != null)
                                {
                                    OnCalEvent(count);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error("Calendar Class -> CreateICSFile for path  ( ) :: " + ex.Message);
                        m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
                    }
                }
                catch (Exception exCal)
                {
                    // A failure on one calendar is logged and recorded in the error CSV, and the
                    // loop goes on to the next calendar.
                    m_objLogFile.Error("Calendar Class -> CreateICSFile for calendar :: " + exCal.Message);
                    m_objLogFile.Error("Stack Strace :: " + exCal.StackTrace);
                    writeToFile(sUsername, calendar.Title.Text, "", exCal.Message);
                }
            }
        }
        catch (Exception exSvc)
        {
            // Reached when sign-in or the calendar list query fails; no calendar is processed and
            // the message goes to the error CSV with empty calendar and subject.
            m_objLogFile.Error("Calendar Class -> CreateICSFile() :: " + exSvc.Message);
            m_objLogFile.Error("Stack Strace :: " + exSvc.StackTrace);
            writeToFile(sUsername, "", "", exSvc.Message);
        }
    }

    /// <summary>
    /// Removing all invalid charactor from the name
    /// </summary>
    /// <param name="strString">str string which need to modified</param>
    /// <returns>string</returns>
    public static string RemoveInvalidChar(string strString)
    {
        // Each of / \ : * ? " < > | becomes '_', so "Work: Q1/Q2" becomes "Work_ Q1_Q2"; other
        // characters are kept.
        try
        {
            //If the name contains "/" replace it with "_"
            if (strString.Contains("/"))
            {
                strString = strString.Replace("/", "_");
            }
            //If the name contains "\" replace it with "_"
            if (strString.Contains(@"\"))
            {
                strString = strString.Replace(@"\", "_");
            }
            //If the name contains ":" replace it with "_"
            if (strString.Contains(":"))
            {
                strString = strString.Replace(":", "_");
            }
            //If the name contains "*" replace it with "_"
            if (strString.Contains("*"))
            {
                strString = strString.Replace("*", "_");
            }
            //If the name contains "?" replace it with "_"
            if (strString.Contains("?"))
            {
                strString = strString.Replace("?", "_");
            }
            //If the name contains """ replace it with "_"
            if (strString.Contains(@""""))
            {
                strString = strString.Replace("\"", "_");
            }
            //If the name contains "<" replace it with "_"
            if (strString.Contains("<"))
            {
                strString = strString.Replace("<", "_");
            }

            //If the name contains ">" replace it with "_"
            if (strString.Contains(">"))
            {
                strString = strString.Replace(">", "_");
            }

            //If the name contains "|" replace it with "_"
            if (strString.Contains("|"))
            {
                strString = strString.Replace("|", "_");
            }

            return strString;
        }
        catch (Exception)
        {
        }

        // Reached only when a step above threw, as Contains does on a null input, so null comes
        // back for null.
        return null;
    }
    }


    
}
