/*
 * Writes downloaded mailbox data to disk in several output forms. Contact rows from a DataTable
 * each become one vCard 2.1 file, and calendar objects are serialized to .ics files. Email entries
 * either have their MIME text appended to an .eml file or are handed to a pluggable IWriter for
 * MBOX or PST output. The constructor reads SYSDLLPaths.xml beside the executing assembly into a
 * name-to-DLL table. WriteTheOutPutFileFromUserName must then load the writer by reflection and
 * store it before MBOX or PST items can be added, and ReleaseWriter closes it. A shared table of
 * folder paths keeps each folder from being registered twice with the writer.
 */
#region Namespace Definition
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;

using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using log4net;

using Redemption;

using System.Text;

using GoogleMailDownloaderDataSource.CommonClasses;

#endregion
namespace GoogleMailDownloaderDataSource
{
    #region Class FileWriterManager Declaration
    public class FileWriterManager
    {
        #region class Variable

        /// <summary>
        /// Used as the log4net logger name, so every message from this class is logged under this
        /// one name.
        /// </summary>
        public const String CLASS_NAME = "FileWriterManager";

        /// <summary>
        /// Variable For LogManger
        /// </summary>
        public static ILog m_objLogManager = LogManager.GetLogger(CLASS_NAME);

        /// <summary>
        /// class Variable declaration for invalidcharset
        /// </summary>
        private char[] m_InvalidCharSet;

        /// <summary>
        /// IWriter instance For Writing Messages To Output Folder
        /// </summary>
        private IWriter m_objFileWriterMgr;

        /// <summary>
        /// added folders list.
        /// </summary>
        public Hashtable m_objAddedFolderList ;
        
        /// <summary>
        /// hold the dll names
        /// </summary>
        public Hashtable m_objDLLList;

        /// <summary>
        /// Static backing field, so one value is shared by every instance in the process.
        /// CreateNewPathForFileAlreadyExistFile reads and post-increments it through CurrentUserID
        /// each time it renames a clashing file, so the number only grows unless the setter resets
        /// it.
        /// </summary>
        private static Int32 CountMaintainer;

        /// <summary>
        /// In this class the property's only use is as the numeric suffix that
        /// CreateNewPathForFileAlreadyExistFile appends to clashing vCard names. Setting it changes
        /// the next suffix handed out.
        /// </summary>
        public static Int32 CurrentUserID
        {
            get { return CountMaintainer; }
            set { CountMaintainer = value; }
        }

        #endregion

        /// <summary>
        /// Leaves the writer null; WriteTheOutPutFileFromUserName must run before any MBOX or PST
        /// item can be added. A missing or bad XML file does not make construction fail. It only
        /// leaves m_objDLLList empty or partial, so later writer lookups return false.
        /// </summary>
        public FileWriterManager()
        {
            // Captured once and used by SaveSingleVCard to turn every character that is illegal in
            // a file name into an underscore.
            m_InvalidCharSet = Path.GetInvalidFileNameChars();
            m_objFileWriterMgr=null;
            m_objAddedFolderList = new Hashtable();
            m_objDLLList = new Hashtable();

            #region configuring Logger.

            // With no argument, log4net reads its configuration from the application's config
            // file. This happens on every construction.
            log4net.Config.XmlConfigurator.Configure();

            m_objLogManager.Info("FileWriterManagerFileWriterManager--->Loading The Writer DLL \n");
            // The load result is only logged. Callers find out about a failed load later, when
            // WriteTheOutPutFileFromUserName cannot find the key it needs.
            if (LoadTheWriterDLLFromXML() == false)
            {
                m_objLogManager.Error("FileWriterManagerFileWriterManager--->Unable To Load The DLL\n");
            }
            else
            {
                m_objLogManager.Error("FileWriterManagerFileWriterManager--->Success To Load The DLL\n");
            }
            #endregion
        }

