/*
 * Exports an account's contacts. After authentication it pages through the People API connections
 * of "people/me" and copies each person's fields into a DataTable row and a ContactItem. That
 * one-row table goes to WriteContactEntry along with the destination path and the PST/PDF flags.
 * Contacts that are written are remembered by source id in m_ArrContactEntry and counted in
 * ContactCounter, which feeds progress events, the demo limit of 25 and the final report. It then
 * lists contact groups through the People API and reads the legacy contacts and groups feeds
 * through a ContactsRequest; those loops apply the same pause and demo checks. In every case
 * CreateExportedContactsReports runs last, appending a total line and any failed contacts under
 * the destination's Contacts folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;

using Aspose.Email.Mapi;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v2;
using DriveNS = Google.Apis.Drive.v2.Data;
using Google.Apis.Calendar.v3;
using Google.Apis.Util.Store;
using CalendarNS = Google.Apis.Calendar.v3.Data;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Google.Apis.PeopleService.v1;
using Google.Apis.PeopleService.v1.Data;
using Google.Apis.Services;



using MailBackup.Model;
using MailBackup.Common;
using DataSourceCommon;


using TORTEZA.SysMessagingItems;
using PrinoVex.Web.CustomerManagement.Client;
using Google.Contacts;
using System.Diagnostics;

namespace MailBackup.Model
{
    internal partial class ReadingManager
    {
        #region Contact
        //CreateVCard(Username,TargetPathwithUsername)
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CreateVCard(string p_strUserName, string p_strDestPathWithUser, bool p_isPST, bool p_isPDF)
        {
               // flag holds the result of authenticateUser called with "CONTACTS". Every export
               // step below runs only when it is true. When it is false, control falls through to
               // the finally block, so a report line is still appended for this call.
               bool flag = false;
                // These stay null unless the legacy ContactsRequest exists at the point of
                // fetching, and the two legacy loops near the end test them for null before
                // reading entries.
                Feed<Contact> listContacts = null;
                Feed<Group> listGroup = null;
                PeopleServiceService peopleService = new PeopleServiceService();
                // This label goes into every log call in the method, so failures logged by the
                // phone, event, URL, photo and relation handlers can be traced back to this
                // export.
                string methodName = "CreateVCard";
                try
                {
                    // objContactItem is a member rather than a local. It is reset here and again
                    // for each person before any field is copied into it, so values from one
                    // contact never reach the next.
                    objContactItem = new ContactItem();
                    // The token inside m_UserCredentials, checked next, is used for the legacy
                    // request, the paged connections request and the contact-group service.
                    flag = authenticateUser(p_strUserName, "CONTACTS");
                    if (flag)
                    {
                        if (m_UserCredentials != null)
                        {
                            // OnCurrentFolder is an optional callback. Listeners are told the
                            // contacts folder name before any fetching starts, and the null check
                            // lets the export run with nobody subscribed.
                            if (OnCurrentFolder != null)
                                OnCurrentFolder.Invoke(Constants.ContactFolderName);

                            // The legacy request is built here but only queried after the whole
                            // People API pass, just before the group listing.
                            ContactsRequest request = createContactsRequest(p_strUserName, m_UserCredentials.Token);
                            PeopleServiceService service = new PeopleServiceService();
                            // "people/me" selects the connections of the signed-in account. This
                            // service was created without credentials, so the access token is
                            // attached directly to the request instead of through a client
                            // initializer.
                            var connectionsRequest = service.People.Connections.List("people/me");
                            connectionsRequest.AccessToken = m_UserCredentials.Token.AccessToken;

                            // PersonFields is the field mask. The People API returns only the
                            // fields listed, and a field a person lacks comes back null. That is
                            // why each mapping block below tests for null before reading element
                            // 0.
                            connectionsRequest.PersonFields = "Addresses,AgeRanges,Biographies,BraggingRights,CalendarUrls,Events,ExternalIds,ImClients,Locales,Locations,Memberships,Metadata,MiscKeywords,Birthdays,Genders,Occupations,Organizations,Relations,Photos,Residences,Urls,names,Nicknames,emailAddresses,PhoneNumbers,RelationshipStatuses,RelationshipInterests";
                            // Pages of up to 1000 connections are fetched until no next-page token
                            // is left; later pages are added to the first page's connections.
                            connectionsRequest.PageSize = 1000;

                            // The first page runs here. Its Connections list becomes the
                            // collection that every later page is appended to.
                            var connectionsResponse = connectionsRequest.Execute();

                            IList<Person> connections = connectionsResponse.Connections;
                            while (connectionsResponse.NextPageToken != null)
                            {
                                // The next-page token is copied into the same request object,
                                // which is executed again. The loop ends when a response carries
                                // no token.
                                connectionsRequest.PageToken = connectionsResponse.NextPageToken;
                                connectionsResponse = connectionsRequest.Execute();
                                foreach (Person nextPerson in connectionsResponse.Connections)
                                    connections.Add(nextPerson);
                            }

                            List<string> mailList = null;

                            // connections is null when the account has no connections. Both null
                            // and empty skip all per-person mapping and go straight to the group
                            // and legacy passes.
                            if (connections != null && connections.Count != 0)
                            {
                                // CreateDataTable supplies the columns that the mapping below
                                // fills by name. Each row is added, written and then cleared on
                                // success, so the table normally holds one contact per write.
                                DataTable Insert_Contact_Dt = CreateDataTable();
                                // Count() here is the LINQ extension over the merged list, so it
                                // includes every page fetched above.
                                var total = connections.Count();
                                // The total is set from the fetched pages before the loop, so
                                // progress can be shown against it.
                                m_TotalContacts = total;
                                // Each person goes through four gates before any field is copied:
                                // the skip check, the pause wait, the demo limit and the
                                // connectivity check. An exception that escapes the inner handlers
                                // is swallowed by the empty catch at the end of this body, and the
                                // loop moves to the next person.
                                foreach (var objPerson in connections)
                                {
                                    DataRow Insert_Contact_Dr = Insert_Contact_Dt.NewRow();
                                    try
                                    {
                                        // The first metadata source id is the key for skipping
                                        // people already exported. It is recorded only after a
                                        // successful write. So a person whose write failed, or who
                                        // was skipped for lack of a connection, is tried again on
                                        // a later call on this instance, while a written one is
                                        // not. A person with no sources throws here and is dropped
                                        // by the loop's catch.
                                        if (!m_ArrContactEntry.Contains(objPerson.Metadata.Sources[0].Id))
                                            {
                                                // While Constants.IsPause is set, WaitOne blocks
                                                // this thread until PauseManResetEve is signalled.
                                                // Export then resumes with the same person.
                                                if (Constants.IsPause)
                                                {
                                                    PauseManResetEve.WaitOne();
                                                }
                                                // ContactCounter counts successful writes. Once it
                                                // reaches 25 in demo mode, break leaves the whole
                                                // foreach, not just this person. For example, after
                                                // the 25th write the 26th unseen person ends the
                                                // People API pass.
                                                if (Constants.IsDemoVersion)
                                                {
                                                    if (ContactCounter < 25)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }

                                                // If the connectivity check fails, this person is
                                                // skipped without logging. It is neither counted nor
                                                // recorded, and it does not appear in the failed
                                                // report.
                                                if (CheckForInternetConnection())
                                                {
                                                    objContactItem = new ContactItem();

                                                    // Only the first entry of Names is read. Parts that
                                                    // are null or empty are skipped, so the matching
                                                    // column keeps its unset value.
                                                    if (objPerson.Names != null)
                                                    {
                                                        if (!string.IsNullOrEmpty(objPerson.Names[0].DisplayName))
                                                        {
                                                            Insert_Contact_Dr["Name"] = objPerson.Names[0].DisplayName;
                                                            objContactItem.FullName = objPerson.Names[0].DisplayName;
                                                        }
                                                        if (!string.IsNullOrEmpty(objPerson.Names[0].GivenName))
                                                        {
                                                            Insert_Contact_Dr["First Name"] = objPerson.Names[0].GivenName;
                                                            objContactItem.FirstName = objPerson.Names[0].GivenName;
                                                        }
                                                        if (!string.IsNullOrEmpty(objPerson.Names[0].MiddleName))
                                                        {
                                                            Insert_Contact_Dr["Middle Name"] = objPerson.Names[0].MiddleName;
                                                            objContactItem.MiddleName = objPerson.Names[0].MiddleName;
                                                        }
                                                        if (!string.IsNullOrEmpty(objPerson.Names[0].FamilyName))
                                                        {
                                                            Insert_Contact_Dr["Last Name"] = objPerson.Names[0].FamilyName;
                                                            objContactItem.LastName = objPerson.Names[0].FamilyName;
                                                        }

                                                        // Title starts with the honorific prefix, and a
                                                        // suffix, if present, is added after it.
                                                        if (!string.IsNullOrEmpty(objPerson.Names[0].HonorificPrefix))
                                                        {
                                                            Insert_Contact_Dr["Title"] = objPerson.Names[0].HonorificPrefix; objContactItem.Title = objPerson.Names[0].HonorificPrefix;
                                                        }

                                                        // For example, prefix "Dr." with suffix "PhD" gives
                                                        // "Dr.;PhD", and a suffix alone gives "PhD". The
                                                        // empty test works because an unset DataRow cell
                                                        // holds DBNull, whose ToString is empty.
                                                        if (!string.IsNullOrEmpty(objPerson.Names[0].HonorificSuffix))
                                                        {
                                                            if (string.IsNullOrEmpty(Insert_Contact_Dr["Title"].ToString()))
                                                            {
                                                                Insert_Contact_Dr["Title"] = objPerson.Names[0].HonorificSuffix; objContactItem.Title = objPerson.Names[0].HonorificSuffix;
                                                            }
                                                            else
                                                            {
                                                                Insert_Contact_Dr["Title"] = Insert_Contact_Dr["Title"] + ";" + objPerson.Names[0].HonorificSuffix; objContactItem.Title = objContactItem.Title + ";" + objPerson.Names[0].HonorificSuffix;
                                                            }
                                                        }
                                                    }

                                                    // Only the first organization is used. Department is
                                                    // copied to the item alone, since no row column is
                                                    // written for it here.
                                                    if (objPerson.Organizations != null)
                                                    {
                                                        Insert_Contact_Dr["Company"] = objPerson.Organizations[0].Name;
                                                        Insert_Contact_Dr["Job Title"] = objPerson.Organizations[0].Title; objContactItem.CompanyName = objPerson.Organizations[0].Name; objContactItem.JobTitle = objPerson.Organizations[0].Title; objContactItem.Department = objPerson.Organizations[0].Department;
                                                    }
                                                    // This try covers the rest of the mapping, the write
                                                    // and the bookkeeping, and its catch is empty. Any
                                                    // failure not handled by an inner try drops this
                                                    // person without a log entry, without counting and
                                                    // without recording the id.
                                                    try
                                                    {

                                                        // ss collects the non-primary addresses. It stays ""
                                                        // when the person has one address or none, and that
                                                        // empty string is still written to "Alternate
                                                        // Emails".
                                                        string ss = "";
                                                        if (objPerson.EmailAddresses != null)
                                                        {
                                                            // "E-mail Address" (the vCard's EMAIL;PREF) takes the
                                                            // first address, the one People lists first as the primary.
                                                            if (objPerson.EmailAddresses.Count > 0) Insert_Contact_Dr["E-mail Address"] = objPerson.EmailAddresses[0].Value;
                                                            for (int i = 0; i < objPerson.EmailAddresses.Count; i++)
                                                            {
                                                                // Each address is compared with the row's "E-mail
                                                                // Address" column, so the primary address is left
                                                                // out, and the rest are joined with ";". For example,
                                                                // a@x (primary), b@y and c@z give "b@y;c@z".
                                                                if (objPerson.EmailAddresses[i].Value != Insert_Contact_Dr["E-mail Address"].ToString())
                                                                {
                                                                    if (ss == "")
                                                                        ss = objPerson.EmailAddresses[i].Value;
                                                                    else
                                                                        ss = ss + ";" + objPerson.EmailAddresses[i].Value;
                                                                }
                                                            }
                                                        }
                                                        Insert_Contact_Dr["Alternate Emails"] = ss;


                                                        // Every IM entry is visited in order. When two
                                                        // entries share a label, the later one overwrites
                                                        // the earlier one's column and item property.
                                                        if (objPerson.ImClients != null)
                                                        {
                                                            foreach (var imtype in objPerson.ImClients)
                                                            {
                                                                // The first IM account's user name fills "IM Address",
                                                                // the IM column that the vCard writer reads
                                                                // (X-MS-IMADDRESS). An entry without a formatted
                                                                // protocol goes no further, since every match below
                                                                // compares that label.
                                                                if (Insert_Contact_Dr["IM Address"].ToString() == "") Insert_Contact_Dr["IM Address"] = imtype.Username;
                                                                if (imtype.FormattedProtocol != null)
                                                                {
                                                                    try
                                                                    {
                                                                        // For each known label, the row gets a protocol
                                                                        // string and the ContactItem gets the username.
                                                                        // Google Talk and Jabber store Protocol; the other
                                                                        // labels store the label itself. Labels are compared
                                                                        // exactly, so a differently cased label matches
                                                                        // nothing, and failures here are ignored by the
                                                                        // empty catch.
                                                                        if (imtype.FormattedProtocol == "Google Talk")
                                                                        // The table's column is "GoogleTalk".
                                                                        { Insert_Contact_Dr["GoogleTalk"] = imtype.Protocol; objContactItem.GoogleTalk = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "AIM")
                                                                        { Insert_Contact_Dr["AIM"] = imtype.FormattedProtocol; objContactItem.AIM = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "Yahoo")
                                                                        { Insert_Contact_Dr["Yahoo"] = imtype.FormattedProtocol; objContactItem.Yahoo = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "Skype")
                                                                        { Insert_Contact_Dr["Skype"] = imtype.FormattedProtocol; objContactItem.Skype = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "QQ")
                                                                        { Insert_Contact_Dr["QQ"] = imtype.FormattedProtocol; objContactItem.QQ = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "ICQ")
                                                                        { Insert_Contact_Dr["ICQ"] = imtype.FormattedProtocol; objContactItem.ICQ = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "MSN")
                                                                        { Insert_Contact_Dr["MSN"] = imtype.FormattedProtocol; objContactItem.MSN = imtype.Username; }
                                                                        else if (imtype.FormattedProtocol == "Jabber")
                                                                        { Insert_Contact_Dr["JabberID"] = imtype.Protocol; objContactItem.JabberID = imtype.Username; }
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Each number's FormattedType is lower-cased and
                                                        // tested against every label. The labels are
                                                        // distinct, so at most one test matches. A later
                                                        // number of the same type overwrites an earlier one:
                                                        // two mobile numbers leave only the second in
                                                        // "Mobile Phone". An entry with a null FormattedType
                                                        // throws at the first ToLower, is logged by the
                                                        // catch below, and the loop continues with the next
                                                        // number.
                                                        if (objPerson.PhoneNumbers != null)
                                                        {
                                                            foreach (var phones in objPerson.PhoneNumbers)
                                                            {
                                                                try
                                                                {
                                                                    if (phones.FormattedType.ToLower() == "home")
                                                                    {
                                                                        Insert_Contact_Dr["Home Phone"] = phones.Value;
                                                                        objContactItem.HomeTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "work")
                                                                    {
                                                                        Insert_Contact_Dr["Business Phone"] = phones.Value;
                                                                        objContactItem.BusinessTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "mobile")
                                                                    {
                                                                        Insert_Contact_Dr["Mobile Phone"] = phones.Value;
                                                                        objContactItem.MobileTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "home fax")
                                                                    {
                                                                        Insert_Contact_Dr["Home Fax"] = phones.Value;
                                                                        objContactItem.HomeFaxNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "work fax")
                                                                    {
                                                                        Insert_Contact_Dr["Business Fax"] = phones.Value;
                                                                        objContactItem.BusinessFaxNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "pager")
                                                                    {
                                                                        Insert_Contact_Dr["Pager"] = phones.Value;
                                                                        objContactItem.PagerNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "other")
                                                                    {
                                                                        Insert_Contact_Dr["Other Phone"] = phones.Value;
                                                                        objContactItem.OtherTelephoneNumber = phones.Value;
                                                                    }

                                                                    if (phones.FormattedType.ToLower() == "otherfax")
                                                                    {
                                                                        Insert_Contact_Dr["Other Fax"] = phones.Value;
                                                                        objContactItem.OtherFaxNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "assistant")
                                                                    {
                                                                        Insert_Contact_Dr["Assistant Phone"] = phones.Value;
                                                                        objContactItem.AssistantTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "callback")
                                                                    {
                                                                        Insert_Contact_Dr["Callback Phone"] = phones.Value;
                                                                        objContactItem.CallbackTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "car")
                                                                    {
                                                                        Insert_Contact_Dr["Car Phone"] = phones.Value;
                                                                        objContactItem.CarTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "isdn")
                                                                    {
                                                                        Insert_Contact_Dr["ISDN Phone"] = phones.Value;
                                                                        objContactItem.ISDNNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "companymain")
                                                                    {
                                                                        Insert_Contact_Dr["Company Phone"] = phones.Value;
                                                                        objContactItem.CompanyMainTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "main")
                                                                    {
                                                                        Insert_Contact_Dr["Primary Phone"] = phones.Value;
                                                                        objContactItem.PrimaryTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "radio")
                                                                    {
                                                                        Insert_Contact_Dr["Radio Phone"] = phones.Value;
                                                                        objContactItem.RadioTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "tty_tdd")
                                                                    {
                                                                        Insert_Contact_Dr["TTY_TDD Phone"] = phones.Value;
                                                                        objContactItem.TTYTDDTelephoneNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "telex")
                                                                    {
                                                                        Insert_Contact_Dr["Telex Phone"] = phones.Value;
                                                                        objContactItem.TelexNumber = phones.Value;
                                                                    }
                                                                    if (phones.FormattedType.ToLower() == "google voice")
                                                                    {
                                                                        // The table has no "Google Voice" column: the number
                                                                        // is kept as the other phone, which the vCard writes
                                                                        // (TEL;VOICE).
                                                                        Insert_Contact_Dr["Other Phone"] = phones.Value;
                                                                        // The item's GoogleTalk property is also filled from
                                                                        // IM usernames above. Phones are processed after IM
                                                                        // clients, so a Google Voice number replaces a
                                                                        // Google Talk username on the item, while the row's
                                                                        // Google Talk column is untouched.
                                                                        objContactItem.GoogleTalk = phones.Value;
                                                                    }
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    // Only this one number is lost. The message and the
                                                                    // stack trace are logged as two separate entries,
                                                                    // and the remaining numbers are still mapped.
                                                                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, "Contacts()phone addition : " + ex.Message);
                                                                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, "Contacts : " + ex.StackTrace);
                                                                }
                                                            }
                                                        }

                                                        // Nickname, notes and birthday each take the first
                                                        // entry and share one try with an empty catch. If
                                                        // Convert.ToDateTime cannot parse the birthday text,
                                                        // the "Birthday" column already holds the text but
                                                        // the item's Birthday stays unset, and nickname and
                                                        // notes are kept. Birthday text that is null
                                                        // converts to DateTime.MinValue rather than
                                                        // throwing.
                                                        try
                                                        {
                                                            if (objPerson.Nicknames != null)
                                                            {
                                                                Insert_Contact_Dr["Nickname"] = objPerson.Nicknames[0].Value; objContactItem.NickName = objPerson.Nicknames[0].Value;
                                                            }
                                                            if (objPerson.Biographies != null)
                                                            {
                                                                Insert_Contact_Dr["Notes"] = objPerson.Biographies[0].Value; objContactItem.Notes = objPerson.Biographies[0].Value;
                                                            }
                                                            if (objPerson.Birthdays != null)
                                                            {
                                                                Insert_Contact_Dr["Birthday"] = objPerson.Birthdays[0].Text;
                                                                objContactItem.Birthday = Convert.ToDateTime(objPerson.Birthdays[0].Text);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        { }

                                                        try
                                                        {
                                                            // An event with a null type counts as an
                                                            // anniversary, as do "anniversary" and "other" in
                                                            // any case, and a later match overwrites an earlier
                                                            // one. The column receives the Date object itself,
                                                            // while the item gets a DateTime built from Year,
                                                            // Month and Day. A date missing any of those makes
                                                            // .Value throw InvalidOperationException; the catch
                                                            // logs it and skips this person's remaining events.
                                                            if (objPerson.Events != null)
                                                            {
                                                                foreach (var ev in objPerson.Events)
                                                                {
                                                                    if (ev.Type == null || ev.Type.ToLower() == "anniversary" || ev.Type.ToLower() == "other")
                                                                    {
                                                                        Insert_Contact_Dr["Anniversary"] = ev.Date;
                                                                        DateTime dtAnniversary = new DateTime(ev.Date.Year.Value, ev.Date.Month.Value, ev.Date.Day.Value);

                                                                        objContactItem.Anniversary = dtAnniversary;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, "Contacts()events addition : " + ex.Message);
                                                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, "Contacts : " + ex.StackTrace);
                                                        }

                                                        // Types "home" and "home-page" fill the personal
                                                        // page, and "work" fills the business page, compared
                                                        // case-insensitively. A later URL of the same kind
                                                        // overwrites an earlier one. Any other type is
                                                        // ignored, and a failure on one URL is logged
                                                        // without stopping the rest.
                                                        if (objPerson.Urls != null)
                                                        {
                                                            foreach (var url in objPerson.Urls)
                                                            {
                                                                try
                                                                {
                                                                    if (url.Type != null || url.Value != null)
                                                                    {
                                                                        if (url.Type.ToLower() == "home" || url.Type.ToLower() == "home-page")
                                                                        {
                                                                            Insert_Contact_Dr["Personal Web Page"] = url.Value; objContactItem.PersonalHomePage = url.Value;
                                                                        }
                                                                    }
                                                                    if (url.Type != null)
                                                                    {
                                                                        if (url.Type.ToLower() == "work")
                                                                        {
                                                                            Insert_Contact_Dr["Business Web Page"] = url.Value; objContactItem.BusinessHomePage = url.Value;
                                                                        }
                                                                    }
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, ex);
                                                                }
                                                            }
                                                        }
                                                        // Addresses are routed by Type. A null type or
                                                        // "work" in any case goes to Business; exactly
                                                        // "home", case-sensitive, goes to Home; any other
                                                        // type goes to Other. For example, "school" lands in
                                                        // the Other columns. A later address with the same
                                                        // routing overwrites the earlier one's six fields,
                                                        // and failures are ignored.
                                                        if (objPerson.Addresses != null)
                                                        {
                                                            foreach (var add in objPerson.Addresses)
                                                            {
                                                                try
                                                                {
                                                                    if (add.Type == null || add.Type.ToLower() == "work")
                                                                    {
                                                                        Insert_Contact_Dr["Business Street"] = add.StreetAddress;
                                                                        Insert_Contact_Dr["Business State"] = add.Region;
                                                                        Insert_Contact_Dr["Business City"] = add.City;
                                                                        Insert_Contact_Dr["Business Country/Region"] = add.Country;
                                                                        Insert_Contact_Dr["Business Postal Code"] = add.PostalCode;
                                                                        Insert_Contact_Dr["Business POBox"] = add.PoBox;

                                                                        objContactItem.BusinessAddressStreet = add.StreetAddress;
                                                                        objContactItem.BusinessAddressState = add.Region;
                                                                        objContactItem.BusinessAddressCity = add.City;
                                                                        objContactItem.BusinessAddressCountry = add.Country;
                                                                        objContactItem.BusinessAddressPostalCode = add.PostalCode;
                                                                        objContactItem.BusinessAddressPostOfficeBox = add.PoBox;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (add.Type == null || add.Type == "home")
                                                                        {
                                                                            Insert_Contact_Dr["Home Street"] = add.StreetAddress;
                                                                            Insert_Contact_Dr["Home State"] = add.Region;
                                                                            Insert_Contact_Dr["Home City"] = add.City;
                                                                            Insert_Contact_Dr["Home Country/Region"] = add.Country;
                                                                            Insert_Contact_Dr["Home Postal Code"] = add.PostalCode;
                                                                            Insert_Contact_Dr["Home POBox"] = add.PoBox;

                                                                            objContactItem.HomeAddressStreet = add.StreetAddress;
                                                                            objContactItem.HomeAddressState = add.Region;
                                                                            objContactItem.HomeAddressCity = add.City;
                                                                            objContactItem.HomeAddressCountry = add.Country;
                                                                            objContactItem.HomeAddressPostalCode = add.PostalCode;
                                                                            objContactItem.HomeAddressPostOfficeBox = add.PoBox;
                                                                        }
                                                                        else
                                                                        {
                                                                            {
                                                                                Insert_Contact_Dr["Other Street"] = add.StreetAddress;
                                                                                Insert_Contact_Dr["Other State"] = add.Region;
                                                                                Insert_Contact_Dr["Other City"] = add.City;
                                                                                Insert_Contact_Dr["Other Country/Region"] = add.Country;
                                                                                Insert_Contact_Dr["Other Postal Code"] = add.PostalCode;
                                                                                Insert_Contact_Dr["Other POBox"] = add.PoBox;
                                                                                objContactItem.OtherAddressStreet = add.StreetAddress;
                                                                                objContactItem.OtherAddressState = add.Region;
                                                                                objContactItem.OtherAddressCity = add.City;
                                                                                objContactItem.OtherAddressCountry = add.Country;
                                                                                objContactItem.OtherAddressPostalCode = add.PostalCode;
                                                                                objContactItem.OtherAddressPostOfficeBox = add.PoBox;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                }
                                                            }
                                                        }

                                                        // Only the first photo is used. Its bytes are
                                                        // downloaded into memory and copied to a temporary
                                                        // file, which is read back as Base64 into
                                                        // "ImageByteArray" and then deleted.
                                                        try
                                                        {
                                                            if (objPerson.Photos != null)
                                                            {
                                                                Stream photoStream = null;
                                                                if (objPerson.Photos[0].Url != null)
                                                                {
                                                                    WebClient wc = new WebClient();
                                                                    byte[] bytes = wc.DownloadData(objPerson.Photos[0].Url);
                                                                    photoStream = new MemoryStream(bytes);
                                                                }
                                                                // The temporary file is "contimg.jpg" relative to
                                                                // the process's current directory. The same name is
                                                                // reused for every contact and removed after each
                                                                // one, so no photo file is left behind when the copy
                                                                // succeeds.
                                                                var fs = new System.IO.FileStream("contimg.jpg", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                                                                // The copy moves at most 16384 bytes per Read and
                                                                // writes exactly bytesRead each time. A 40000-byte
                                                                // photo takes reads of 16384, 16384 and 7232 bytes,
                                                                // and a final read of 0 ends the loop.
                                                                int bufferSize = 16384;
                                                                byte[] byte_Array = new byte[bufferSize];
                                                                int bytesRead = photoStream.Read(byte_Array, 0, bufferSize);
                                                                while (bytesRead > 0)
                                                                {
                                                                    fs.Write(byte_Array, 0, bytesRead);
                                                                    bytesRead = photoStream.Read(byte_Array, 0, bufferSize);
                                                                }
                                                                photoStream.Close();
                                                                fs.Close();

                                                                // Base64 turns every 3 bytes into 4 characters,
                                                                // rounding up with padding. For example, a 7 KB
                                                                // (7168-byte) image becomes a 9560-character string
                                                                // in the row.
                                                                Insert_Contact_Dr["ImageByteArray"] = (Convert.ToBase64String(File.ReadAllBytes("contimg.jpg")));
                                                                File.Delete("contimg.jpg");
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // A failed download or file step is logged, and the
                                                            // contact continues without an image.
                                                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, ex);
                                                        }
                                                        // Relation types are matched with case-sensitive
                                                        // substring tests. The row has a single RelationType
                                                        // and RelationWith pair, so the last matching test
                                                        // over the last relation wins. For example,
                                                        // "grandmother" contains "mother" and is stored as
                                                        // "Mother". Spouse, assistant, manager, child and
                                                        // referred-by also set item properties; the other
                                                        // kinds exist only in the row. A null type throws
                                                        // and is logged, and the loop continues.
                                                        if (objPerson.Relations != null)
                                                        {
                                                            Hashtable h = new Hashtable();

                                                            foreach (var rel in objPerson.Relations)
                                                            {
                                                                try
                                                                {
                                                                    if (rel.Type.Contains("spouse"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "Spouse";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                        objContactItem.Spouse = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("assistant"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "assistant";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                        objContactItem.AssistantName = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("manager"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "manager";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                        objContactItem.ManagerName = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("child"))
                                                                    {
                                                                        Insert_Contact_Dr["Children"] = rel.Person;
                                                                        objContactItem.Children = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("referred-by"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "referred-by";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                        objContactItem.ReferredBy = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("mother"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "Mother";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("father"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "Father";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("parent"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "Parent";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("brother"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "Brother";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                    }
                                                                    if (rel.Type.Contains("friend"))
                                                                    {
                                                                        Insert_Contact_Dr["RelationType"] = "friend";
                                                                        Insert_Contact_Dr["RelationWith"] = rel.Person;
                                                                    }
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, ex);
                                                                }
                                                            }
                                                        }
                                                        // The row is added first, so the table passed to the
                                                        // writer contains this person. WriteContactEntry
                                                        // receives the destination, the table and the
                                                        // PST/PDF flags, and its bool result decides whether
                                                        // the bookkeeping below runs.
                                                        Insert_Contact_Dt.Rows.Add(Insert_Contact_Dr);
                                                        WriteContactEntry writeEntry = new WriteContactEntry(p_strDestPathWithUser, Insert_Contact_Dt, p_isPST, p_isPDF);
                                                        bool isContactAdded = WriteContactEntry(writeEntry);
                                                        // Only a successful write increments ContactCounter,
                                                        // raises the progress event with the new count,
                                                        // clears the table and records the source id. When
                                                        // the write reports false, none of these steps run
                                                        // and the id stays unrecorded.
                                                        if (isContactAdded)
                                                        {
                                                            ContactCounter = ContactCounter + 1;
                                                            DocumentEntryFound(ContactCounter, DOWNLOAD_TYPE.CONTACT);
                                                            Insert_Contact_Dt.Rows.Clear();
                                                            m_ArrContactEntry.Add(objPerson.Metadata.Sources[0].Id);
                                                            // This success trace goes through LogError, the same
                                                            // logger the failure paths use.
                                                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName, "Contact log:- ReadingManager-->" + methodName + "  Record added in table..");
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                    }
                                                }
                                            }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }

                            // The legacy feeds are fetched for the same user name once the People
                            // API pass has finished, including when that pass ended early at the
                            // demo limit.
                            if (request != null)
                            {
                                listContacts = request.GetContacts(p_strUserName);
                                listGroup = request.GetGroups(p_strUserName);
                            }

                            // A second People API service is authorised through the client
                            // initializer with m_UserCredentials rather than a per-request token.
                            // It is used to list the account's contact groups.
                            Google.Apis.PeopleService.v1.PeopleServiceService service3 = new PeopleServiceService(new BaseClientService.Initializer { HttpClientInitializer = m_UserCredentials });
                            Google.Apis.PeopleService.v1.ContactGroupsResource contrequest = new ContactGroupsResource(service3);
                            var grpresponses = contrequest.List().Execute();


                            var con = contrequest.Members;

                            // The batch request names only the first listed group's resource name.
                            // If the listing returned no groups, indexing element 0 throws, and
                            // the outer catch ends the method before the legacy passes.
                            ContactGroupsResource.BatchGetRequest groups = contrequest.BatchGet();
                            groups.ResourceNames = grpresponses.ContactGroups[0].ResourceName;
                            var grpresponse = groups.Execute();

                            BatchGetContactGroupsResponse resp = new BatchGetContactGroupsResponse();
                            IList<ContactGroupResponse> grpres = resp.Responses;

                            if (contrequest != null)
                            {
                                DataTable Insert_GroupDt = CreateDataTable();
                                // For each group, only the pause wait and the demo limit are
                                // applied here. The demo break ends the group loop once 25
                                // contacts have been written.
                                foreach (ContactGroup group in grpresponses.ContactGroups)
                                {
                                    var mailList1 = new List<string>();
                                    try
                                    {
                                        if (Constants.IsPause)
                                        {
                                            PauseManResetEve.WaitOne();
                                        }
                                        if (Constants.IsDemoVersion)
                                        {
                                            if (ContactCounter < 25)
                                            {
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }

                            #region Fetch data from Contact List

                            // The legacy pass replaces m_TotalContacts with the legacy entry
                            // count. For each entry whose Id is not yet recorded, it applies the
                            // pause wait and the demo limit.
                            if (listContacts != null)
                            {
                                if (listContacts.Entries != null)
                                {
                                    DataTable Insert_Contact_Dt = CreateDataTable();
                                    listContacts.AutoPaging = true;
                                    m_TotalContacts = listContacts.Entries.Count();
                                    foreach (Contact contact in listContacts.Entries)
                                    {
                                        try
                                        {
                                            if (!m_ArrContactEntry.Contains(contact.Id))
                                            {
                                                if (Constants.IsPause)
                                                {
                                                    PauseManResetEve.WaitOne();
                                                }
                                                if (Constants.IsDemoVersion)
                                                {
                                                    if (ContactCounter < 25)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure on a legacy entry is logged, and the entry
                                            // is added to m_ExportFailedContacts, the list that
                                            // the failed-contacts report prints.
                                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName + "foreach :: ", ex);
                                            m_ExportFailedContacts.Add(contact);
                                        }
                                    }
                                }
                            }

                            #endregion Fetch data from Contact List

                            #region Fetch data from Contact Group

                            if (listGroup != null)
                            {
                                if (listGroup.Entries != null)
                                {
                                    foreach (Group group in listGroup.Entries)
                                    {
                                        GroupEntry entry = group.GroupEntry;
                                    }
                                }
                            }

                            #endregion Fetch data from Contact Group
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure not handled inside, such as in authentication, paging or the
                    // group listing, ends the export here with one log entry. The finally block
                    // below still runs.
                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", methodName + "foreach :: ", ex);
                }
                finally
                {
                    // The report runs on every path, including failed authentication and an early
                    // demo stop, so each call appends at least the total line.
                    CreateExportedContactsReports(p_strDestPathWithUser);
                }
            }

        /// <summary>
        /// Appends a run summary to CSV files in the Contacts folder under the destination,
        /// creating the folder if needed. It reads ContactCounter and m_ExportFailedContacts as
        /// they stand after the export. Any directory or file error is logged rather than thrown,
        /// so it cannot escape the finally block that calls it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateExportedContactsReports(string p_DestPathwithUsername)
        {
                string a_strPath = p_DestPathwithUsername + "\\Contacts\\";
                try
                {
                    // The folder is created on demand, so the report can be written even when no
                    // contact was exported into it.
                    if (!Directory.Exists(a_strPath))
                    {
                        Directory.CreateDirectory(a_strPath);
                    }
                    // AppendAllText creates the file when it is absent and otherwise adds a line,
                    // so each call leaves another total row. For example, 42 successful writes add
                    // "Total Contacts,42".
                    File.AppendAllText(a_strPath + "\\ContactExportReport.csv", "Total Contacts," + ContactCounter.ToString() + Environment.NewLine);
                    // The failed report is written only when at least one contact was recorded as
                    // failed. The header is appended on every such call, so repeated calls repeat
                    // it in the same file.
                    if (m_ExportFailedContacts != null && m_ExportFailedContacts.Count > 0)
                    {
                        File.AppendAllText(a_strPath + "\\ContactExportFailedReport.csv", "Name,EmailId" + Environment.NewLine);
                        foreach (Contact failedContact in m_ExportFailedContacts)
                        {
                            try
                            {
                                // Each failed contact adds one line with its full name and primary
                                // email joined by a comma. A contact lacking either throws, and
                                // the empty catch skips it, so the file can list fewer contacts
                                // than were recorded.
                                File.AppendAllText(a_strPath + "\\ContactExportFailedReport.csv", failedContact.Name.FullName + "," + failedContact.PrimaryEmail.Address + Environment.NewLine);
                            }
                            catch (Exception ex)
                            {
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Folder creation or file access errors land here and are logged under this
                    // method's name.
                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", " CreateExportedContactsReports ", ex);
                }
            }

        #endregion Contact
    }
}
