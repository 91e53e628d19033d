/*
 * Downloads a user's contacts from Google's contacts feed one page at a time, turns each contact
 * into a row of a string-column DataTable, and passes the finished table to
 * OnContactEntryFoundForWrite subscribers together with a "Contacts" subfolder of the download
 * folder. A constructor has to run first: it stores the credentials, caches the characters that
 * are invalid in file names and creates that subfolder, and the later methods rely on all three. A
 * running count is reported through OnContactEvent as contacts are read, and again as rows are
 * turned into cards. A failure for a single contact or file is not thrown; it is logged and also
 * appended as a row to ContactsError.csv by writeToFile. The class also builds vCard 2.1 text from
 * such a table and writes it out as .vcf files, one per row or one per user.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Google.Contacts;
using Google.GData.Calendar;
using Google.GData.Client;
using Google.GData.Extensions;
using System.Data;
using log4net;
using System.IO;
using Google.GData.Contacts;
using System.Collections;
using Google.GData.Documents;
using Google.GData.Spreadsheets;
using Google.GData.Extensions.MediaRss;
using DDay.iCal.Serialization;
using GoogleMailDownloaderDataSource.Events;
using DDay.iCal;

namespace GoogleMailDownloaderDataSource.Classes
{
    /// <summary>
    /// This is the class which is used to download Contacts from Google
    /// It Contains overloaded methods for Createvcard method
    /// </summary>
    class Contacts
    {       
        #region Constants

        /// <summary>
        /// Used as the name of the subfolder created under the download folder, so every card file
        /// this class writes lands in "&lt;download folder&gt;\Contacts".
        /// </summary>
        private const string CLASS_NAME = "Contacts";
        
        #endregion Constants

        #region Class Members

        /// <summary>
        /// Account name used in three ways: to authenticate both the contacts request and the photo
        /// service, as the first column of every error CSV row, and as the file name in SaveVCard.
        /// </summary>
        string sUsername;
        /// <summary>
        /// Read only in CreateVCard, where it goes to both RequestSettings and
        /// ContactsService.setUserCredentials.
        /// </summary>
        string sPassword;
        string sDomain;
        /// <summary>
        /// Filled once per instance from Path.GetInvalidFileNameChars. Both save methods replace
        /// each of these characters with '_' before they build a .vcf path, so contact names or
        /// addresses that contain characters such as ':' or '?' still give a usable file name.
        /// </summary>
        char[] f_invalid;        
        /// <summary>
        /// The download folder with CLASS_NAME appended. It is set in the constructor and sent out
        /// with the table in the write event, so subscribers know where the cards belong.
        /// </summary>
        string sDownloadPath;

        #endregion Class Members

        #region Events

        /// <summary>
        /// Used to increment the number of contacts processed.
        /// </summary>
        public event OnContactEventCreated OnContactEvent;

        /// <summary>
        /// In CreateVCard the argument is the number of contacts processed so far, counting the one
        /// being added (1, 2, 3 ...). In ExportDataTableToVCARD it is the 1-based index of the row
        /// just turned into a card. Both use the same event, so a subscriber receives both
        /// sequences.
        /// </summary>
        public delegate void OnContactEventCreated(int iCount);

        /// <summary>
        /// Used to call writecontacts event
        /// </summary>
        public event OnContactEntryFoundEvent OnContactEntryFoundForWrite;

        /// <summary>
        /// Carries the event object that wraps the finished contacts table and sDownloadPath. Only
        /// this event moves the downloaded data out of CreateVCard; nothing in CreateVCard writes
        /// the table to disk itself.
        /// </summary>
        public delegate void OnContactEntryFoundEvent(Events.WriterEvents.OnWriteContactEntry p_objWriteCalenderEntry);

        #endregion Events

        #region Constructor

        /// <summary>
        /// This is the class constructor used to download contacts
        /// The Logged in Username, Password and the download folder are passed in constructor
        /// </summary>
        /// <param name="strUsername">(String) Username of the user whose Contacts are to be downloaded</param>
        /// <param name="strPassword">(String) Password of the user whose Contacts are to be downloaded</param>
        /// <param name="strDomain">(String) Comapny domain if the account is exchange server</param>
        /// <param name="sDownloadFolder">(String) The Folder path to save contacts</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal Contacts(String strUsername, String strPassword, string strDomain, string sDownloadFolder)
        {      
            // Everything runs inside one try block. If, for example, Directory.CreateDirectory
            // throws, the error is logged and the object is still built: the credentials and
            // sDownloadPath already hold their values, but the folder does not exist.
            try
            {
                //Write to application log
                MessageClass.m_objAppLogFile.Error("CalenderLOg:- Contacts --> Contacts() Method Started");

                //Assign local email and password and the username
                sUsername = strUsername;
                sPassword = strPassword;
                sDomain = strDomain;
                // Cached here so the save methods can run their replace loop for every card
                // without asking again.
                f_invalid = Path.GetInvalidFileNameChars();

                // The combined path is stored before the folder is checked, so sDownloadPath is
                // the subfolder even when the folder already exists or fails to be created. For
                // example, a download folder of "D:\Backup" gives "D:\Backup\Contacts".
                sDownloadPath = sDownloadFolder;
                //Create Folder to which contacts are to be exported
                sDownloadPath = Path.Combine(sDownloadPath, CLASS_NAME);
                // Creating the folder here means the per-card saves later can assume it exists and
                // only check for existing files.
                if (!Directory.Exists(sDownloadPath))
                    Directory.CreateDirectory(sDownloadPath);

                //Write to application log
                MessageClass.m_objAppLogFile.Error("CalenderLOg:- Contacts --> Contacts() out from method.");
            }
            catch (Exception ex)
            {
                // Message and stack trace go to the log only; the caller gets a constructed object
                // and no sign that setup failed.
                MessageClass.m_objLogFile.Error("Contacts -->Contaxct() : " + ex.Message);
                MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
            }
        }


        /// <summary>
        /// This is the class constructor used to download contacts
        /// The Logged in Username, Password and the download folder are passed in the credentials object
        /// </summary>
        /// <param name="p_objClassSourceCredentials">(ClsSourceCredentials) Username, password and download folder of the user whose Contacts are to be downloaded</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal Contacts(DataSourceCommon.ClsSourceCredentials p_objClassSourceCredentials)
        {
            // Same steps as the other constructor, except that user name, password and destination
            // come from the credentials object. A failure is logged the same way and does not stop
            // construction.
            try
            {
                //Write to application log
                MessageClass.m_objAppLogFile.Error("CalenderLOg:- Contacts --> Contacts() Method Started");

                //Assign local email and password and the username
                sUsername = p_objClassSourceCredentials.STR_USER_NAME;
                sPassword = p_objClassSourceCredentials.STR_USER_PASSWORD;
                // Here sDomain holds the four-letter text "null", not a null reference.
                sDomain = "null";
                f_invalid = Path.GetInvalidFileNameChars();

                // STR_DESTPATH takes the place of the sDownloadFolder argument, and CLASS_NAME is
                // appended to it in the same way.
                sDownloadPath = p_objClassSourceCredentials.STR_DESTPATH;
                //Create Folder to which contacts are to be exported
                sDownloadPath = Path.Combine(sDownloadPath, CLASS_NAME);
                if (!Directory.Exists(sDownloadPath))
                    Directory.CreateDirectory(sDownloadPath);

                //Write to application log
                MessageClass.m_objAppLogFile.Error("CalenderLOg:- Contacts --> Contacts() out from method.");
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("Contacts -->Contaxct() : " + ex.Message);
                MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
            }
        }

        #endregion Constructor

        /// <summary>
        /// This function retrieves all the contacts of a user and passes them on for writing
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal void CreateVCard()
        {
            try
            {
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  Method Started.");
                // Two clients are built with the same credentials. cReq (through RequestSettings)
                // fetches the contact feed pages, and service is used further down only to
                // download each contact's photo stream with service.Query.
                RequestSettings setting = new RequestSettings("exampleCo-exampleApp-1", sUsername, sPassword);
                MessageClass.m_objLogFile.Error("In Contacts");
                ContactsRequest cReq = new ContactsRequest(setting);
                ContactsService service = new ContactsService("exampleCo-exampleApp-1");

                service.setUserCredentials(sUsername, sPassword);

                if (cReq == null)
                {
                    writeToFile(sUsername, "", "", "ContactsRequest object not retrieved");
                }

                // The first page of the feed. Later pages are fetched at the end of each pass of
                // the while loop and assigned back to f.
                Feed<Google.Contacts.Contact> f = cReq.GetContacts();

                // When no feed comes back, a row goes to the error CSV. The while loop below then
                // never runs, so subscribers still receive a table with all its columns and no
                // rows.
                if (f == null)
                {
                    writeToFile(sUsername, "", "", "Contacts Feed object not retrieved");
                }

                // Columns.Add with only a name makes a string column, so non-string values
                // assigned later, such as the anniversary DateTime, are stored in their string
                // form. ExportDataTableToVCARD reads these same column names, so renaming a column
                // here means renaming it there as well.
                DataTable ContactsTable = new DataTable();
                ContactsTable.Columns.Add("Last Name");
                ContactsTable.Columns.Add("Middle Name");
                ContactsTable.Columns.Add("First Name");
                ContactsTable.Columns.Add("Name");
                ContactsTable.Columns.Add("Gender");
                ContactsTable.Columns.Add("Company");
                ContactsTable.Columns.Add("Department");
                ContactsTable.Columns.Add("Job Title");
                ContactsTable.Columns.Add("Business Phone");
                ContactsTable.Columns.Add("Home Phone");
                ContactsTable.Columns.Add("Home Fax");
                ContactsTable.Columns.Add("Mobile Phone");
                ContactsTable.Columns.Add("Business Fax");
                ContactsTable.Columns.Add("Home POBox");
                ContactsTable.Columns.Add("Business POBox");
                ContactsTable.Columns.Add("Home Street");
                ContactsTable.Columns.Add("Home City");
                ContactsTable.Columns.Add("Home State");
                ContactsTable.Columns.Add("Title");
                ContactsTable.Columns.Add("Home Country/Region");
                ContactsTable.Columns.Add("Home Postal Code");
                ContactsTable.Columns.Add("Business Street");
                ContactsTable.Columns.Add("Business City");
                ContactsTable.Columns.Add("Business State");
                ContactsTable.Columns.Add("Business Postal Code");
                ContactsTable.Columns.Add("Office Location");
                ContactsTable.Columns.Add("Business Country/Region");
                ContactsTable.Columns.Add("Personal Web Page");
                ContactsTable.Columns.Add("Business Web Page");
                ContactsTable.Columns.Add("E-mail Address");
                ContactsTable.Columns.Add("Alternate Emails");
                ContactsTable.Columns.Add("Other POBox");
                ContactsTable.Columns.Add("Other Street");
                ContactsTable.Columns.Add("Other City");
                ContactsTable.Columns.Add("Other State");
                ContactsTable.Columns.Add("Other Country/Region");
                ContactsTable.Columns.Add("Other Postal Code");
                ContactsTable.Columns.Add("Birthday");
                ContactsTable.Columns.Add("Notes");
                ContactsTable.Columns.Add("Nickname");
                ContactsTable.Columns.Add("Pager");
                ContactsTable.Columns.Add("IM Address");
                ContactsTable.Columns.Add("Spouse");
                ContactsTable.Columns.Add("Assistant");
                ContactsTable.Columns.Add("Manager");
                ContactsTable.Columns.Add("Children");
                ContactsTable.Columns.Add("Referred-by");
                ContactsTable.Columns.Add("Other Phone");
                ContactsTable.Columns.Add("Other Fax");
                ContactsTable.Columns.Add("Assistant Phone");
                ContactsTable.Columns.Add("Callback Phone");
                ContactsTable.Columns.Add("Car Phone");
                ContactsTable.Columns.Add("Company Phone");
                ContactsTable.Columns.Add("ISDN Phone");
                ContactsTable.Columns.Add("Primary Phone");
                ContactsTable.Columns.Add("Radio Phone");
                ContactsTable.Columns.Add("TTY_TDD Phone");
                ContactsTable.Columns.Add("Telex Phone");
                ContactsTable.Columns.Add("Anniversary");
                // Holds the contact photo as Base64 text, which ExportDataTableToVCARD copies
                // directly into the PHOTO property.
                ContactsTable.Columns.Add("ImageByteArray");
                
                // icount counts the contacts that reached the table and drives OnContactEvent.
                // AllowedRecords counts the contacts attempted, minus any that failed, and is
                // compared with the 25-contact limit.
                int icount = 0;
                int AllowedRecords = 0;
                // Each pass handles one page of the feed. The loop ends when a page has no
                // NextChunk link, or when the limit below is reached.
                while (f != null)
                {
                    // When the full-version check returns false, at most 25 contacts are taken
                    // across all pages. This check runs at the top of each page, so after the
                    // inner loop stops at 25 the next page may still be fetched, but none of its
                    // entries are read.
                    if (!PrinoVex.Gadgets.Util.IsFullVersion())
                    {
                        if (AllowedRecords >= 25)
                        {
                            break;
                        }
                    }
                    // Each Contact entry on the current page fills exactly one DataRow. The row is
                    // added to the table only if the whole body runs without an exception reaching
                    // the catch at the bottom.
                    foreach (Google.Contacts.Contact e in f.Entries)
                    {
                        // Same limit inside the page. For example, with 40 contacts on one page
                        // and no failures, this break fires when the 26th entry is reached, so 25
                        // rows are kept.
                        if (!PrinoVex.Gadgets.Util.IsFullVersion())
                        {
                            if (AllowedRecords >= 25)
                            {
                                break;
                            }
                        }
                        // Counted before the work is done. The catch below subtracts it again, so
                        // a contact that fails does not use up one of the 25 places.
                        AllowedRecords++;
                        // Columns that are never assigned stay DBNull. Their ToString() is an
                        // empty string, which is what the empty checks in this method and in
                        // ExportDataTableToVCARD rely on.
                        DataRow drContact = ContactsTable.NewRow();
                        try
                        {
                            // Each name part is copied only when it is non-empty, so missing parts
                            // stay DBNull and not an empty string.
                            if (e.Name != null)
                            {
                                Name n = e.Name;
                                if (!String.IsNullOrEmpty(n.FullName))
                                    drContact["Name"] = n.FullName;
                                if (!String.IsNullOrEmpty(n.GivenName))
                                {
                                    drContact["First Name"] = n.GivenName;
                                }
                                if (!String.IsNullOrEmpty(n.AdditionalName))
                                {
                                    drContact["Middle Name"] = n.AdditionalName;
                                }
                                if (!String.IsNullOrEmpty(n.FamilyName))
                                {
                                    drContact["Last Name"] = n.FamilyName;
                                }
                                // Prefix and suffix share the Title column, separated by ';'. For
                                // example, prefix "Dr." and suffix "Jr." give "Dr.;Jr.", and a
                                // suffix on its own gives just "Jr.".
                                if (!String.IsNullOrEmpty(n.NamePrefix))
                                {
                                    drContact["Title"] = n.NamePrefix;
                                }
                                if (!String.IsNullOrEmpty(n.NameSuffix))
                                {
                                    if (String.IsNullOrEmpty(drContact["Title"].ToString()))
                                    {
                                        drContact["Title"] = n.NameSuffix;
                                    }
                                    else
                                    {
                                        drContact["Title"] = drContact["Title"] + ";" + n.NameSuffix;
                                    }
                                }
                            }
                            // Progress markers like this one are written through the Error method
                            // of the log, as are all log lines in this class.
                            MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  Name Retrived.");
                            // Only the first organization is used, for both company name and job
                            // title. Further organizations are dropped.
                            if (e.Organizations.Count > 0)
                            {
                                drContact["Company"] = e.Organizations[0].Name;
                                drContact["Job Title"] = e.Organizations[0].Title;
                            }
                            // Prefers PrimaryEmail and otherwise uses the first entry of Emails.
                            // Any exception, for example from a contact with no email at all, is
                            // swallowed by the empty catch, and the column stays DBNull.
                            try
                            {
                                if (e.PrimaryEmail != null)
                                    drContact["E-mail Address"] = e.PrimaryEmail.Address;
                                else
                                    drContact["E-mail Address"] = e.Emails[0].Address;
                            } 
                            catch 
                            {
                            }
                            // Only the first IM entry is kept, and its Address is read through a
                            // cast to EMail. An exception from this line is not caught locally, so
                            // it sends the whole contact to the per-contact catch.
                            if (e.IMs.Count > 0)
                            {
                                drContact["IM Address"] = ((EMail)e.IMs[0]).Address;
                            }
                            // Builds a ';'-separated list of every address that differs from the
                            // one stored in "E-mail Address". For example, addresses a, b and c
                            // with b as primary give "a;c". With one address or none, the column
                            // gets an empty string. If no primary was stored, the comparison is
                            // against "", so every address is listed.
                            String sEmails = "";
                            if (e.Emails.Count > 1)
                            {
                                for (Int32 iIndex = 0; iIndex < e.Emails.Count; iIndex++)
                                {
                                    if (e.Emails[iIndex].Address != drContact["E-mail Address"].ToString())
                                    {
                                        if (sEmails == "")
                                            sEmails = e.Emails[iIndex].Address;
                                        else
                                            sEmails = sEmails + ";" + e.Emails[iIndex].Address;
                                    }
                                }
                            }
                            drContact["Alternate Emails"] = sEmails;
                            // Each phone number is tested against every type URI, not just the
                            // first match, and a later number of the same type replaces an earlier
                            // one. With two mobile numbers, the second ends up in "Mobile Phone".
                            // A failure on one number is logged, and the loop moves on to the
                            // next.
                            foreach (PhoneNumber phone in e.Phonenumbers)
                            {
                                try
                                {
                                    if (phone.IsType("http://schemas.google.com/g/2005#home"))
                                        drContact["Home Phone"] = phone.Value;
                                    if (phone.IsType("http://schemas.google.com/g/2005#work"))
                                        drContact["Business Phone"] = phone.Value;
                                    if (phone.IsType("http://schemas.google.com/g/2005#mobile"))
                                        drContact["Mobile Phone"] = phone.Value;
                                    if (phone.IsType("http://schemas.google.com/g/2005#home_fax"))
                                    {
                                        drContact["Home Fax"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#work_fax"))
                                    {
                                        drContact["Business Fax"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#pager"))
                                    {
                                        drContact["Pager"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#other"))
                                    {
                                        drContact["Other Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#other_fax"))
                                    {
                                        drContact["Other Fax"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#assistant"))
                                    {
                                        drContact["Assistant Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#callback"))
                                    {
                                        drContact["Callback Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#car"))
                                    {
                                        drContact["Car Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#company_main"))
                                    {
                                        drContact["Company Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#isdn"))
                                    {
                                        drContact["ISDN Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#main"))
                                    {
                                        drContact["Primary Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#radio"))
                                    {
                                        drContact["Radio Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#tty_tdd"))
                                    {
                                        drContact["TTY_TDD Phone"] = phone.Value;
                                    }
                                    if (phone.IsType("http://schemas.google.com/g/2005#telex"))
                                    {
                                        drContact["Telex Phone"] = phone.Value;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageClass.m_objLogFile.Error("Contacts()phone addition : " + ex.Message);
                                    MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
                                }
                            }
                            MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  Phone Done..");
                            // These three are copied without checks, so a missing value stores
                            // null (DBNull in the row). Birthday stays as text here;
                            // ExportDataTableToVCARD converts it with Convert.ToDateTime.
                            drContact["Nickname"] = e.ContactEntry.Nickname;
                            drContact["Notes"] = e.Content;
                            drContact["Birthday"] = e.ContactEntry.Birthday;
                            // Any event whose relation contains "anniversary" sets the column, and
                            // the last such event wins. Its StartTime DateTime is stored as text
                            // in the string column and read back by Convert.ToDateTime during
                            // export. Any failure here only loses the anniversary, not the
                            // contact.
                            try
                            {
                                if (e.ContactEntry.Events.Count > 0)
                                {
                                    foreach (Google.GData.Contacts.Event evtno in e.ContactEntry.Events)
                                    {
                                        if (evtno.Relation.Contains("anniversary"))
                                        {
                                            drContact["Anniversary"] = evtno.When.StartTime;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageClass.m_objLogFile.Error("Contacts()events addition : " + ex.Message);
                                MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
                            }
                            // A website whose Rel contains "home" becomes the personal page, and
                            // one whose Rel contains "work" becomes the business page. The two
                            // tests are independent, and later sites of the same kind replace
                            // earlier ones.
                            foreach (Google.GData.Contacts.Website web in e.ContactEntry.Websites)
                            {
                                try
                                {
                                    if (web.Rel.Contains("home") || web.Rel.Contains("home-page"))
                                        drContact["Personal Web Page"] = web.Href;
                                    if (web.Rel.Contains("work"))
                                        drContact["Business Web Page"] = web.Href;
                                }
                                catch (Exception ex)
                                {
                                    MessageClass.m_objLogFile.Error("Contacts()website addition : " + ex.Message);
                                    MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
                                }
                            }
                            // Each address goes to exactly one group: work if its Rel contains
                            // "work", otherwise home if it contains "home", otherwise the Other
                            // columns. Within a group the last address wins, and all six parts are
                            // overwritten together, so parts from two addresses never mix.
                            foreach (Google.GData.Extensions.StructuredPostalAddress address in e.PostalAddresses)
                            {
                                try
                                {
                                    if (address.Rel.Contains("work"))
                                    {
                                        drContact["Business Street"] = address.Street;
                                        drContact["Business State"] = address.Region;
                                        drContact["Business City"] = address.City;
                                        drContact["Business Country/Region"] = address.Country;
                                        drContact["Business Postal Code"] = address.Postcode;
                                        drContact["Business POBox"] = address.Pobox;
                                    }
                                    else if (address.Rel.Contains("home"))
                                    {
                                        drContact["Home Street"] = address.Street;
                                        drContact["Home State"] = address.Region;
                                        drContact["Home City"] = address.City;
                                        drContact["Home Country/Region"] = address.Country;
                                        drContact["Home Postal Code"] = address.Postcode;
                                        drContact["Home POBox"] = address.Pobox;
                                    }
                                    else
                                    {
                                        drContact["Other Street"] = address.Street;
                                        drContact["Other State"] = address.Region;
                                        drContact["Other City"] = address.City;
                                        drContact["Other Country/Region"] = address.Country;
                                        drContact["Other Postal Code"] = address.Postcode;
                                        drContact["Other POBox"] = address.Pobox;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageClass.m_objLogFile.Error("Contacts()address addition : " + ex.Message);
                                    MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
                                }
                            }
                            MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  Address done.");
                            try
                            {
                                // A photo is fetched only when the entry has a photo ETag. Any
                                // failure while fetching or converting it is logged below, and the
                                // contact is kept without an image.
                                if (e.PhotoEtag != null)
                                {
                                    Stream stream = service.Query(e.PhotoUri);
                                    // The image goes through a temporary file of its own, so
                                    // downloads running at once do not share it.
                                    string strPhotoFile = Path.GetTempFileName();
                                    FileStream dstStream = new FileStream(strPhotoFile, FileMode.Create, FileAccess.Write);
                                    int bufferSize = 8192;
                                    byte[] buffer = new byte[bufferSize];
                                    // Copies the response in 8192-byte chunks until Read returns
                                    // 0, which marks the end of the stream.
                                    int bytesRead = stream.Read(buffer, 0, bufferSize);
                                    while (bytesRead > 0)
                                    {
                                        dstStream.Write(buffer, 0, bytesRead);
                                        bytesRead = stream.Read(buffer, 0, bufferSize);
                                    }
                                    stream.Close();
                                    dstStream.Close();
                                    // The whole file is read back and Base64-encoded into one
                                    // string, and the temporary file is then deleted. The size of
                                    // this string grows with the photo, about four characters for
                                    // every three bytes.
                                    drContact["ImageByteArray"] = (Convert.ToBase64String(System.IO.File.ReadAllBytes(strPhotoFile)));
                                    System.IO.File.Delete(strPhotoFile);
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageClass.m_objLogFile.Error("Contacts : photo addition : " + ex.Message);
                                MessageClass.m_objLogFile.Error("Contacts :  " + ex.StackTrace);
                            }
                            // Spouse, assistant, manager and referred-by take the last matching
                            // relation. Children build up a comma-separated list: "Ann" followed
                            // by "Ben" gives "Ann,Ben". Each relation is matched by substring, and
                            // a failure on one relation is logged and skipped.
                            if (e.ContactEntry.Relations.Count > 0)
                            {
                                foreach (Google.GData.Contacts.Relation relationship in e.ContactEntry.Relations)
                                {
                                    try
                                    {
                                        if (relationship.Rel.Contains("spouse"))
                                        {
                                            drContact["Spouse"] = relationship.Value;
                                        }
                                        if (relationship.Rel.Contains("assistant"))
                                        {
                                            drContact["Assistant"] = relationship.Value;
                                        }
                                        if (relationship.Rel.Contains("manager"))
                                        {
                                            drContact["Manager"] = relationship.Value;
                                        }
                                        if (relationship.Rel.Contains("child"))
                                        {
                                            if (String.IsNullOrEmpty(drContact["Children"].ToString()))
                                            {
                                                drContact["Children"] = relationship.Value;
                                            }
                                            else
                                            {
                                                drContact["Children"] = drContact["Children"] + "," + relationship.Value;
                                            }
                                        }
                                        if (relationship.Rel.Contains("referred-by"))
                                        {
                                            drContact["Referred-by"] = relationship.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageClass.m_objLogFile.Error("Contacts()relations addition : " + ex.Message);
                                        MessageClass.m_objLogFile.Error("Contacts : " + ex.StackTrace);
                                    }
                                }
                            }
                            // The count is raised and reported before Rows.Add, so a subscriber
                            // sees the number that includes the row about to be added.
                            icount++;
                            if (OnContactEvent != null)
                                OnContactEvent(icount);
                            ContactsTable.Rows.Add(drContact);
                            MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  Record added in table..");
                        }
                        catch (Exception e1)
                        {
                            // Gives the place back to the 25-contact limit, since this contact
                            // produced no row.
                            AllowedRecords--;
                            try
                            {
                                // Has its own try because a contact with no email makes
                                // e.Emails[0] throw. In that case no CSV row is written, and only
                                // the log entry below records the failure.
                                writeToFile(sUsername, e.Title, e.Emails[0].Address, e1.Message);
                            }
                            catch (Exception ex)
                            {
                                MessageClass.m_objLogFile.Error("Contacts Class -> CreateVCard for loop1() :: " + ex.Message);
                                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
                            }
                            MessageClass.m_objLogFile.Error("Contacts Class -> CreateVCard for loop() :: " + e1.Message);
                            MessageClass.m_objLogFile.Error("Stack Strace :: " + e1.StackTrace);
                        }
                    }
                    try
                    {
                        // A NextChunk link means there is another page. It is wrapped in a
                        // ContactsQuery and fetched through the same cReq, and the result replaces
                        // f for the next pass of the loop.
                        if (f.AtomFeed.NextChunk != null)
                        {
                            FeedQuery q = new ContactsQuery(f.AtomFeed.NextChunk);
                            f = cReq.Get<Google.Contacts.Contact>(q);
                        }
                        else
                            break;
                    }
                    catch (Exception emex)
                    {
                        MessageClass.m_objLogFile.Error("Contacts Class -> CreateVCard() next feed :: " + emex.Message);
                        MessageClass.m_objLogFile.Error("Stack Strace :: " + emex.StackTrace);
                    }
                }
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  All data retrived successfuly.");

                // The table is handed over together with sDownloadPath, and the first argument is
                // empty. With no subscriber attached the table is simply dropped, because
                // CreateVCard writes no files itself.
                Events.WriterEvents.OnWriteContactEntry objWriteEntry = new Events.WriterEvents.OnWriteContactEntry("", sDownloadPath, ContactsTable);    //in last parameter pass downloadcontacts datatable
                if (OnContactEntryFoundForWrite != null)
                {
                    OnContactEntryFoundForWrite(objWriteEntry);
                }
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->CreateVCard()  Exported to Vcard Successfuly");
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("Contacts Class -> CreateVCard() :: " + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
            }
        }

        /// <summary>
        /// This function exports the data Contact table to Vcard format
        /// </summary>
        /// <param name="p_dataTableObj">(DataTable) The datatable which contains user's data</param>
        /// <param name="p_strDestPath">(String) The folder where the vcards are written</param>
        /// <returns>(bool) true: success , false : fail</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool ExportDataTableToVCARD(DataTable p_dataTableObj , string p_strDestPath)
        {
            // Returns false only for a null table or an empty destination. After that the method
            // returns true even when individual rows or the whole loop threw, since those failures
            // are logged instead.
            if (p_dataTableObj == null || p_strDestPath == string.Empty)
                return false;
            // prog_count is the 1-based number of the row being finished. row_count turns it into
            // a percentage with integer division, for example row 3 of 12 gives 300 / 12 = 25.
            Int32 prog_count = 0;
            int row_count = 0;
            // Collects the text of one card at a time. It is cleared after every save so that
            // cards do not pile up in one file.
            string fullvcard = "";
            string sTempString = "";
            try
            {
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->ExportDataTableToVCARD()  Method Started.");

                foreach (DataRow dtr in p_dataTableObj.Rows)
                {
                    // The file name starts empty, is set from the full name, and is then replaced
                    // by the primary email when there is one. A row with both a name and an email
                    // is saved under the email. Rows that end with the same name write to the same
                    // file, and the later card replaces the earlier one.
                    string sFileName = "";
                    try
                    {
                        // Every card opens with BEGIN:VCARD and VERSION:2.1. Each property after
                        // that is appended behind Environment.NewLine.
                        fullvcard += "BEGIN:VCARD";
                        fullvcard = fullvcard + Environment.NewLine + "VERSION:2.1";
                        // N is written when any of the three name parts is present, in the order
                        // Last;First;Middle, with the Title column appended when it is set. For
                        // example, family "Lee", given "Ann", no middle name and title "Dr." give
                        // "Lee;Ann;;Dr.". TrimEnd('\0') removes trailing NUL characters from each
                        // part.
                        if (dtr["Last Name"].ToString() != "" || dtr["First Name"].ToString() != "" || dtr["Middle Name"].ToString() != "")
                        {
                            sTempString = dtr["Last Name"].ToString().TrimEnd('\0') + ";" + dtr["First Name"].ToString().TrimEnd('\0') + ";" + dtr["Middle Name"].ToString().TrimEnd('\0');
                            if (dtr["Title"].ToString() != "")
                                sTempString = sTempString + ";" + dtr["Title"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "N;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Name"].ToString() != "")
                        {
                            System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding();
                            sTempString = dtr["Name"].ToString().TrimEnd('\0');
                            sFileName = sTempString;
                            fullvcard = fullvcard + Environment.NewLine + "FN;ENCODING=QUOTED-PRINTABLE:" + enc.GetString(enc.GetBytes(sTempString));
                        }
                        if (dtr["Gender"].ToString() != "")
                        {
                            sTempString = dtr["Gender"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-WAB-GENDER:" + sTempString;
                        }
                        // Department is appended to the company after ';' only when a company is
                        // present; a department on its own is not written.
                        if (dtr["Company"].ToString() != "")
                        {
                            sTempString = dtr["Company"].ToString().TrimEnd('\0');
                            if (dtr["Department"].ToString() != "")
                                sTempString = sTempString + ";" + dtr["Department"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "ORG;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Job Title"].ToString() != "")
                        {
                            sTempString = dtr["Job Title"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TITLE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        // Each filled phone column becomes one TEL line whose type parameters
                        // match the column. Assistant, callback, radio and TTY numbers use
                        // X-MS-TEL lines.
                        if (dtr["Business Phone"].ToString() != "")
                        {
                            sTempString = dtr["Business Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;WORK;VOICE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Home Phone"].ToString() != "")
                        {
                            sTempString = dtr["Home Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;HOME;VOICE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Home Fax"].ToString() != "")
                        {
                            sTempString = dtr["Home Fax"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;HOME;FAX;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Mobile Phone"].ToString() != "")
                        {
                            sTempString = dtr["Mobile Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;CELL;VOICE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Business Fax"].ToString() != "")
                        {
                            sTempString = dtr["Business Fax"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;WORK;FAX;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Pager"].ToString() != "")
                        {
                            sTempString = dtr["Pager"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;PAGER;VOICE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Other Phone"].ToString() != "")
                        {
                            sTempString = dtr["Other Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;VOICE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Other Fax"].ToString() != "")
                        {
                            sTempString = dtr["Other Fax"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;FAX;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Assistant Phone"].ToString() != "")
                        {
                            sTempString = dtr["Assistant Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-TEL;VOICE;ASSISTANT;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Callback Phone"].ToString() != "")
                        {
                            sTempString = dtr["Callback Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-TEL;VOICE;CALLBACK;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Car Phone"].ToString() != "")
                        {
                            sTempString = dtr["Car Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;CAR;VOICE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["ISDN Phone"].ToString() != "")
                        {
                            sTempString = dtr["ISDN Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;ISDN;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Primary Phone"].ToString() != "")
                        {
                            sTempString = dtr["Primary Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "TEL;PREF;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Radio Phone"].ToString() != "")
                        {
                            sTempString = dtr["Radio Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-TEL;VOICE;RADIO;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["TTY_TDD Phone"].ToString() != "")
                        {
                            sTempString = dtr["TTY_TDD Phone"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-TEL;TTYTDD;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        // ADR parts are written in the order PO box, an empty extended-address
                        // part (the ";;"), street, city, state, postal code, country. For example,
                        // a home address with only the city "X" gives ";;;X;;;".
                        if (dtr["Home POBox"].ToString() != "" || dtr["Home Street"].ToString() != "" || dtr["Home City"].ToString() != "" || dtr["Home Country/Region"].ToString() != "" || dtr["Home Postal Code"].ToString() != "")
                        {
                            sTempString = dtr["Home POBox"].ToString().TrimEnd('\0') + ";;" + dtr["Home Street"].ToString().TrimEnd('\0') + ";" + dtr["Home City"].ToString().TrimEnd('\0') + ";" + dtr["Home State"].ToString().TrimEnd('\0') + ";" + dtr["Home Postal Code"].ToString().TrimEnd('\0') + ";" + dtr["Home Country/Region"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "ADR;HOME;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Business POBox"].ToString() != "" || dtr["Business Street"].ToString() != "" || dtr["Business City"].ToString() != "" || dtr["Business State"].ToString() != "" || dtr["Business Postal Code"].ToString() != "")
                        {
                            sTempString = dtr["Business POBox"].ToString().TrimEnd('\0') + ";;" + dtr["Business Street"].ToString().TrimEnd('\0') + ";" + dtr["Business City"].ToString().TrimEnd('\0') + ";" + dtr["Business State"].ToString().TrimEnd('\0') + ";" + dtr["Business Postal Code"].ToString().TrimEnd('\0') + ";" + dtr["Business Country/Region"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "ADR;WORK;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Other POBox"].ToString() != "" || dtr["Other Street"].ToString() != "" || dtr["Other City"].ToString() != "" || dtr["Other Country/Region"].ToString() != "" || dtr["Other Postal Code"].ToString() != "")
                        {
                            sTempString = dtr["Other POBox"].ToString().TrimEnd('\0') + ";;" + dtr["Other Street"].ToString().TrimEnd('\0') + ";" + dtr["Other City"].ToString().TrimEnd('\0') + ";" + dtr["Other State"].ToString().TrimEnd('\0') + ";" + dtr["Other Postal Code"].ToString().TrimEnd('\0') + ";" + dtr["Other Country/Region"].ToString().TrimEnd('\0');
                            // Addresses that were neither home nor work are written with the
                            // POSTAL type.
                            fullvcard = fullvcard + Environment.NewLine + "ADR;POSTAL;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Personal Web Page"].ToString() != "")
                        {
                            sTempString = dtr["Personal Web Page"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "URL;HOME;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Business Web Page"].ToString() != "")
                        {
                            sTempString = dtr["Business Web Page"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "URL;WORK;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        // Besides adding the EMAIL;PREF line, this makes the address the file
                        // name, replacing the full name chosen earlier.
                        if (dtr["E-mail Address"].ToString() != "")
                        {
                            sTempString = dtr["E-mail Address"].ToString().TrimEnd('\0');
                            sFileName = dtr["E-mail Address"].ToString();
                            fullvcard = fullvcard + Environment.NewLine + "EMAIL;PREF;INTERNET;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        // The ';'-separated list built in CreateVCard is split again, and each
                        // entry other than the primary address becomes its own EMAIL;INTERNET
                        // line. "a;c" gives two lines.
                        if (dtr["Alternate Emails"].ToString() != "")
                        {
                            sTempString = dtr["Alternate Emails"].ToString().TrimEnd('\0');
                            string[] sTempEmail = sTempString.Split(';');
                            for (int icount = 0; icount < sTempEmail.Length; icount++)
                            {
                                if (sTempEmail[icount] != dtr["E-mail Address"].ToString())
                                {
                                    fullvcard = fullvcard + Environment.NewLine + "EMAIL;INTERNET;ENCODING=QUOTED-PRINTABLE:" + sTempEmail[icount].TrimEnd('\0');
                                }
                            }
                        }
                        if (dtr["IM Address"].ToString() != "")
                        {
                            sTempString = dtr["IM Address"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-IMADDRESS:" + sTempString;
                        }
                        if (dtr["Manager"].ToString() != "")
                        {
                            sTempString = dtr["Manager"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-MANAGER:" + sTempString;
                        }
                        if (dtr["Assistant"].ToString() != "")
                        {
                            sTempString = dtr["Assistant"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-ASSISTANT:" + sTempString;
                        }
                        if (dtr["Spouse"].ToString() != "")
                        {
                            sTempString = dtr["Spouse"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "X-MS-SPOUSE:" + sTempString;
                        }
                        // Written as year, month padded to two digits, and day without padding.
                        // For example, 5 March 1980 gives "1980-03-5". If the stored text can't be
                        // converted, the BDAY line is left out, the error is logged, and the rest
                        // of the card is still built.
                        if (dtr["Birthday"].ToString() != "")
                        {
                            try
                            {
                                DateTime atempDate = System.Convert.ToDateTime(dtr["Birthday"]);
                                fullvcard = fullvcard + Environment.NewLine + "BDAY:" + atempDate.Year + "-" + (atempDate.Month.ToString().Length == 2 ? atempDate.Month.ToString() : "0" + atempDate.Month) + "-" + atempDate.Day;
                            }
                            catch (Exception ex)
                            {
                                MessageClass.m_objLogFile.Error("Contacts Class -> ExportDataTabletoVCard() :: " + ex.Message);
                                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
                            }
                        }
                        // Built the same way as BDAY, but written under X-MS-ANNIVERSARY.
                        if (dtr["Anniversary"].ToString() != "")
                        {
                            try
                            {
                                DateTime atempDate = System.Convert.ToDateTime(dtr["Anniversary"]);
                                fullvcard = fullvcard + Environment.NewLine + "X-MS-ANNIVERSARY:" + atempDate.Year + "-" + (atempDate.Month.ToString().Length == 2 ? atempDate.Month.ToString() : "0" + atempDate.Month) + "-" + atempDate.Day;
                            }
                            catch (Exception ex)
                            {
                                MessageClass.m_objLogFile.Error("Contacts Class -> ExportDataTabletoVCard() :: " + ex.Message);
                                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
                            }
                        }
                        if (dtr["Notes"].ToString() != "")
                        {
                            sTempString = dtr["Notes"].ToString().TrimEnd('\0');
                            // Environment.NewLine sequences inside the note are turned into
                            // spaces, so the note stays on the single NOTE line and can't end the
                            // property early.
                            sTempString = sTempString.Replace(Environment.NewLine, " ");
                            fullvcard = fullvcard + Environment.NewLine + "NOTE;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        if (dtr["Nickname"].ToString() != "")
                        {
                            sTempString = dtr["Nickname"].ToString().TrimEnd('\0');
                            fullvcard = fullvcard + Environment.NewLine + "NICKNAME;ENCODING=QUOTED-PRINTABLE:" + sTempString;
                        }
                        prog_count++;
                        row_count = (prog_count * 100) / p_dataTableObj.Rows.Count;
                        if (dtr["ImageByteArray"].ToString() != "")
                        {
                            sTempString = dtr["ImageByteArray"].ToString().TrimEnd('\0');
                            // The Base64 photo starts on the line after the PHOTO property and is
                            // followed by an empty line before END:VCARD.
                            fullvcard = fullvcard + Environment.NewLine + "PHOTO;ENCODING=BASE64;TYPE=JPEG:" + Environment.NewLine + sTempString + Environment.NewLine;
                        }
                        fullvcard = fullvcard + Environment.NewLine + "END:VCARD";
                        fullvcard = fullvcard + Environment.NewLine;
                        // Reports the row index on the same event CreateVCard uses for its
                        // download count.
                        if( OnContactEvent != null)
                            OnContactEvent(prog_count);
                        MessageClass.m_objLogFile.Error("Contact log:- Contacts-->ExportDataTableToVCARD()  Sucessfully out.");
                    }
                    catch (Exception exc)
                    {
                        MessageClass.m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + prog_count + "; Exception 1: " + exc.Message);
                        try
                        {
                            string uname = "";
                            string uemail = "";
                            // A DBNull value is not null, so it passes this test, and its
                            // ToString() gives an empty string for the CSV row.
                            if (dtr["Name"] != null)
                                uname = dtr["Name"].ToString();
                            if (dtr["E-mail Address"] != null)
                                uemail = dtr["E-mail Address"].ToString();
                            writeToFile(sUsername, uname, uemail, exc.Message);
                        }
                        catch (Exception ex)
                        {
                            MessageClass.m_objLogFile.Error("exportDataTableToVCARD:error writing file:" + prog_count + "; Exception 1: " + ex.Message);
                        }
                    }
                    // Sits outside the per-row try, so it runs for every row, including one whose
                    // card building threw. The text built up to that point is saved under whatever
                    // file name had been chosen.
                    SaveSingleVCard(p_strDestPath, fullvcard, sFileName);
                    fullvcard = "";
                }
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->ExportDataTableToVCARD()  Out Sucessfully.");
            }
            catch (Exception exc1)
            {
                MessageClass.m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + exc1.Message);
            }
            row_count = 100;
            return true;
        }

        /// <summary>
        /// This function saves the contacts as a vcard
        /// </summary>
        /// <param name="strDestination">(String) The destination folder to store the vcard</param>
        /// <param name="data">(String) Contact in string format</param>
        /// <returns>(bool) true : sucess , false : fail</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool SaveVCard(string strDestination, string data)
        {
            // Writes one string to a file named after the account (sUsername), not after a
            // contact. An existing file with that name is deleted first. Returns false after
            // logging any failure.
            try
            {
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->SaveVCard(string strDestination, string data)  Method Started.");
                String StrFilename = sUsername;
                // For example, an account name "a:b" becomes "a_b", giving "a_b.vcf" inside
                // strDestination.
                foreach (char c in f_invalid)
                {
                    StrFilename = StrFilename.Replace(c, '_');
                }
                strDestination = strDestination + "\\" + StrFilename + ".vcf";
                if (File.Exists(strDestination))
                {
                    File.Delete(strDestination);
                }
                FileStream fs = File.Create(strDestination);
                BinaryWriter bwriter = new BinaryWriter(fs, Encoding.ASCII);
                // The text is encoded with Encoding.Default, the system's ANSI code page.
                // Write(byte[]) sends those bytes out unchanged, so the ASCII encoding given to
                // the BinaryWriter has no effect on the file.
                bwriter.Write(System.Text.Encoding.Default.GetBytes(data));
                bwriter.Close();
                fs.Close();
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->SaveVCard(string strDestination, string data)  Out Sucessfully.");
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Fatal("Couldn't create file " + strDestination + " Exception : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save contact in a single VCF file
        /// </summary>
        /// <param name="strDestination">(String) path where the vcf file is to be written</param>
        /// <param name="data">(String) The vcf string to be written</param>
        /// <param name="sEmail">(String) The email of the contact which is the name of the vcf file</param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool SaveSingleVCard(string strDestination, string data, string sEmail)
        {
            // Same write steps as SaveVCard, but the file is named from the contact-specific name
            // passed in, after invalid characters are replaced with '_'. On failure it also
            // records a CSV row, using that name as both contact name and email, and returns
            // false.
            try
            {
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->SaveSingleVCard()  Method Started.");
                foreach (char c in f_invalid)
                {
                    sEmail = sEmail.Replace(c, '_');
                }
                // The folder and name are joined with a backslash. An empty name therefore
                // produces a file called just ".vcf".
                strDestination = strDestination + "\\" + sEmail + ".vcf";
                // Deleting the old file first means a second card with the same name replaces the
                // earlier one instead of being added to it.
                if (File.Exists(strDestination))
                {
                    File.Delete(strDestination);
                }
                FileStream fs = File.Create(strDestination);
                BinaryWriter bwriter = new BinaryWriter(fs, Encoding.ASCII);
                bwriter.Write(System.Text.Encoding.Default.GetBytes(data));
                bwriter.Close();
                fs.Close();
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->SaveSingleVCard()  Sucessfully out.");
            }
            catch (Exception ex)
            {
                try
                {
                    // Has its own try so that a failure to write the CSV row can't stop the Fatal
                    // log line and the false return below.
                    writeToFile(sUsername, sEmail, sEmail, ex.Message);
                }
                catch (Exception exc)
                {
                    MessageClass.m_objLogFile.Error("SaveSingleVCard WritetoFile: " + exc.Message);
                    MessageClass.m_objLogFile.Error("StackTrace : " + exc.StackTrace);
                }
                MessageClass.m_objLogFile.Fatal("Couldn't create file " + strDestination + " Exception : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function is used to log the errors
        /// </summary>
        /// <param name="UserName">(String) Email Id of user under use</param>
        /// <param name="ContactName">(String) Name of the contact for which error occured</param>
        /// <param name="ContactEmail">(String) Email Id of the contact for which error occured</param>
        /// <param name="reason">(String) Reason for the error</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal void writeToFile(String UserName, String ContactName, String ContactEmail, String reason)
        {
            // Appends one line per failure to ContactsError.csv in MessageClass.sDestination. Any
            // exception, for instance from a missing folder, is logged and swallowed, so callers
            // never see a failure from this method.
            try
            {
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->WriteToFile()  Method Started.");
                TextWriter tw = null;
                String strFilepath = null;

                // This folder comes from MessageClass, not from this instance's download path, so
                // every Contacts instance writes its errors to the same file.
                strFilepath = MessageClass.sDestination;

                strFilepath += "\\ContactsError.csv";

                // The header row is written only when the file is first created; later calls open
                // it in append mode.
                if (!File.Exists(strFilepath))
                {
                    tw = new StreamWriter(strFilepath);
                    tw.WriteLine("UserName,Contact Name,Contact Email,Reason");
                }
                else
                    tw = new StreamWriter(strFilepath, true);
                // The four values are joined with commas and written as they are, so a comma
                // inside a name or error message becomes an extra column in the CSV.
                tw.WriteLine(UserName + "," + ContactName + "," + ContactEmail + "," + reason);
                tw.Flush();
                tw.Close();
                MessageClass.m_objLogFile.Error("Contact log:- Contacts-->WriteToFile()  Successfully out.");
            }
            catch (Exception e)
            {
                MessageClass.m_objLogFile.Error("Function:Contacts class -> writeToFile");
                MessageClass.m_objLogFile.Error("Message : " + e.Message);
                MessageClass.m_objLogFile.Error("StackTrace : " + e.StackTrace);
            }
        }
    }
}
