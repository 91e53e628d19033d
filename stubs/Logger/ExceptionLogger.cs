// Stands in for the maker's Logger library (Logger.ExceptionLogger): appends error and
// information lines to ExceptionLog.txt beside the program.
using System;
using System.IO;

namespace Logger
{
    public class ExceptionLogger
    {
        private static readonly object m_Lock = new object();
        private static readonly string m_strLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionLog.txt");
        private readonly string m_strSource;

        public ExceptionLogger() : this(null) { }

        public ExceptionLogger(string p_strClassName)
        {
            m_strSource = p_strClassName;
        }

        public void LogError(string p_strClassName, string p_strMethodName, Exception p_Ex)
        {
            Write("ERROR", p_strClassName, p_strMethodName, null, p_Ex);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            Write("ERROR", p_strClassName, p_strMethodName, p_strMessage, null);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage, Exception p_Ex)
        {
            Write("ERROR", p_strClassName, p_strMethodName, p_strMessage, p_Ex);
        }

        public void LogInformation(string p_strMessage)
        {
            Write("INFO", m_strSource, null, p_strMessage, null);
        }

        private void Write(string p_strLevel, string p_strClassName, string p_strMethodName, string p_strMessage, Exception p_Ex)
        {
            try
            {
                string l_strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + p_strLevel + " "
                    + (p_strClassName ?? m_strSource) + (p_strMethodName == null ? "" : "::" + p_strMethodName)
                    + (p_strMessage == null ? "" : " " + p_strMessage)
                    + (p_Ex == null ? "" : " " + p_Ex.GetType().Name + ": " + p_Ex.Message + Environment.NewLine + p_Ex.StackTrace)
                    + Environment.NewLine;
                lock (m_Lock)
                {
                    File.AppendAllText(m_strLogFile, l_strLine);
                }
            }
            catch (Exception)
            {
                // Logging must never break the caller.
            }
        }
    }
}
