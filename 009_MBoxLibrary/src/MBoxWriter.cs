/*
 * Builds an mbox file from EML files. The constructor opens the target and wraps it in a
 * BinaryWriter. Each AddMailFromPath call loads one EML through the Chilkat mail object and writes
 * a "From " separator line followed by the quoted MIME text. SaveMBox closes the stream, so it
 * must come after the last add. Failures are logged and also returned or exposed through
 * ErrorMessage rather than thrown.
 */
using System;
using log4net;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace MBoxLibrary
{
    #region Enumeration for MBox Opening Mode
    public enum MBoxMode
    {
        Create = 0,
        Append = 1
    }
    #endregion

    public class MBoxWriter
    {
        #region Private Members
        internal FileStream oMBoxFile = null;
        internal BinaryWriter oSW = null;
        private string sErrorMessage = string.Empty;
        #endregion

        #region Public Properties
        /// <summary>
        /// Get the Error Message 
        /// </summary>
        public string ErrorMessage { get { return sErrorMessage; } }
        #endregion

        #region Constructor : Opens the instance of a MBox File
        /// <summary>
        /// Opens the instance of a MBox File and prepare to write
        /// </summary>
        /// <param name="sMBoxFilePath">MBox File Path</param>
        /// <param name="oMode">MBox Opening Mode</param>
        public MBoxWriter(string sMBoxFilePath, MBoxMode oMode)
        {
            try
            {
                // An MBoxMode value outside the two defined members matches neither branch. The
                // stream then stays null, the BinaryWriter constructor throws, and oSW remains
                // null.
                if (oMode == MBoxMode.Create)
                    oMBoxFile = new FileStream(sMBoxFilePath, FileMode.Create);
                if (oMode == MBoxMode.Append)
                    oMBoxFile = new FileStream(sMBoxFilePath, FileMode.Append, FileAccess.Write);

                oSW = new BinaryWriter(oMBoxFile);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MBoxWriter  -> MBoxWriter()  :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }
        #endregion

        #region Public Functions : AddMailFromPath , SaveMBox

        /// <summary>
        /// Loads the EML File and writes it to the MBox File
        /// </summary>
        /// <param name="sEMLPath">EML File Path</param>
        /// <returns>String representing Error Message</returns>
        public string AddMailFromPath(string sEMLPath)
        {
            try
            {
                // Cleared first so that the returned text describes only this call.
                sErrorMessage = string.Empty;

                CHILKATMAILLib2.ChilkatEmail2 oMail = new CHILKATMAILLib2.ChilkatEmail2Class();

                int bSuccess = oMail.LoadEml(sEMLPath);

                // A zero result is treated as a failed load. Throwing sends Chilkat's error text
                // through the catch below, which makes it the return value.
                if (bSuccess == 0)
                {
                    throw new Exception(oMail.LastErrorText);
                }

                StringBuilder oFromLine = new StringBuilder("From ");

                // The separator holds the sender address, a three-letter weekday, a three-letter
                // month name (culture-dependent via "MMMM"), the day without padding, the time of
                // day, and the year.
                oFromLine = oFromLine.Append(oMail.FromAddress).Append(" ").Append(oMail.LocalDate.DayOfWeek.ToString().Substring(0, 3)).Append(" ");
                oFromLine = oFromLine.Append(oMail.LocalDate.ToString("MMMM").Substring(0, 3)).Append(" ").Append(oMail.LocalDate.Day).Append(" ").Append(oMail.LocalDate.TimeOfDay.ToString()).Append(" ").Append(oMail.LocalDate.Year);

                string sMail = oMail.GetMime();
                // Drops the final two characters of the MIME text, so that appending two CRLFs
                // below leaves a single blank line before the next separator. Text shorter than
                // two characters throws here.
                sMail = sMail.Substring(0, sMail.Length - 2);
                // Lines that begin with the separator word are quoted so readers do not split there.
                sMail = sMail.Replace("\nFrom ", "\n>From ");

                string sString = oFromLine.ToString() + "\r\n" + sMail + "\r\n" + "\r\n";

                // The text is encoded to bytes because BinaryWriter.Write(string) would add a
                // length prefix, while Write(byte[]) writes only the raw bytes.
                byte[] bytes = Encoding.UTF8.GetBytes(sString);
                oSW.Write(bytes);
            }
            catch (Exception objException)
            {
                sErrorMessage = objException.Message;
                m_objLogFile.Error("MBoxWriter  -> AddMailFromPath()  :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }

            return sErrorMessage;
        }

        /// <summary>
        /// Saves the MBx File
        /// </summary>
        public void SaveMBox()
        {
            try
            {
                // Closing releases the file. Any later AddMailFromPath call fails on the closed
                // stream and returns that error.
                if (oMBoxFile != null)
                    oMBoxFile.Close();
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MBoxWriter  -> SaveMBox()  :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }
        #endregion
        static ILog m_objLogFile = LogManager.GetLogger("MBoxLibrary");

    }
}
