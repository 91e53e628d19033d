/*
 * Turns each row of a contact DataTable into vCard 2.1 text and saves it as a .vcf file. Each file
 * is named after the contact's e-mail address or display name, with a numeric suffix when that
 * name is already taken. For PST or PDF output, the saved card is read back with Aspose's
 * MapiContact, a single shared Contacts folder is created and announced through
 * OnUpdatePstFolders, and the card is passed to OnUpdatePstItems; the temporary .vcf is then
 * deleted. The file also authorizes a Google account, picking scopes by folder kind and keeping
 * tokens in a per-user file store, and stores the credentials in m_UserCredentials.
 * createCalendarService reads those credentials, so authenticateUser has to run first. Small
 * helpers report a contact count to a subscriber and format a date as day-month-year.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;

using DDay.iCal;
using TORTEZA.Writer;
using Aspose.Email;
using Aspose.Email.Mapi;
using Google;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Drive.v2;
using Google.Contacts;
using Google.GData.Contacts;
using Google.GData.Client;
using Google.Apis.Services;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using TORTEZA.SysMessagingItems;
using System.Text;
using MailBackup.Common;
using DataSourceCommon;
using System.Windows.Forms;
using static MailBackup.Common.MessageConst;
using System.Runtime.InteropServices;
using System.Threading;
#endregion Using Directives

namespace MailBackup.Model
{
    /// <summary>
    /// Class is responsible for reading data from various type.
    /// </summary>
    internal partial class ReadingManager
    {
        #region Public Functions

        /// <summary>
        /// Function which will write Contact in file.
        /// </summary>
        /// <param name="p_objOnWriteContactEntry">p_objOnWriteContactEntry is object of WriteContactEntry.</param>
        /// <returns>True on Success.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WriteContactEntry(WriteContactEntry p_objOnWriteContactEntry)
        {
            string p_strDatablock = "";
            string strValue = "";
            // scan is the integer percentage of rows processed so far; scanCount counts the rows
            // that reached that step.
            int scan = 0;
            int scanCount = 0;
            // Each save overwrites this flag, so the method returns only the result of the most
            // recent SaveSingleVCard call, not a combined result for all rows.
            bool status = false;
            DataTable p_objDTContact = p_objOnWriteContactEntry.m_ObjDTContact;
            string p_strDestination = p_objOnWriteContactEntry.m_strDestPath;
            // Plain vCard output goes into a Contacts subfolder, which is created when it is
            // missing. PST and PDF runs write their temporary .vcf files straight into the
            // destination path.
            if (!p_objOnWriteContactEntry.m_bIsPST && !p_objOnWriteContactEntry.m_bIsPDF)
            {
                p_strDestination += @"\Contacts";

                if (!Directory.Exists(p_strDestination))
                    Directory.CreateDirectory(p_strDestination);
            }
            // A null table or an empty destination skips all writing and falls through to the log
            // call and false return at the end.
            if (p_objDTContact != null && p_strDestination != string.Empty)
            {
                try
                {
                    // Every column name read below must exist in the table. A missing column makes
                    // the indexer throw, which the per-row catch handles, and the partly built
                    // card is still saved.
                    foreach (DataRow row in p_objDTContact.Rows)
                    {
                        // The pause flag is checked before each row. Once it is set, the loop
                        // stops and the remaining rows are not written.
                        if (!Constants.IsPause)
                        {
                            // Base for the output file name. It starts as the display name, is
                            // replaced by the e-mail address when one exists, and becomes
                            // "UnknownName" when both are empty.
                            string strEmail = "";

                            try
                            {
                                // Start
                                p_strDatablock += "BEGIN:VCARD";

                                ////Version
                                p_strDatablock = p_strDatablock + "" + Environment.NewLine + "VERSION:2.1";

                                ////Name
                                if (row["Last Name"].ToString() != "" || (row["First Name"].ToString() != "") ||
                                    row["Middle Name"].ToString() != "")
                                {
                                    // N is built as Last;First;Middle, with trailing '\0'
                                    // characters removed from each part. For example, Last "A",
                                    // First "B" and an empty Middle give "A;B;".
                                    strValue = row["Last Name"].ToString().TrimEnd('\0') + ";" + row["First Name"].ToString().TrimEnd('\0') + ";"
                                        + row["Middle Name"].ToString().TrimEnd('\0');

                                    // Title is added as a fourth N part only when present. With
                                    // Title "T" the example above becomes "A;B;;T".
                                    if (row["Title"].ToString() != "")
                                        strValue = strValue + ";" + row["Title"].ToString().TrimEnd('\0');

                                    // The value is appended as it is; the ENCODING parameter is
                                    // written into the line, but no quoted-printable encoding is
                                    // applied to the text.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "N;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Name"].ToString() != "")
                                {
                                    // Encoding to UTF-16 bytes and decoding back returns the same
                                    // text, except that unpaired surrogates are replaced with
                                    // U+FFFD by the default UnicodeEncoding.
                                    System.Text.UnicodeEncoding uEncoding = new System.Text.UnicodeEncoding();

                                    strValue = row["Name"].ToString().TrimEnd('\0');
                                    // The display name becomes the file name base unless an e-mail
                                    // address later replaces it.
                                    strEmail = strValue;
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "FN;ENCODING=QUOTED-PRINTABLE:" + uEncoding.GetString(uEncoding.GetBytes(strValue));
                                }

                                ////Gender
                                if (row["Gender"].ToString() != "")
                                {
                                    strValue = row["Gender"].ToString().TrimEnd('\0');
                                    // The raw Gender column value is written under the
                                    // X-WAB-GENDER extension property.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-WAB-GENDER:" + strValue;
                                }

                                ////Organisation
                                if (row["Company"].ToString() != "")
                                {
                                    // ORG is Company, optionally followed by ";Department". A
                                    // department with no company produces no ORG line at all.
                                    strValue = row["Company"].ToString().TrimEnd('\0');
                                    if (row["Department"].ToString() != "")
                                        strValue = strValue + ";" + row["Department"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "ORG;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                ////Title
                                if (row["Job Title"].ToString() != "")
                                {
                                    // Job Title goes to TITLE. The Title column was already used
                                    // as the fourth N part.
                                    strValue = row["Job Title"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TITLE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                ////Phone
                                if (row["Business Phone"].ToString() != "")
                                {
                                    strValue = row["Business Phone"].ToString().TrimEnd('\0');
                                    // Each non-empty phone column becomes its own TEL line. The
                                    // type parameters (WORK, HOME, CELL, FAX, PAGER and so on)
                                    // tell the lines apart, and the output order follows the order
                                    // of these checks.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;WORK;VOICE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Home Phone"].ToString() != "")
                                {
                                    strValue = row["Home Phone"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;HOME;VOICE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Home Fax"].ToString() != "")
                                {
                                    strValue = row["Home Fax"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;HOME;FAX;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Mobile Phone"].ToString() != "")
                                {
                                    strValue = row["Mobile Phone"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;CELL;VOICE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Business Fax"].ToString() != "")
                                {
                                    strValue = row["Business Fax"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;WORK;FAX;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Pager"].ToString() != "")
                                {
                                    strValue = row["Pager"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;PAGER;VOICE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                if (row["Other Phone"].ToString() != "")
                                {
                                    strValue = row["Other Phone"].ToString().TrimEnd('\0');
                                    // Other Phone and Other Fax carry no HOME or WORK parameter,
                                    // which separates them from the typed numbers above.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;VOICE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Other Fax"].ToString() != "")
                                {
                                    strValue = row["Other Fax"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;FAX;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                if (row["Assistant Phone"].ToString() != "")
                                {
                                    strValue = row["Assistant Phone"].ToString().TrimEnd('\0');
                                    // Assistant, Callback and Radio numbers are written as
                                    // X-MS-TEL extension lines instead of standard TEL types.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-TEL;VOICE;ASSISTANT;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Callback Phone"].ToString() != "")
                                {
                                    strValue = row["Callback Phone"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-TEL;VOICE;CALLBACK;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Car Phone"].ToString() != "")
                                {
                                    strValue = row["Car Phone"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;CAR;VOICE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["ISDN Phone"].ToString() != "")
                                {
                                    strValue = row["ISDN Phone"].ToString().TrimEnd('\0');
                                    // ISDN carries no VOICE parameter, unlike most of the phone
                                    // lines.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;ISDN;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                if (row["Primary Phone"].ToString() != "")
                                {
                                    strValue = row["Primary Phone"].ToString().TrimEnd('\0');
                                    // The primary number is marked PREF, which is separate from
                                    // the work, home and mobile lines.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "TEL;PREF;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Radio Phone"].ToString() != "")
                                {
                                    strValue = row["Radio Phone"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-TEL;VOICE;RADIO;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["TTY_TDD Phone"].ToString() != "")
                                {
                                    strValue = row["TTY_TDD Phone"].ToString().TrimEnd('\0');
                                    // The TTY/TDD number is written under the TTYTDD type of the
                                    // X-MS-TEL extension.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-TEL;TTYTDD;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                //// Address

                                if (row["Home POBox"].ToString() != "" || row["Home Street"].ToString() != "" || row["Home City"].ToString() != "" || row["Home Country/Region"].ToString() != "" || row["Home Postal Code"].ToString() != "")
                                {
                                    // ADR has seven parts:
                                    // POBox;extended;Street;City;State;PostalCode;Country, and the
                                    // doubled ";" leaves the extended part empty. For example,
                                    // Street "S" and City "C" alone give ";;S;C;;;". The check
                                    // above does not look at Home State, so a home address that
                                    // has only a state is skipped.
                                    strValue = row["Home POBox"].ToString().TrimEnd('\0') + ";" + ";" + row["Home Street"].ToString().TrimEnd('\0') + ";" + row["Home City"].ToString().TrimEnd('\0') + ";" + row["Home State"].ToString().TrimEnd('\0')
                                               + ";" + row["Home Postal Code"].ToString().TrimEnd('\0') + ";" + row["Home Country/Region"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "ADR;HOME;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                // The business check does look at State but not at Country, so a
                                // business address that has only a country is skipped.
                                if (row["Business POBox"].ToString() != "" || row["Business Street"].ToString() != "" || row["Business City"].ToString() != "" || row["Business State"].ToString() != "" || row["Business Postal Code"].ToString() != "")
                                {
                                    // A failure here is swallowed without logging, so the business
                                    // address is dropped while the rest of the card continues.
                                    try
                                    {
                                        strValue = row["Business POBox"].ToString().TrimEnd('\0') + ";" + ";" + row["Business Street"].ToString().TrimEnd('\0') + ";" + row["Business City"].ToString().TrimEnd('\0') +
                                                   ";" + row["Business State"].ToString().TrimEnd('\0') + ";"
                                            + row["Business Postal Code"].ToString().TrimEnd('\0') + ";" + row["Business Country/Region"].ToString().TrimEnd('\0');
                                        // The business address is the one marked PREF. The Other
                                        // address below is written with the POSTAL type.
                                        p_strDatablock = p_strDatablock + "" + Environment.NewLine + "ADR;WORK;PREF;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                    }
                                    catch (Exception)
                                    { }
                                }

                                if (row["Other POBox"].ToString() != "" || row["Other Street"].ToString() != "" || row["Other City"].ToString() != "" || row["Other Country/Region"].ToString() != "" || row["Other Postal Code"].ToString() != "")
                                {
                                    strValue = row["Other POBox"].ToString().TrimEnd('\0') + ";" + ";" + row["Other Street"].ToString().TrimEnd('\0') + ";" + row["Other City"].ToString().TrimEnd('\0') + ";" + row["Other State"].ToString().TrimEnd('\0') + ";"
                                        + row["Other Postal Code"].ToString().TrimEnd('\0') + ";" + row["Other Country/Region"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "ADR;POSTAL;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                ////Web
                                if (row["Personal Web Page"].ToString() != "")
                                {
                                    strValue = row["Personal Web Page"].ToString().TrimEnd('\0');
                                    // The personal and business web pages become URL lines typed
                                    // HOME and WORK.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "URL;HOME;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                if (row["Business Web Page"].ToString() != "")
                                {
                                    strValue = row["Business Web Page"].ToString().TrimEnd('\0');
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "URL;WORK;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                if (row["E-mail Address"].ToString() != "")
                                {
                                    strValue = row["E-mail Address"].ToString().TrimEnd('\0');
                                    // The untrimmed address replaces the display name as the file
                                    // name base. Any '\0' left in it becomes '_' in
                                    // SaveSingleVCard, because '\0' is an invalid file name
                                    // character.
                                    strEmail = row["E-mail Address"].ToString();
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "EMAIL;PREF;INTERNET;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                if (row["Alternate Emails"].ToString() != "")
                                {
                                    strValue = row["Alternate Emails"].ToString().TrimEnd('\0');
                                    // The list is split on ';', and each part that differs from
                                    // the untrimmed primary address gets its own EMAIL line. For
                                    // example, "a;b;" with primary "a" writes "b" and then an
                                    // empty address for the trailing empty part.
                                    string[] strArray = strValue.Split(';');
                                    for (int i = 0; i < strArray.Length; i++)
                                    {
                                        if (strArray[i] != row["E-mail Address"].ToString())
                                            p_strDatablock = p_strDatablock + Environment.NewLine + "EMAIL;INTERNET;ENCODING=QUOTED-PRINTABLE:" + strArray[i].TrimEnd('\0');
                                    }
                                }

                                if (row["IM Address"].ToString() != "")
                                {
                                    strValue = row["IM Address"].ToString().TrimEnd('\0');
                                    // The IM address is written under the X-MS-IMADDRESS extension
                                    // property.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-IMADDRESS:" + strValue;
                                }

                                if (row["RelationType"].ToString() != "")
                                {
                                    strValue = row["RelationType"].ToString().TrimEnd('\0');
                                    string _strRelation = row["RelationWith"].ToString().TrimEnd('\0');

                                    // The property name comes from the RelationType value itself.
                                    // RelationType "T" with RelationWith "W" gives "X-MS-T:W", and
                                    // an empty RelationWith still writes the line.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-" + strValue + ":" + _strRelation;
                                }

                                if (row["Birthday"].ToString() != "")
                                {
                                    try
                                    {
                                        // The date is written as year-month-day. The month is
                                        // padded to two digits but the day is not, so month 3 and
                                        // day 5 give "yyyy-03-5".
                                        DateTime _DateTime = Convert.ToDateTime(row["Birthday"]);
                                        p_strDatablock = p_strDatablock + "" + Environment.NewLine + "BDAY:" + _DateTime.Year.ToString() + "-"
                                        + (_DateTime.Month.ToString().Length != 2 ? "0" + _DateTime.Month.ToString() : _DateTime.Month.ToString()) + "-" + _DateTime.Day.ToString();
                                    }
                                    catch (Exception)
                                    {
                                        // When the value does not convert to a date, the error is
                                        // logged and BDAY is left out; the rest of the card is
                                        // still built.
                                        m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", "--->Unable To Load The DLL\n");
                                    }
                                }

                                if (row["Anniversary"].ToString() != "")
                                {
                                    try
                                    {
                                        // Same format and failure handling as the birthday,
                                        // written under X-MS-ANNIVERSARY.
                                        DateTime _DateTime = Convert.ToDateTime(row["Anniversary"]);
                                        p_strDatablock = p_strDatablock + "" + Environment.NewLine + "X-MS-ANNIVERSARY:" + _DateTime.Year.ToString() + "-"
                                        + (_DateTime.Month.ToString().Length != 2 ? "0" + _DateTime.Month.ToString() : _DateTime.Month.ToString()) + "-" + _DateTime.Day.ToString();
                                    }
                                    catch (Exception)
                                    {
                                        m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", "--->Unable To Load The DLL\n");
                                    }
                                }

                                ////Notes
                                if (row["Notes"].ToString() != "")
                                {
                                    strValue = row["Notes"].ToString().TrimEnd('\0');
                                    // Line breaks are turned into spaces so the note stays on a
                                    // single vCard line. CRLF is replaced first, then lone LF; a
                                    // lone CR is kept.
                                    strValue = strValue.Replace(Environment.NewLine, " ");
                                    strValue = strValue.Replace("\n", " ");
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "NOTE;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }
                                //NickName
                                if (row["Nickname"].ToString() != "")
                                {
                                    strValue = row["Nickname"].ToString().TrimEnd('\0');
                                    // The nickname is written under NICKNAME.
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "NICKNAME;ENCODING=QUOTED-PRINTABLE:" + strValue;
                                }

                                scanCount = scanCount + 1;
                                // Integer division rounds down. For example, the 3rd of 8 rows
                                // gives 300/8 = 37.
                                scan = (scanCount * 100) / p_objDTContact.Rows.Count;
                                ////Photo
                                if (row["ImageByteArray"].ToString() != "")
                                {
                                    // The column's string form goes after the BASE64 JPEG header
                                    // unchanged, so the column has to hold base64 text already.
                                    strValue = row["ImageByteArray"].ToString();
                                    p_strDatablock = p_strDatablock + "" + Environment.NewLine + "PHOTO;ENCODING=BASE64;TYPE=JPEG:" + strValue;
                                }

                                ////Completed
                                p_strDatablock = p_strDatablock + "" + Environment.NewLine + "END:VCARD";
                                // The card ends with a newline after END:VCARD.
                                p_strDatablock = p_strDatablock + "" + Environment.NewLine;
                            }
                            catch (Exception)
                            {
                                // Reached when building the card throws. This block only reads the
                                // name and address columns and logs if that read fails. The partly
                                // built card is still saved below.
                                try
                                {
                                    string DisplayName = "";
                                    string strEmailAdd = "";

                                    if (row["Name"] != null)
                                        DisplayName = row["Name"].ToString();
                                    if (row["E-mail Address"] != null)
                                        strEmailAdd = row["E-mail Address"].ToString();
                                }
                                catch (Exception e)
                                {
                                    m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", e);
                                }
                            }
                            // With no name and no address, every such contact is saved under
                            // "UnknownName", and the numeric suffixes from
                            // CreateNewPathForFileAlreadyExistFile keep the file names apart.
                            if (string.IsNullOrEmpty(strEmail))
                            {
                                strEmail = "UnknownName";
                            }
                            // The save runs for every row that reaches this point, including rows
                            // whose card building failed part way.
                            status = SaveSingleVCard(p_strDestination, p_strDatablock, strEmail, p_objOnWriteContactEntry.m_bIsPST, p_objOnWriteContactEntry.m_bIsPDF);

                            if (p_objOnWriteContactEntry.m_bIsPST)
                            {
                                try
                                {
                                    // File.Exists is false for a directory, so this deletes only
                                    // when the destination path names a file.
                                    if (File.Exists(p_strDestination))
                                    {
                                        File.Delete(p_strDestination);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", ex);
                                }
                            }

                            if (p_objOnWriteContactEntry.m_bIsPDF)
                            {
                                try
                                {
                                    // Removes the PDF output folders for this user. The inner
                                    // Contacts folder goes first, then its parent.
                                    // Directory.Delete without recursion throws when a folder is
                                    // not empty, and that error is logged.
                                    string _strTempFilePath = (p_strDestination + @"\" + Constants.UserName + ".pdf\\" + "Contacts");
                                    string _strTempFilePath1 = (p_strDestination + @"\" + Constants.UserName + ".pdf");
                                    if (Directory.Exists(_strTempFilePath))
                                    {

                                        Directory.Delete(_strTempFilePath);
                                        Directory.Delete(_strTempFilePath1);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", ex);
                                }
                            }
                            // Clears the card text so the next row starts with "BEGIN:VCARD".
                            p_strDatablock = "";
                        }
                        else
                            break;
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", ex);
                }
                // Progress is set to complete once the loop ends, whether it ran through all rows
                // or stopped for a pause.
                scan = 100;
                // With an empty table the loop never runs, and the result is false.
                return status;
            }
            // Reached only when the table is null or the destination is empty.
            m_ExceptionLogger.LogError("ReadingManager", "WriteContactEntry()", "The Destination Path Is Empty");
            return false;
        }

        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Finds a free file path. A free path is returned unchanged with true. Otherwise
        /// CurrentUserID is appended to the file name stem and then incremented, and the method
        /// recurses on the new name, so suffixes pile up: with the counter at 4, "a.vcf" becomes
        /// "a4.vcf", and if that is taken, "a45.vcf". The result is false only when an exception
        /// occurs, and the ref path may already have been changed by then.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CreateNewPathForFileAlreadyExistFile(ref string p_strOldFilePath)
        {
            string strFolderPath = Path.GetDirectoryName(p_strOldFilePath);
            string strFileName = Path.GetFileName(p_strOldFilePath);
            try
            {
                if (!File.Exists(p_strOldFilePath))
                {
                    return true;
                }

                string strNewFileNameWithoutExtension = Path.GetFileNameWithoutExtension(strFileName);
                string strExtension = Path.GetExtension(strFileName);
                // CurrentUserID is a shared field, so each suffix it supplies is used once and the
                // count carries on into later calls.
                strNewFileNameWithoutExtension = strNewFileNameWithoutExtension + CurrentUserID++.ToString() + strExtension;

                // The directory and the new name are joined with "\\", which relies on
                // Windows-style paths.
                strFolderPath = strFolderPath + "\\" + strNewFileNameWithoutExtension;
                p_strOldFilePath = strFolderPath;

                if (!File.Exists(p_strOldFilePath))
                {
                    return true;
                }
                else
                {
                    return CreateNewPathForFileAlreadyExistFile(ref p_strOldFilePath);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Function which will save single vCard.
        /// </summary>
        /// <param name="p_strDestination">p_strDestination is string type variable.</param>
        /// <param name="p_data">p_data is string type variable.</param>
        /// <param name="p_Email">p_Email is string type variable.</param>
        /// <returns>True on Success, False on Failure.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveSingleVCard(string p_strDestination, string p_data, string p_Email, bool p_bIsPST, bool p_bIsPDF)
        {
            // The local objContact is used only for PST output; the PDF branch uses
            // objContactItem.
            var objContact = new ContactItem();
            MapiContact msg = new Aspose.Email.Mapi.MapiContact();
            try
            {
                try
                {
                    // Every invalid file name character in the name base becomes '_', so an
                    // address or name can be used as a file name.
                    foreach (char invalidChar in Path.GetInvalidFileNameChars())
                    {
                        p_Email = p_Email.Replace(invalidChar, '_');
                    }
                    // Names longer than 240 characters are cut to their first 10 characters
                    // followed by "Trimmed_File", so two long names with the same start share a
                    // base and rely on the numeric suffix.
                    if (p_Email.Length > 240)
                    {
                        p_Email = p_Email.Substring(0, 10) + "Trimmed_File";
                    }
                    p_strDestination = p_strDestination + @"\" + p_Email + ".vcf";
                    // When no free path is found, an existing file at the current path is deleted
                    // and overwritten.
                    if (!CreateNewPathForFileAlreadyExistFile(ref p_strDestination))
                    {
                        if (File.Exists(p_strDestination))
                        {
                            File.Delete(p_strDestination);
                        }
                    }
                    FileStream mmvFile = File.Create(p_strDestination);
                    BinaryWriter mmvWriter = new BinaryWriter(mmvFile, Encoding.ASCII);
                    // The text is converted to bytes with Encoding.Default.
                    // BinaryWriter.Write(byte[]) writes the raw bytes, so the writer's ASCII
                    // encoding plays no part.
                    mmvWriter.Write(Encoding.Default.GetBytes(p_data));
                    mmvWriter.Close();
                    mmvFile.Close();
                    // The file is parsed back with Aspose's MapiContact.FromVCard. A parse failure
                    // throws into the catch below, and the method returns false.
                    msg = MapiContact.FromVCard(p_strDestination);
                    // For plain vCard output nothing more happens here; the .vcf stays on disk and
                    // the method returns true.
                    if (p_bIsPST || p_bIsPDF)
                    {
                        bool creation_status = false;
                        // The Contacts folder is created on the first PST or PDF contact and kept
                        // in a field, so every later contact goes into the same folder.
                        if (m_ContactFolder == null)
                        {
                            Folder objSelectedFolder = null;
                            // A null or empty selected-folder list leaves objSelectedFolder null.
                            if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders?.Count > 0)
                            {
                                objSelectedFolder = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders[0];
                            }

                            m_ContactFolder = new Folder();
                            m_ContactFolder.m_FolderType = FolderType.Contact;
                            m_ContactFolder.m_folderPath = "Contacts";
                            m_ContactFolder.m_strFolderName = "Contacts";
                            m_ContactFolder.m_objFolderID = new FolderID();
                            // A new GUID is used as the folder's id.
                            m_ContactFolder.m_objFolderID.m_strFolderID = System.Guid.NewGuid().ToString();
                            m_ContactFolder.m_strMailboxName = "Contacts";
                            // With no mail folder ticked there is no first folder to take these from;
                            // the folder then has no mailbox or parent.
                            m_ContactFolder.m_objFolderID.m_objMailboxId = objSelectedFolder?.m_objFolderID.m_objMailboxId;
                            m_ContactFolder.m_parentFolderID = objSelectedFolder?.m_objFolderID.m_strFolderID;
                            // Subscribers hear about the folder before any item is passed to them
                            // for it.
                            if (OnUpdatePstFolders != null)
                            {
                                OnUpdatePstFolders(m_ContactFolder);
                            }
                        }
                        if (File.Exists(p_strDestination))
                        {
                            TORTEZA.Writer.CreateParams objCreateParams = null;
                            objCreateParams = new TORTEZA.Writer.CreateParams();
                            if (p_bIsPST)
                            {
                                // For PST output, the full .vcf path is both the card source and
                                // the destination name.
                                objContact.VCardPath = p_strDestination;
                                ((GenericMessageItem)objContact).m_objIPMClassType = IPMClassType.Mcontact;
                                objCreateParams.objGenericMsgItem = objContact;
                                objCreateParams.DestinationFileNameWithoutExtension = p_strDestination;
                            }
                            if (p_bIsPDF)
                            {
                                // For PDF output, objContactItem is used rather than the local
                                // objContact. If both flags were set, this assignment replaces the
                                // PST item in the create parameters.
                                objContactItem.VCardPath = p_strDestination;
                                ((GenericMessageItem)objContactItem).m_objIPMClassType = IPMClassType.Mcontact;
                                objCreateParams.objGenericMsgItem = objContactItem;
                                // PDF output goes into a Contacts folder beside the .vcf and is
                                // named after the .vcf file name without its extension.
                                objCreateParams.DestinationFolderPath = Path.GetDirectoryName(p_strDestination) + @"\Contacts";
                                objCreateParams.ShortFolderPath = Path.GetDirectoryName(p_strDestination);
                                objCreateParams.DestinationFileNameWithoutExtension = Path.GetFileNameWithoutExtension(p_strDestination);
                                objCreateParams.pdfPageDetails = new TORTEZA.Writer.SysWriterCommon.PDFSettings();
                                // The PDF page settings are fixed: Letter paper, landscape, and
                                // margins of "2.0" on all four sides. Temporary storage is a Temp
                                // folder beside the running assembly.
                                objCreateParams.pdfPageDetails.Paper_Size = "Letter";
                                objCreateParams.pdfPageDetails.Top_Margin = "2.0";
                                objCreateParams.pdfPageDetails.Bottom_Margin = "2.0";
                                objCreateParams.pdfPageDetails.Left_Margin = "2.0";
                                objCreateParams.pdfPageDetails.Right_Margin = "2.0";
                                objCreateParams.pdfPageDetails.Paper_Orientation = "Landscape";
                                objCreateParams.TempStorageFolderPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Temp\";
                            }

                            // When OnUpdatePstItems is null nothing is produced and creation_status stays false.
                            if (OnUpdatePstItems != null)
                            {
                               // The handler's return value becomes the method's result.
                               creation_status =  OnUpdatePstItems(objCreateParams, m_ContactFolder);
                            }
                            if (File.Exists(p_strDestination))
                            {
                                try
                                {
                                    // The temporary .vcf is removed after the handler has used it;
                                    // a failed delete is ignored.
                                    File.Delete(p_strDestination);
                                }
                                catch
                                {

                                }
                            }
                            return creation_status;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError("ReadingManager", "SaveSingleVCard", ex);
                    return false;
                }
            }
            finally
            {
                // Also runs on the early returns. For PDF output it removes any .vcf that is still
                // on disk.
                if (File.Exists(p_strDestination) & p_bIsPDF)
                {
                    try
                    {
                        File.Delete(p_strDestination);
                    }
                    catch
                    {

                    }
                }
            }
            // Reached for plain vCard output, or when the .vcf no longer exists at the check
            // before item creation.
            return true;
        }

        /// <summary>
        /// Function which will change to Contact Option.
        /// </summary>
        /// <param name="iCount">iCount is integer type variable.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ContactFound(int iCount)
        {
            // Passes the count to OnOtherItemFound with the CONTACT download type. An exception
            // from the handler is logged and not rethrown.
            try
            {
                if (OnOtherItemFound != null)
                    OnOtherItemFound(iCount, DOWNLOAD_TYPE.CONTACT);
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError("ReadingManager", "ContactFound", e);
            }
        }

        /// <summary>
        /// Function to get Date string
        /// </summary>
        /// <param name="date">date is DateTime type variable.</param>
        /// <returns>Date string.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getDateString(DateTime date)
        {
            // The date is built as day-month-year, and the day is not zero-padded. If something
            // throws, s is returned null or only partly built.
            string s = null;

            try
            {
                s = date.Day + "-";
                // The month text comes from getMonthValue, not from the month number itself.
                s = s + getMonthValue(date.Month) + "-";
                s += date.Year;
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError("ReadingManager", "getDateString", e.Message);
                m_ExceptionLogger.LogError("ReadingManager", "getDateString", e.StackTrace);
            }

            return s;
        }
        #endregion Private Functions
        #region Authentication

        /// <summary>
        /// Function will authenticate the user and give access to the data from the cloud using google api.
        /// Credential files are stored under GoogleApiAuth, in a folder named after the part of the user name before '@'.
        /// </summary>
        /// <param name="p_strUserName">p_strUserName is string type variable.</param>
        /// <param name="p_FolderKind">p_FolderKind is string type variable.</param>
        /// <returns>True on Success, False on Failure.</returns> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool authenticateUser(string p_strUserName, string p_FolderKind)
        {
            // Requests Google authorization for the given account. It returns true only when the
            // credentials are obtained and a token refresh succeeds.
            string _strMethodName = "authenticateUser";
            bool _status = false;
            try
            {
                List<string> _scopes = new List<string>();
                // The folder kind is matched without regard to case. An unknown kind leaves the
                // scope list empty and still goes on to authorize.
                switch (p_FolderKind.ToUpper())
                {
                    case "CALENDAR":
                        _scopes.Add(CalendarService.Scope.Calendar);
                        break;
                    case "CONTACTS":
                        // The contacts kind asks for the legacy contacts feed scope given as a
                        // plain string.
                        _scopes.Add("https://www.google.com/m8/feeds");
                        break;
                    case "DOCUMENTS":
                        // The documents kind asks for both full Drive access and read-only Drive
                        // access.
                        _scopes.Add(DriveService.Scope.Drive);
                        _scopes.Add(DriveService.Scope.DriveReadonly);
                        break;
                }

                string _strFilePath = null;
                CheckInternetConnection();
                ClientSecrets _clientSecrets = new ClientSecrets();
                _clientSecrets.ClientId = GoogleAccountCredentials.ClientID;
                _clientSecrets.ClientSecret = GoogleAccountCredentials.ClientSecret;
                // Tokens are kept per account in a folder named after the user name up to its last
                // '@'. A name without '@' makes LastIndexOf return -1, Substring then throws, and
                // the method returns false.
                _strFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\GoogleApiAuth\\" + p_strUserName.Substring(0, p_strUserName.LastIndexOf('@'));
                // Passing true treats the path as a full path instead of one under the application
                // data folder.
                IDataStore DataStore = new FileDataStore(_strFilePath, true);
                // Blocking on .Result waits until authorization finishes, which may require the
                // user to give consent. Failures surface as AggregateException and are caught
                // below.
                m_UserCredentials = GoogleWebAuthorizationBroker.AuthorizeAsync(
                    _clientSecrets, _scopes, p_strUserName, CancellationToken.None, DataStore).Result;
                if (m_UserCredentials != null)
                {
                    // A successful authorization still counts as failure unless the token refresh
                    // also returns true.
                    if (m_UserCredentials.RefreshTokenAsync(CancellationToken.None).Result)
                    {
                        _status = true;
                    }
                }
                return _status;
            }
            catch (Exception ex)
            {
                // The message and the stack trace are logged separately, and the method returns
                // false.
                m_ExceptionLogger.LogError("ReadingManager", _strMethodName, ex.Message);
                m_ExceptionLogger.LogError("Stack Trace", null, ex.StackTrace);
                return _status;
            }
        }

        #endregion Authentication
        #region CloudReader Services

        /// <summary>
        /// Function to create calendar service.
        /// </summary>
        /// <param name="p_strUserName">p_strUserName is string type variable.</param>
        /// <returns>Returns CalendarService on success.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CalendarService createCalendarService(string p_strUserName)
        {
            // Builds a Calendar client from the credentials that authenticateUser stored, with no
            // network call at construction. It returns null when construction throws.
            CalendarService _calendarService = null;
            try
            {
                // The stored credentials act as the HTTP client initializer, so every request made
                // by the service is authorized with them.
                _calendarService = new CalendarService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = m_UserCredentials,
                    ApplicationName = GoogleAccountCredentials.ApplicationName
                });
                if (_calendarService != null)
                {
                    // Logs the account name once the service exists.
                    m_ExceptionLogger.LogInformation((p_strUserName + "=> Calendar Service is created."));
                }
            }
            catch (Exception ex)
            {
                // Construction errors are logged as a message and a stack trace, and the method
                // then returns null.
                m_ExceptionLogger.LogError("ReadingManager", "createCalendarService", ex.Message);
                m_ExceptionLogger.LogError("Stack Trace", null, ex.StackTrace);
            }
            return _calendarService;
        }
        #endregion
    }
}
