/*
 * Opens an existing mbox file read-only and wraps it in a StreamReader for other code in the
 * assembly to use. Open failures are logged, not thrown, so both fields stay null and callers must
 * check them.
 */
using System;
using log4net;
using System.IO;
using System.Collections.Generic;

namespace MBoxLibrary
{
    class MBoxReader
    {
        #region Private Members
        internal FileStream oMBoxFile = null;
        internal StreamReader oReader = null;
        #endregion

        #region Constructor : Opens the instance of a MBox File
        /// <summary>
        /// Opens the instance of a MBox File and prepare to read
        /// </summary>
        /// <param name="sMBoxFilePath">MBox File Path</param>
        public MBoxReader(string sMBoxFilePath)
        {
            try
            {
                // FileMode.Open requires the file to exist already. If it does not, the exception
                // skips the reader setup and is only logged.
                oMBoxFile = new FileStream(sMBoxFilePath, FileMode.Open, FileAccess.Read);
                oReader = new StreamReader(oMBoxFile);
            }
            catch (Exception objException)
            {
                m_objLogFile.Error("MBoxWriter  -> MBoxWriter()  :: " + objException.Message);
                m_objLogFile.Error("Stack Strace :: " + objException.StackTrace);
            }
        }
        #endregion

        static ILog m_objLogFile = LogManager.GetLogger("MBoxLibrary");
    }
}