        /// <summary>
        /// This method will Write The Given Data Table Obj In the Given Format.
        /// </summary>
        /// <param name="p_objOnWriteContactEntry"></param>
        /// <returns></returns>
        public bool WriteContactEntry(Events.WriterEvents.OnWriteContactEntry p_objOnWriteContactEntry)
        {
            #region local variable
            // Holds the text of the vCard being built for the current row. It is cleared after
            // each row is saved, so files never share content.
            string strDataStoreEntry = "";
            string strNametoCheck = "";
            Int32 iProgress = 0;
            Int32 iCount = 0;
            // Becomes the file name. It starts as the FN name, is replaced by the e-mail address
            // when one exists, and falls back to "UnknownName" when both are empty.
            string strName="";
            #endregion
            
            DataTable objContactEntry = p_objOnWriteContactEntry.CONTACT_ENTRY_DATA;
            String strDestinationPath = p_objOnWriteContactEntry.DESTINATION_PATH;

            // A null table or an exactly empty destination path stops the export with false before
            // any file is written.
            if (objContactEntry == null || strDestinationPath == string.Empty)
            {
                m_objLogManager.Error("Contact log:- FileWriterManager-->WriteContactEntry()The Destination Path Is Empty");
                return false;
            }

            try
            {
                #region configuring Logger.
                m_objLogManager.Error("Contact log:- FileWriterManager-->WriteContactEntry()  Method Started.\n");
                #endregion

                // Each row yields one .vcf file. Fields are read by column name, so a missing
                // column throws inside the per-row try. The catch logs the error, and the partial
                // card built up to that point is still saved below.
                foreach (DataRow objEntry in objContactEntry.Rows)
                {

                    // Cleared so a row without a name or e-mail does not reuse the previous row's
                    // file name.
                    strName = "";


                    try
                    {
                        //Now writing file
                        // Write the name

                        strDataStoreEntry += "BEGIN:VCARD";
                        strDataStoreEntry += Environment.NewLine + "VERSION:2.1";
                        // The N line is written only when at least one of the last, first or
                        // middle names is present. Components are joined as Last;First;Middle,
                        // with Title appended when present. Example: "Smith", "Ann", "" and "Dr"
                        // give "Smith;Ann;;Dr". TrimEnd('\0') strips trailing NUL characters from
                        // every value.
                        if (objEntry["Last Name"].ToString() != "" || objEntry["First Name"].ToString() != "" || objEntry["Middle Name"].ToString() != "")
                        {
                            strNametoCheck = objEntry["Last Name"].ToString().TrimEnd('\0') + ";" + objEntry["First Name"].ToString().TrimEnd('\0') + ";" + objEntry["Middle Name"].ToString().TrimEnd('\0');
                            if (objEntry["Title"].ToString() != "")
                                strNametoCheck += ";" + objEntry["Title"].ToString().TrimEnd('\0');
                            strDataStoreEntry += Environment.NewLine + "N;ENCODING=QUOTED-PRINTABLE:" + strNametoCheck;
                        }
                        if (objEntry["Name"].ToString() != "")
                        {
                            // The name is encoded to UTF-16 bytes and decoded straight back, which
                            // yields the same text for a well-formed string.
                            var utf16 = new UnicodeEncoding();

                            strNametoCheck = objEntry["Name"].ToString().TrimEnd('\0');
                            // The display name becomes the file name unless an e-mail address is
                            // found further down.
                            strName = strNametoCheck;
                            strDataStoreEntry += Environment.NewLine + "FN;ENCODING=QUOTED-PRINTABLE:" + utf16.GetString(utf16.GetBytes(strNametoCheck));
                        }
                        if (objEntry["Gender"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-WAB-GENDER:" + objEntry["Gender"].ToString().TrimEnd('\0');

                        // ORG holds the company, followed by the department after a ';' when one
                        // is present. Example: "Acme" and "Sales" give "Acme;Sales".
                        if (objEntry["Company"].ToString() != "")
                        {
                            strNametoCheck = objEntry["Company"].ToString().TrimEnd('\0');
                            if (objEntry["Department"].ToString() != "")
                                strNametoCheck += ";" + objEntry["Department"].ToString().TrimEnd('\0');

                            strDataStoreEntry += Environment.NewLine + "ORG;ENCODING=QUOTED-PRINTABLE:" + strNametoCheck;
                        }
                        if (objEntry["Job Title"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TITLE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Job Title"].ToString().TrimEnd('\0');
                        // Each phone or fax column maps to its own TEL or X-MS-TEL line, with type
                        // parameters fixed per column. A line is written only when the cell is
                        // non-empty.
                        if (objEntry["Business Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;WORK;VOICE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Business Phone"].ToString().TrimEnd('\0');

                        if (objEntry["Home Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;HOME;VOICE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Home Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Home Fax"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;HOME;FAX;ENCODING=QUOTED-PRINTABLE:" + objEntry["Home Fax"].ToString().TrimEnd('\0');
                        if (objEntry["Mobile Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;CELL;VOICE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Mobile Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Business Fax"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;WORK;FAX;ENCODING=QUOTED-PRINTABLE:" + objEntry["Business Fax"].ToString().TrimEnd('\0');
                        if (objEntry["Pager"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;PAGER;VOICE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Pager"].ToString().TrimEnd('\0');
                        if (objEntry["Other Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;VOICE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Other Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Other Fax"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;FAX;ENCODING=QUOTED-PRINTABLE:" + objEntry["Other Fax"].ToString().TrimEnd('\0');
                        if (objEntry["Assistant Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-TEL;VOICE;ASSISTANT;ENCODING=QUOTED-PRINTABLE:" + objEntry["Assistant Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Callback Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-TEL;VOICE;CALLBACK;ENCODING=QUOTED-PRINTABLE:" + objEntry["Callback Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Car Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;CAR;VOICE;ENCODING=QUOTED-PRINTABLE:" + objEntry["Car Phone"].ToString().TrimEnd('\0');
                        if (objEntry["ISDN Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;ISDN;ENCODING=QUOTED-PRINTABLE:" + objEntry["ISDN Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Primary Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "TEL;PREF;ENCODING=QUOTED-PRINTABLE:" + objEntry["Primary Phone"].ToString().TrimEnd('\0');
                        if (objEntry["Radio Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-TEL;VOICE;RADIO;ENCODING=QUOTED-PRINTABLE:" + objEntry["Radio Phone"].ToString().TrimEnd('\0');
                        if (objEntry["TTY_TDD Phone"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-TEL;TTYTDD;ENCODING=QUOTED-PRINTABLE:" + objEntry["TTY_TDD Phone"].ToString().TrimEnd('\0');
                        // The home address is written only when at least one of the tested parts
                        // is non-empty. The text then always carries all seven slots.
                        if (objEntry["Home POBox"].ToString() != "" || objEntry["Home Street"].ToString() != "" || objEntry["Home City"].ToString() != "" || objEntry["Home Country/Region"].ToString() != "" || objEntry["Home Postal Code"].ToString() != "")
                        {
                            // Components follow the ADR order
                            // POBox;Extended;Street;City;State;PostalCode;Country, and the
                            // extended slot is always empty, hence ";;". Example: street "1 Main
                            // St", city "Springfield", state "IL", code "62701", country "USA"
                            // give ";;1 Main St;Springfield;IL;62701;USA".
                            strNametoCheck = objEntry["Home POBox"].ToString().TrimEnd('\0') + ";;" + objEntry["Home Street"].ToString().TrimEnd('\0') + ";" + objEntry["Home City"].ToString().TrimEnd('\0') + ";" + objEntry["Home State"].ToString().TrimEnd('\0') + ";" + objEntry["Home Postal Code"].ToString().TrimEnd('\0') + ";" + objEntry["Home Country/Region"].ToString().TrimEnd('\0');
                            strDataStoreEntry += Environment.NewLine + "ADR;HOME;ENCODING=QUOTED-PRINTABLE:" + strNametoCheck;
                        }
                        if (objEntry["Business POBox"].ToString() != "" || objEntry["Business Street"].ToString() != "" || objEntry["Business City"].ToString() != "" || objEntry["Business State"].ToString() != "" || objEntry["Business Postal Code"].ToString() != "")
                        {
                            // Uses the same seven-slot layout as the home address, typed WORK.
                            strNametoCheck = objEntry["Business POBox"].ToString().TrimEnd('\0') + ";;" + objEntry["Business Street"].ToString().TrimEnd('\0') + ";" + objEntry["Business City"].ToString().TrimEnd('\0') + ";" + objEntry["Business State"].ToString().TrimEnd('\0') + ";" + objEntry["Business Postal Code"].ToString().TrimEnd('\0') + ";" + objEntry["Business Country/Region"].ToString().TrimEnd('\0');
                            strDataStoreEntry += Environment.NewLine + "ADR;WORK;ENCODING=QUOTED-PRINTABLE:" + strNametoCheck;
                        }
                        if (objEntry["Other POBox"].ToString() != "" || objEntry["Other Street"].ToString() != "" || objEntry["Other City"].ToString() != "" || objEntry["Other Country/Region"].ToString() != "" || objEntry["Other Postal Code"].ToString() != "")
                        {
                            strNametoCheck = objEntry["Other POBox"].ToString().TrimEnd('\0') + ";;" + objEntry["Other Street"].ToString().TrimEnd('\0') + ";" + objEntry["Other City"].ToString().TrimEnd('\0') + ";" + objEntry["Other State"].ToString().TrimEnd('\0') + ";" + objEntry["Other Postal Code"].ToString().TrimEnd('\0') + ";" + objEntry["Other Country/Region"].ToString().TrimEnd('\0');
                            // The "Other" address is written with the POSTAL type.
                            strDataStoreEntry += Environment.NewLine + "ADR;POSTAL;ENCODING=QUOTED-PRINTABLE:" + strNametoCheck;
                        }
                        if (objEntry["Personal Web Page"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "URL;HOME;ENCODING=QUOTED-PRINTABLE:" + objEntry["Personal Web Page"].ToString().TrimEnd('\0');
                        if (objEntry["Business Web Page"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "URL;WORK;ENCODING=QUOTED-PRINTABLE:" + objEntry["Business Web Page"].ToString().TrimEnd('\0');
                        if (objEntry["E-mail Address"].ToString() != "")
                        {
                            // The e-mail address replaces the display name as the file name. It is
                            // not trimmed here; SaveSingleVCard replaces any character that is
                            // invalid in a file name.
                            strName = objEntry["E-mail Address"].ToString();
                            strDataStoreEntry += Environment.NewLine + "EMAIL;PREF;INTERNET;ENCODING=QUOTED-PRINTABLE:" + objEntry["E-mail Address"].ToString().TrimEnd('\0');
                        }

                        if (objEntry["Alternate Emails"].ToString() != "")
                        {
                            // Alternate addresses are split on ';'. Each piece that does not
                            // exactly match the primary address (case-sensitive) gets its own
                            // non-preferred EMAIL line. Example: primary "a@x" with alternates
                            // "a@x;b@y" adds one line, for "b@y".
                            string[] arrayEmails = objEntry["Alternate Emails"].ToString().TrimEnd('\0').Split(';');
                            for(int i = 0;i<arrayEmails.Length;i++)
                            {
                                if(arrayEmails[i] != objEntry["E-mail Address"].ToString())
                                {
                                    strDataStoreEntry += Environment.NewLine + "EMAIL;INTERNET;ENCODING=QUOTED-PRINTABLE:" + arrayEmails[i].TrimEnd('\0');
                                }
                            }

                        }

                        if (objEntry["IM Address"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-IMADDRESS:" + objEntry["IM Address"].ToString().TrimEnd('\0');
                        if (objEntry["Manager"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-MANAGER:" + objEntry["Manager"].ToString().TrimEnd('\0');
                        if (objEntry["Assistant"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-ASSISTANT:" + objEntry["Assistant"].ToString().TrimEnd('\0');
                        if (objEntry["Spouse"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "X-MS-SPOUSE:" + objEntry["Spouse"].ToString().TrimEnd('\0');
                        if (objEntry["Birthday"].ToString() != "")
                        {
                            try
                            {
                                // A value that Convert.ToDateTime cannot parse throws into the
                                // local catch. Only the BDAY line is lost, and the rest of the
                                // card is still built.
                                DateTime dtTemp = Convert.ToDateTime(objEntry["Birthday"]);
                                // The month and day are zero-padded. For 5 March 2001
                                // this writes "2001-03-05".
                                strDataStoreEntry = strDataStoreEntry + Environment.NewLine + "BDAY:" + dtTemp.Year + '-' + (dtTemp.Month.ToString().Length == 2 ? "" + dtTemp.Month : "0" + dtTemp.Month) + '-' + (dtTemp.Day.ToString().Length == 2 ? "" + dtTemp.Day : "0" + dtTemp.Day);
                            }
                            catch (Exception e)
                            {
                                m_objLogManager.Error("Contacts Class -> ExportDataTabletoVCard() :: " + e.Message);
                                m_objLogManager.Error("Stack Strace :: " + e.StackTrace);
                            }
                        }
                        if (objEntry["Anniversary"].ToString() != "")
                        {
                            try
                            {
                                DateTime dtTemp = Convert.ToDateTime(objEntry["Anniversary"]);
                                // Uses the same zero-padded year-month-day form as the birthday. A
                                // value parsed as 25 December 2010 needs no padding and gives
                                // "2010-12-25". A parse failure drops only this line.
                                strDataStoreEntry = strDataStoreEntry + Environment.NewLine + "X-MS-ANNIVERSARY:" + dtTemp.Year + '-' + (dtTemp.Month.ToString().Length == 2 ? "" + dtTemp.Month : "0" + dtTemp.Month) + '-' + (dtTemp.Day.ToString().Length == 2 ? "" + dtTemp.Day : "0" + dtTemp.Day);
                            }
                            catch (Exception e)
                            {
                                m_objLogManager.Error("Contacts Class -> ExportDataTabletoVCard() :: " + e.Message);
                                m_objLogManager.Error("Stack Strace :: " + e.StackTrace);
                            }

                        }
                        if (objEntry["Notes"].ToString() != "")
                        {
                            strNametoCheck = objEntry["Notes"].ToString().TrimEnd('\0');

                            // Multiline Notes to single line notes.
                            strNametoCheck = strNametoCheck.Replace(Environment.NewLine, " ");
                            
                            // Notes are flattened to one line first because each property must sit
                            // on a single line of the card.
                            strDataStoreEntry += Environment.NewLine + "NOTE;ENCODING=QUOTED-PRINTABLE:" + strNametoCheck;
                        }
                        if (objEntry["Nickname"].ToString() != "")
                            strDataStoreEntry += Environment.NewLine + "NICKNAME;ENCODING=QUOTED-PRINTABLE:" + objEntry["Nickname"].ToString().TrimEnd('\0');

                        // Counts rows whose card got this far, so the error log below can report
                        // which row failed.
                        iCount++;
                        // Integer percentage of rows done. Example: the 3rd of 8 rows gives 300 /
                        // 8 = 37. Rows.Count is at least 1 here because the loop is running.
                        iProgress = iCount*100 / objContactEntry.Rows.Count;
                        if (objEntry["ImageByteArray"].ToString() != "")
                        {
                            strNametoCheck = objEntry["ImageByteArray"].ToString().TrimEnd('\0');
                            // The cell text is written unchanged on the line after the PHOTO
                            // header, followed by an extra line break before END:VCARD.
                            strDataStoreEntry += Environment.NewLine + "PHOTO;ENCODING=BASE64;TYPE=JPEG:" + Environment.NewLine + strNametoCheck + Environment.NewLine;
                        }
                        strDataStoreEntry += Environment.NewLine + "END:VCARD";
                        // A trailing line break ends the card.
                        strDataStoreEntry += Environment.NewLine;

                        m_objLogManager.Error("Contact log:- FileWriterManager-->WriteContactEntry()  Sucessfully out.");
                    }
                    catch (Exception exe)
                    {
                        // iCount may still hold the previous row's number if the exception came
                        // before the increment above.
                        m_objLogManager.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + iCount + "; Exception 1: " + exe.Message);
                        try
                        {
                            string sName = "";
                            string sEmail = "";
                            if (objEntry["Name"] != null)
                                sName = objEntry["Name"].ToString();
                            if (objEntry["E-mail Address"] != null)
                                sEmail = objEntry["E-mail Address"].ToString();

                        }
                        catch (Exception exe1)
                        {
                            m_objLogManager.Error("exportDataTableToVCARD:error writing file:" + iCount + "; Exception 1: " + exe1.Message);
                        }
                    }
                    // Every saved file needs a non-empty base name; rows with neither a name nor
                    // an e-mail are saved as UnknownName.vcf, or as a numbered variant once that
                    // file exists.
                    if (string.IsNullOrEmpty(strName))
                    {
                        strName = "UnknownName";
                    }
                    // Called even after a row failed, so a partial card is saved. The result is
                    // ignored; a failed save is only logged inside SaveSingleVCard.
                    SaveSingleVCard(strDestinationPath, strDataStoreEntry, strName);
                    strDataStoreEntry = "";
                }

                m_objLogManager.Error("Contact log:- FileWriterManager-->WriteContactEntry()  Out Sucessfully.");

            }
            catch (Exception ee)
            {
                m_objLogManager.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + ee.Message);
            }
            iProgress = 100;
            // Returns true whenever the input checks passed, even if some rows or file saves
            // failed.
            return true;            
        }

        /// <summary>
        /// This method will write the contact into a file.
        /// </summary>
        /// <param name="strDestination"></param>
        /// <param name="data"></param>
        /// <param name="sEmail"></param>
        /// <returns></returns>
        private bool SaveSingleVCard(string strDestination, string data, string sEmail)
        {
            int count = 0;
            try
            {
                #region configuring Logger.
                m_objLogManager.Error("Contact log:- FileWriterManager-->SaveSingleVCard()  Method Started.");
                #endregion

                // Each character returned by Path.GetInvalidFileNameChars becomes '_'. For
                // example, "ann/b:c" becomes "ann_b_c" on Windows.
                foreach (char charToSearch in m_InvalidCharSet)
                {
                    sEmail = sEmail.Replace(charToSearch, '_');
                }
                // Very long names keep their first 10 characters plus "Trimmed_File". A
                // 300-character address becomes a 22-character name.
                if (sEmail.Length > 240)
                {
                    sEmail = sEmail.Substring(0, 10) + "Trimmed_File";
                }

                strDestination += "\\" + sEmail + ".vcf";
                // When a file already exists at this path, the helper rewrites strDestination with
                // a numeric suffix. A false result comes only from an exception inside the helper,
                // and in that case any file at the current path is deleted and then recreated.
                if (!CreateNewPathForFileAlreadyExistFile(ref strDestination))
                {
                    if (File.Exists(strDestination))
                    {
                        File.Delete(strDestination);
                    }
                }


                // File.Create creates the file or truncates an existing one.
                FileStream binFile = File.Create(strDestination);
                BinaryWriter binWriter = new BinaryWriter(binFile, Encoding.ASCII);

                // BinaryWriter.Write(byte[]) writes the bytes unchanged. The encoding that reaches
                // disk is therefore Encoding.Default, which depends on the platform, and the
                // writer's ASCII setting plays no part.
                binWriter.Write(System.Text.Encoding.Default.GetBytes(data));

                binWriter.Close();
                binFile.Close();
                m_objLogManager.Error("Contact log:- FileWriterManager-->SaveSingleVCard()  Sucessfully out.");
            }
            catch (Exception e)
            {
                // Failures are logged and reported as false. WriteContactEntry ignores the result.
                m_objLogManager.Fatal("Couldn't create file " + strDestination + " Exception : " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true with the path unchanged when no file exists there. Otherwise it inserts the
        /// shared counter before the extension and retries until a free name is found. The path
        /// parsing at the top is outside the try, so its exceptions go to the caller.
        /// </summary>
        private static bool CreateNewPathForFileAlreadyExistFile(ref string p_strOldFilePath)
        {
            string p_strOldDirectoryPath = Path.GetDirectoryName(p_strOldFilePath);
            string p_strOldFileName = Path.GetFileName(p_strOldFilePath);
            int iCount = 0;
            try
            {
                if (!File.Exists(p_strOldFilePath))
                {
                    return true;
                }

                string strFileName =Path.GetFileNameWithoutExtension(p_strOldFileName);
                string strFileExtension=Path.GetExtension(p_strOldFileName);
               // "CurrentUserID++" is parsed here, so the current value is inserted and the static
               // counter then goes up by one. Example: "ann.vcf" with the counter at 4 becomes
               // "ann4.vcf", and the counter becomes 5.
               strFileName= strFileName+CurrentUserID+++ strFileExtension;
                
                p_strOldDirectoryPath += "\\"+ strFileName;
                
                p_strOldFilePath = p_strOldDirectoryPath;
                if (!File.Exists(p_strOldFilePath))
                {
                    return true;
                }

                // The recursive call starts from the renamed file, so suffixes add up. If
                // "ann4.vcf" also exists, the next try is "ann45.vcf". The loop ends because the
                // counter rises on every call.
                return CreateNewPathForFileAlreadyExistFile(ref p_strOldFilePath);


            }
            catch (Exception)
            {
                // Any exception gives false. The ref path may already have been changed by then.
                return false;
            }
        }

        /// <summary>
        /// This method Will Handle The Write Requets For Email Data Being Recived .
        /// </summary>
        /// <param name="ee"></param>
        /// <returns></returns>
        public bool WriteEmailEntry(Events.WriterEvents.OnWriteEmailEntry ee)
        {
            // Stays false for any format other than EML, MBOX or PST, so such entries are reported
            // as not written.
            bool bRetVal = false;

            try
            {

                switch (ee.EML_FORMAT)
                {
                    case DataSourceCommon.OUTPUT_MAILSTORE_TYPE.EML:
                        // Passed by ref because WriteEntryAsEML may shorten the path and store it
                        // back in EML_WRITE_DESTINATION_PATH.
                        bRetVal = WriteEntryAsEML(ref ee);
                        break;

                    case DataSourceCommon.OUTPUT_MAILSTORE_TYPE.MBOX:
                        bRetVal = WriteEntryAsMBOX(ee);
                        break;

                    case DataSourceCommon.OUTPUT_MAILSTORE_TYPE.PST:
                        bRetVal = WriteEntryAsPST(ee);
                        break;
                }
            }
            catch (Exception)
            {
                // Exceptions from the format writers are caught there; this catch covers the
                // dispatch itself.
                return false;
            }

            return bRetVal;
        }


        /// <summary>
        /// This method will write The Message In the MBOX file
        /// </summary>
        /// <param name="p_objSysMailInfo"></param>
        /// <returns></returns>
        private bool WriteEntryAsMBOX(Events.WriterEvents.OnWriteEmailEntry ee)
        {
            //Declaring and Initilizing Variable
            bool bRetVal = false;
            Folder objCurrentFolder = null;
            GenericMessageItem[] genericItemCollection = null;
            CreateParams[] createParamsItemCollection = null;

            try
            {
                objCurrentFolder = ee.SYS_FOLDER;
                genericItemCollection = ee.GENERIC_ITEM_COLLECTION;
                createParamsItemCollection = ee.CREATE_PARAMS_ITEM_COLLECTION;
                string strDataStoreEntry = "";
                string strDestinationEMLFileName = ee.EML_WRITE_DESTINATION_PATH;

                // A folder name containing '/' is replaced by the last backslash-separated segment
                // of its path. Example: name "Work/Projects" with path "C:\mail\Work\Projects"
                // becomes "Projects". This changes the shared Folder object itself.
                if (objCurrentFolder.m_strFolderName.Contains("/")) objCurrentFolder.m_strFolderName = objCurrentFolder.m_folderPath.Substring(objCurrentFolder.m_folderPath.LastIndexOf(@"\") + 1);

                // m_objAddedFolderList is keyed by folder path. The first item of a folder
                // registers it, and later items skip this step, so Hashtable.Add never sees a
                // duplicate key.
                if (m_objAddedFolderList.Contains(objCurrentFolder.m_folderPath))
                {
                    //folder alredy exits
                    //do nothing.

                }
                else
                {
                    // AddFolder is called here only when the entry's format is PST. For any other
                    // format the folder is just recorded in the table.
                    if (ee.EML_FORMAT.Equals(DataSourceCommon.OUTPUT_MAILSTORE_TYPE.PST))
                    {
                        //if we want to write in the pst file ,
                        //we need to call additiona data 
                        m_objFileWriterMgr.AddFolder(objCurrentFolder);
                    }

                    m_objAddedFolderList.Add(objCurrentFolder.m_folderPath, objCurrentFolder);
                }

              

                // Throws, and so returns false, if no writer has been loaded through
                // WriteTheOutPutFileFromUserName.
                bool bAddItem = m_objFileWriterMgr.AddItem(objCurrentFolder, ee.CREATE_PARAMS_FOR_SINGLE_ITEM);
                bRetVal = bAddItem;

                // The file at the EML path is deleted whatever AddItem returned, and the delete
                // result is not used.
                bool b=DeleteEML(ee.EML_WRITE_DESTINATION_PATH);

            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                objCurrentFolder = null;
                genericItemCollection = null;
            }


            return bRetVal;
        }


       
        /// <summary>
        /// This method Will Delete the given Path FIle From HD
        /// </summary>
        /// <param name="p_strEMLPathForDelete"></param>
        /// <returns></returns>
        private bool DeleteEML(string p_strEMLPathForDelete)
        {
            try
            {
                // A null or empty path returns false. File.Delete does not throw for a missing
                // file, so that case still returns true.
                if (!string.IsNullOrEmpty(p_strEMLPathForDelete))
                {
                    File.Delete(p_strEMLPathForDelete);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method Will Write The Given Email Date To The file 
        /// </summary>
        /// <param name="p_objSysMailInfo"></param>
        /// <returns></returns>
        private bool WriteEntryAsPST(Events.WriterEvents.OnWriteEmailEntry ee)
        {
            //Declaring and Initilizing Variable
            bool bRetVal = false;
            Folder objCurrentFolder = null;

            try
            {
                objCurrentFolder = ee.SYS_FOLDER;
                string strDataStoreEntry = "";
                string strDestinationEMLFileName = ee.EML_WRITE_DESTINATION_PATH;

                // PST output needs a file to exist at the EML path. Without it the entry is
                // rejected before the writer is touched.
                if (File.Exists(strDestinationEMLFileName))
                {
                    if (m_objAddedFolderList.Contains(objCurrentFolder.m_folderPath))
                    {
                        //folder alredy exits
                        //do nothing.

                    }
                    else
                    {
                        // AddFolder runs once per folder path for the life of this manager, before
                        // that folder's first item.
                        m_objFileWriterMgr.AddFolder(objCurrentFolder);
                        m_objAddedFolderList.Add(objCurrentFolder.m_folderPath, objCurrentFolder);
                    }

                    // AddItem's result becomes the return value. The file at the EML path is
                    // deleted whether or not the add succeeded.
                    bRetVal = m_objFileWriterMgr.AddItem(objCurrentFolder, ee.CREATE_PARAMS_FOR_SINGLE_ITEM);
                    DeleteEML(ee.EML_WRITE_DESTINATION_PATH);
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                objCurrentFolder = null;
            }


            return bRetVal;
        }

        /// <summary>
        /// This method will Return A IWriter Object Based On the "OutOutFileType"
        /// </summary>
        /// <param name="ee"></param>
        /// <returns></returns>
        public bool WriteTheOutPutFileFromUserName(Events.WriterEvents.OnWriteOutputFileFromUserName ee)
        {
            // Picks the writer DLL by output type, resolves it next to the executing assembly, and
            // stores the created writer for later AddFolder and AddItem calls. Output types other
            // than PST and MBOX return false.
            bool bRetVal = false;
            String strDllKeyToLookFor = String.Empty;


            String strDllToRetrive = String.Empty;

            IWriter objWriter = null;
            try
            {
                m_objLogManager.Info("Insode The WriteTheOutPutFileFromUserName ");
                switch (ee.OUTPUT_FILE_TYPE)
                {
                    case DataSourceCommon.OUTPUT_MAILSTORE_TYPE.PST:

                        strDllKeyToLookFor = "Microsoft Outlook";
                        // The key must have come from SYSDLLPaths.xml; without it no writer is
                        // created and false is returned.
                        if (!m_objDLLList.Contains(strDllKeyToLookFor))
                        {
                            return false;
                        }

                        strDllToRetrive = m_objDLLList[strDllKeyToLookFor].ToString();

                        #region current directory
                        // The DLL name from the XML is taken as relative to the folder of the
                        // executing assembly.
                        strDllToRetrive = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + strDllToRetrive;
                        m_objLogManager.Error("DLL To LOAD = " + strDllToRetrive);
                        #endregion

                        objWriter = (IWriter)CreateWriterObject(ee, strDllToRetrive);
                        if (objWriter == null)
                        {
                            m_objLogManager.Error("Object Unablle To Initialsise\n" + strDllToRetrive + "");
                        }
                        else
                        {
                            m_objLogManager.Error("Object Initialsise\n" + strDllToRetrive + "");
                            bRetVal = true;
                            // Replaces any writer stored earlier. On a PST failure the earlier
                            // writer is kept.
                            m_objFileWriterMgr = objWriter;
                        }

                        break;

                    case DataSourceCommon.OUTPUT_MAILSTORE_TYPE.MBOX:
                        strDllKeyToLookFor = "MBOX";
                        if (!m_objDLLList.Contains(strDllKeyToLookFor))
                        {
                            return false;
                        }

                        strDllToRetrive = m_objDLLList[strDllKeyToLookFor].ToString();

                        #region current directory
                        strDllToRetrive = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + strDllToRetrive;
                        #endregion

                        objWriter = (IWriter)CreateWriterObject(ee, strDllToRetrive);
                            // For MBOX the field is assigned even when creation failed, which
                            // clears any earlier writer. The return value shows whether a writer
                            // exists.
                            m_objFileWriterMgr = objWriter;
                            bRetVal = objWriter != null;
                        break;
                }

            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                strDllToRetrive = null;
            }


            return bRetVal;
        }

        /// <summary>
        /// Closes the writer of the current output file (an MBOX file is complete only then).
        /// </summary>
        public void ReleaseWriter()
        {
            // If Release throws, the exception is logged and the field is left set, because the
            // line that clears it is skipped.
            try
            {
                if (m_objFileWriterMgr != null)
                    m_objFileWriterMgr.Release();
                m_objFileWriterMgr = null;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FileWriterManagerReleaseWriter" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// This Method Will Read Nodes From the Path ,And Add The Dll To Repo.
        /// </summary>
        /// <returns></returns>
        private bool LoadTheWriterDLLFromXML()
        {
            String strPathToGetOutOutFileBasedOnUser = String.Empty;

            #region Xml Declations

            XmlDocument objXmlDoc = null;
            String strFieldName = String.Empty;
            #endregion

            try
            {


                #region formate Path To que

                // The XML must sit beside the executing assembly; when it is missing the table
                // stays empty and false is returned.
                strFieldName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "SYSDLLPaths.xml";
                m_objLogManager.Info("FileWriterManagerLoadTheWriterDLLFromXML--->File Name = " + strFieldName);
                if (!File.Exists(strFieldName))
                {
                    m_objLogManager.Error("FileWriterManagerLoadTheWriterDLLFromXML--->File Not Present");
                    return false;
                }
                #endregion

                #region Creating The Doc.XML To Fetch Node From.

                objXmlDoc = new XmlDocument();
                objXmlDoc.Load(strFieldName);

                #endregion


                // Every Writer element anywhere in the document adds a mapping from its Name
                // attribute to its Dll attribute, which holds a file name.
                XmlNodeList objnodes = objXmlDoc.SelectNodes("//Writer");
                foreach (XmlNode objnode in objnodes)
                {
                    String sName = objnode.Attributes["Name"].Value;
                    String sDLL = objnode.Attributes["Dll"].Value;

                    // The first element with a given Name wins, and later duplicates are ignored.
                    // An element without either attribute throws, and the method returns false,
                    // but entries added before it remain.
                    if (!this.m_objDLLList.Contains(sName))
                    {
                        this.m_objDLLList.Add(sName, sDLL);

                        m_objLogManager.Error("FileWriterManagerLoadTheWriterDLLFromXMLDLL = " + sDLL);
                    }



                }

            }
            catch (Exception e)
            {
                m_objLogManager.Info("FileWriterManagerLoadTheWriterDLLFromXML" + e.Message + e.StackTrace);
                return false;
            }

            return true;


        }

        /// <summary>
        /// This Method Will Create The Writer Object From The Given Dll.
        /// </summary>
        /// <param name="ee"></param>
        /// <param name="p_strDllFullPathToLoad"></param>
        /// <returns></returns>
        private object CreateWriterObject(Events.WriterEvents.OnWriteOutputFileFromUserName ee, string p_strDllFullPathToLoad)
        {
            // Returns the writer built by the DLL's factory, or null on any failure. Callers check
            // for null.
            object[] arrObject = null;
            object objWriter = null;
            try
            {
                arrObject = new object[1];
                TORTEZA.Writer.SysWriterCommon.CreateWriterParams objParam = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();
                // The writer gets Folder mode, the destination path and a size limit.
                // FILE_SIZE_LIMIT is parsed with Convert.ToInt64, and a non-numeric value throws
                // and yields null. An empty or null limit falls back to 1.
                objParam.objMode = TORTEZA.Writer.SysWriterCommon.Mode.Folder;
                objParam.p_strPath = ee.DESTINATION_PATH;
                if (!string.IsNullOrEmpty(GoogleMailDownloaderDataSource.Classes.MessageClass.FILE_SIZE_LIMIT))
                    objParam.SizeLimit = Convert.ToInt64(GoogleMailDownloaderDataSource.Classes.MessageClass.FILE_SIZE_LIMIT);
                else
                    objParam.SizeLimit = 1;

                // This one-element array is the argument list for the factory's CreateInstance
                // call. It also decides which overload is looked up.
                arrObject[0] = objParam;

                #region LOAD DLL FRom Rapath

                objWriter = LoadDllFromPathUsingReflection(p_strDllFullPathToLoad, arrObject);


                #endregion
               
                
            }
            catch (Exception)
            {

            }

            return objWriter;
        }

        /// <summary>
        /// Returns null when the file is missing or any load error occurs. Otherwise it scans the
        /// assembly's types and uses the first one that qualifies.
        /// </summary>
        private object LoadDllFromPathUsingReflection(string p_strDLLFullPathToLoad, object[] p_objParams)
        {
            Assembly dynamicAssembly = null;


            string p_strResult = string.Empty;
            object p_objReturn = null;

            try
            {

                if (!File.Exists(p_strDLLFullPathToLoad))
                {
                    return null;
                }

                dynamicAssembly = System.Reflection.Assembly.LoadFrom(p_strDLLFullPathToLoad);

                // GetTypes can throw when some types fail to load; the catch then returns null.
                Type[] objAssemblyTypeCollection = dynamicAssembly.GetTypes();
                foreach (Type objType in objAssemblyTypeCollection)
                {
                    // A type qualifies when it is a class, has an ancestor named IWriterFactory,
                    // and has an abstract direct base. Only the first match is used, even if its
                    // CreateInstance returns null.
                    if (objType.IsInterface == false && objType.IsClass == true)
                    {
                        if (checkBaseType(objType))
                        {
                            if (objType.BaseType != null && objType.BaseType.IsAbstract)
                            {
                                p_objReturn = process(objType, "CreateInstance", p_objParams);
                                return p_objReturn;
                            }


                        }


                    }



                }

            }
            catch (Exception)
            {

            }

            return p_objReturn;
        }

        /// <summary>
        /// Invokes the named method on a new instance of the type and returns the method's result.
        /// Any failure along the way yields null.
        /// </summary>
        private object process(Type p_Type, string p_MethodName, object[] p_ParameterForMethod)
        {
            Type[] types = null;
            System.Reflection.MethodInfo m = null;
            System.Reflection.ConstructorInfo ci = null;
            Type t = p_Type;

            object result = null;

            object classInstance = null;

            #region Process Method

            int i = 0;

            try
            {
                // GetUpperBound(0) + 1 equals the element count, so one Type slot exists per
                // argument.
                types = new Type[p_ParameterForMethod.GetUpperBound(0) + 1];

                foreach (object o in p_ParameterForMethod)
                {
                    try
                    {
                        // A null argument leaves its slot null. GetMethod then throws
                        // ArgumentNullException, and the result is null.
                        if (o != null)
                            types[i] = o.GetType();

                        i++;
                    }
                    catch (Exception e)
                    {

                    }

                }

                // Only a public method whose parameter types match the arguments' runtime types
                // exactly is found. A missing method leaves m null, and the Invoke below then
                // throws.
                m = t.GetMethod(p_MethodName, types);

                #region To Create Class Craete DOC Instance
                // The type needs a public parameterless constructor; without one ci is null and
                // invocation fails. A static method ignores the instance passed to Invoke.
                ci = t.GetConstructor(System.Type.EmptyTypes);
                classInstance = ci.Invoke(null);
                #endregion

                result = m.Invoke(classInstance, p_ParameterForMethod);

            }
            catch (Exception e)
            {

            }
            finally
            {
                m = null;
                ci = null;
                classInstance = null;
                t = null;
                types = null;

            }
            #endregion
            return result;
        }

        /// <summary>
        /// Walks up the base-type chain and returns true when an ancestor's simple name is exactly
        /// "IWriterFactory". The walk stops with false at a base named "object", compared
        /// case-insensitively. The type passed in is never tested itself. Example: Foo derives from
        /// Bar, which derives from IWriterFactory; Bar does not match, so the walk recurses and
        /// then finds IWriterFactory.
        /// </summary>
        private bool checkBaseType(Type p_type)
        {
            try
            {
                if (p_type != null)
                {
                    if (p_type.BaseType != null)
                    {
                        if (p_type.BaseType.Name.ToLower().CompareTo("object") != 0)
                        {
                            if (p_type.BaseType.Name.CompareTo("IWriterFactory") == 0)
                                return true;

                            return checkBaseType(p_type.BaseType);
                        }
                        else
                            return false;
                    }
                }
            }
            catch (Exception e)
            {

            }


            return false;
        }

        /// <summary>
        /// This method will write the mail mime to the eml destination path.
        /// </summary>
        /// <param name="ee"></param>
        /// <returns></returns>
        private bool WriteEntryAsEML(ref Events.WriterEvents.OnWriteEmailEntry ee)
        {
            // Returns true only after the MIME text has been written and the file closed. Any
            // exception returns false.
            bool bRetVal = false;
            StreamWriter objStreamWriter = null;

            try
            {
                // Paths longer than 230 characters keep the folder and shorten the file name to
                // its first 10 characters plus "SysTrimmedFile" and the original extension. For
                // example, "...\\abcdefghijklmnop.eml" becomes
                // "...\\abcdefghijSysTrimmedFile.eml". A file name of 10 characters or fewer is
                // kept as it is.
                if (ee.EML_WRITE_DESTINATION_PATH.Length > 230 && ee.EML_WRITE_DESTINATION_PATH.Substring(ee.EML_WRITE_DESTINATION_PATH.LastIndexOf(@"\") + 1).Length > 10)
                {
                    string strTrimmedPath = ee.EML_WRITE_DESTINATION_PATH.Substring(0, ee.EML_WRITE_DESTINATION_PATH.LastIndexOf(@"\"));
                    string strTrimmedFileName = ee.EML_WRITE_DESTINATION_PATH.Substring(ee.EML_WRITE_DESTINATION_PATH.LastIndexOf(@"\") + 1);
                    // The extension is taken from the last '.' in the whole path and kept on the
                    // shortened name.
                    string strExtension = ee.EML_WRITE_DESTINATION_PATH.Substring(ee.EML_WRITE_DESTINATION_PATH.LastIndexOf("."));
                    strTrimmedFileName = strTrimmedFileName.Substring(0, 10) + "SysTrimmedFile" + strExtension;
                    strTrimmedPath += @"\" + strTrimmedFileName;
                    // The second argument makes StreamWriter append. An existing file gains this
                    // MIME text at its end rather than being replaced, and a missing file is
                    // created.
                    objStreamWriter = new StreamWriter(strTrimmedPath, true);
                    // The shortened path is stored back, so the caller can see which file was
                    // actually written.
                    ee.EML_WRITE_DESTINATION_PATH = strTrimmedPath;
                }
                else
                {
                    objStreamWriter = new StreamWriter(ee.EML_WRITE_DESTINATION_PATH, true);
                }

                // WriteLine adds a line terminator after the MIME text.
                objStreamWriter.WriteLine(ee.OBJ_CHILKUT_MAIL.GetMime());
                objStreamWriter.Close();
                bRetVal = true;
            }
            catch (Exception)
            {
                return false;
            }

            return bRetVal;
        }

        /// <summary>
        /// This method has nothing to write and always reports success.
        /// </summary>
        /// <returns></returns>
        public bool WriteDocumentEntry()
        {
            // The method has no parameters and writes nothing, so every call returns true.
            return true ; 
        }

        /// <summary>
        /// This Method Will Taker A Ical Object And Write It To An ics file.
        /// </summary>
        /// <param name="p_objWriteCalenderEntry"> Class Which Holds Data To Write As ics.</param>
        internal void WriteCalenderEntry(Events.WriterEvents.OnWriteCalenderEntry p_objWriteCalenderEntry)
        {
            string p_strFileNamePath = string.Empty;
            string p_strDestinationPath=string.Empty;
            DDay.iCal.iCalendar objCalendar=null;
            string destinationPath=string.Empty ;
            int i=0 ; 

            try
            {
                p_strFileNamePath = p_objWriteCalenderEntry.FILE_NAME;
                p_strDestinationPath = p_objWriteCalenderEntry.DESTINATION_PATH;
                objCalendar = p_objWriteCalenderEntry.CAL_ENTRY_WRITE;
                DDay.iCal.Serialization.iCalendar.iCalendarSerializer objCalenderSerialiser = new DDay.iCal.Serialization.iCalendar.iCalendarSerializer();
                // The name is cleaned of path and wildcard characters and written back to
                // FILE_NAME, so the caller sees the cleaned name.
                String strFileNamePath = RemoveInvalidChar(p_strFileNamePath);
                String strBaseFileName = strFileNamePath;
                p_objWriteCalenderEntry.FILE_NAME = strFileNamePath;
                destinationPath = p_strDestinationPath;
                // A usable name shorter than 230 characters becomes destination\name.ics. An empty
                // name, or one of 230 characters or more, falls back to cal_Big_path.ics.
                if (!string.IsNullOrEmpty(strFileNamePath) && strFileNamePath.Length < 230) 
                    strFileNamePath = destinationPath + @"\" + strFileNamePath + ".ics";
                else  
                {
                    strFileNamePath = destinationPath + @"\" + "cal_Big_path" + ".ics";
                }

                // If the tested length goes over 244, the fixed cal_Big_path.ics name is used
                // instead and the truncation is logged.
                if ((destinationPath + @"\" + strFileNamePath).Length > 244)
                {
                    strFileNamePath = destinationPath + @"\" + "cal_Big_path" + ".ics";
                    m_objLogManager.Error("FileWriterManagerWriteCalenderEntry\n **********************longFilePath truncate**************************");
                }


                // Clashing names get "_0", "_1" and so on, added to the cleaned base name.
                // Example: if meeting.ics exists, meeting_0.ics is tried, then meeting_1.ics. In
                // the fallback branch i has already been incremented, so the first retry there is
                // cal_Big_path_1.ics.
                while (File.Exists(strFileNamePath))
                {
                    string strValue=strBaseFileName+"_"+i++ ;
                    strFileNamePath = strValue;
                    // FILE_NAME holds the chosen name without extension, even when a cal_Big_path
                    // fallback is used for the actual file.
                    p_objWriteCalenderEntry.FILE_NAME = strFileNamePath;
                    destinationPath = p_strDestinationPath;
                    if (!string.IsNullOrEmpty(strFileNamePath) && strFileNamePath.Length < 230)
                    {                        
                        strFileNamePath = destinationPath + @"\" + strFileNamePath + ".ics";
                    }
                    else
                    {
                        strFileNamePath = destinationPath + @"\" + "cal_Big_path_" + i + ".ics";
                    }

                    if ((destinationPath + @"\" + strFileNamePath).Length > 244)
                    {
                        strFileNamePath = destinationPath + @"\" + "cal_Big_path_" + i + ".ics";
                        m_objLogManager.Error("FileWriterManagerWriteCalenderEntry\n **********************longFilePath truncate**************************");
                    }
                }
                // The serializer writes the calendar to the chosen path. Failures are only logged,
                // and the void return gives the caller no signal.
                objCalenderSerialiser.Serialize(objCalendar, strFileNamePath);
                
            }
            catch (Exception objEx)
            {
                m_objLogManager.Error("FileWriterManagerWriteCalenderEntry"+objEx.Message+objEx.StackTrace+"\n");
                
            }
            finally
            {
                p_strFileNamePath = null;
                p_strDestinationPath = null ;
                objCalendar = null;
            }


        }

        /// <summary>
        /// This method will Create the MAilID sub Directory Only If it Does Not Exist
        /// </summary>
        /// <param name="p_ActiveDirectoryPath"></param>
        /// <param name="p_AppendPath"></param>
        /// <param name="p_newPath"></param>
        /// <returns></returns>
        private bool CreateOutPutFolder(string p_ActiveDirectoryPath, string p_AppendPath, ref string p_newPath)
        {
            try
            {
                // p_newPath is set before the check, so the caller gets the combined path even
                // when the method returns false.
                p_newPath = p_ActiveDirectoryPath + @"\" + p_AppendPath;
                if (Directory.Exists(p_newPath))
                {
                    // False covers both an existing folder and a failure to create one, so the
                    // result does not tell these cases apart.
                    return false;
                }

                Directory.CreateDirectory(p_newPath);

            }
            catch (Exception)
            {

                return false;
            }
            return true;


        }

        /// <summary>
        /// This method will remove the invalid char from the calender uid
        /// </summary>
        /// <param name="strString"></param>
        /// <returns></returns>
        public static string RemoveInvalidChar(string strString)
        {
            // Each of / \ : * ? " < > | becomes '_'. Example: "Team: Q1/Plan?" becomes "Team_
            // Q1_Plan_". Other characters, including control characters, are kept.
            try
            {
                if (strString.Contains("/"))
                {
                    strString = strString.Replace("/", "_");
                }
                if (strString.Contains(@"\"))
                {
                    strString = strString.Replace(@"\", "_");
                }
                if (strString.Contains(":"))
                {
                    strString = strString.Replace(":", "_");
                }
                if (strString.Contains("*"))
                {
                    strString = strString.Replace("*", "_");
                }
                if (strString.Contains("?"))
                {
                    strString = strString.Replace("?", "_");
                }
                if (strString.Contains("\""))
                {
                    strString = strString.Replace("\"", "_");
                }
                if (strString.Contains("<"))
                {
                    strString = strString.Replace("<", "_");
                }
                if (strString.Contains(">"))
                {
                    strString = strString.Replace(">", "_");
                }
                if (strString.Contains("|"))
                {
                    strString = strString.Replace("|", "_");
                }
                return strString;
            }
            catch (Exception e)
            {

            }
            // Reached only when the code above throws. A null argument makes the first Contains
            // throw, so a null input returns null.
            return null;

        }


    }
  
        #endregion
}
