/*
 * Describes an output file to write for a user: its file name, destination path and output mail
 * store type. Unlike the other event data types here it does not derive from EventArgs, and every
 * property can be reassigned after construction.
 */
using DataSourceCommon;

namespace GoogleMailDownloaderDataSource.Events.WriterEvents
{
    public class OnWriteOutputFileFromUserName
    {
        private string m_strFileName;
        private string m_strDestinationPath;
        private OUTPUT_MAILSTORE_TYPE m_enmOutPutFileType;

        /// <summary>
        /// Takes the output type as an OUTPUT_MAILSTORE_TYPE value despite the parameter's p_str
        /// prefix, and keeps all three arguments as given.
        /// </summary>
        public OnWriteOutputFileFromUserName(string p_strFileName, string p_strDestinationPath, OUTPUT_MAILSTORE_TYPE p_strOutPutFileType)
        {
            m_strFileName = string.Empty;
            m_strDestinationPath = string.Empty;
            m_enmOutPutFileType = OUTPUT_MAILSTORE_TYPE.SUPPORT_FORMATS;
            m_strFileName = p_strFileName;
            m_strDestinationPath = p_strDestinationPath;
            m_enmOutPutFileType = p_strOutPutFileType;
        }

        public string FILE_NAME
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }

        public string DESTINATION_PATH
        {
            get { return m_strDestinationPath; }
            set { m_strDestinationPath = value; }
        }

        public OUTPUT_MAILSTORE_TYPE OUTPUT_FILE_TYPE
        {
            get { return m_enmOutPutFileType; }
            set { m_enmOutPutFileType = value; }
        }
    }
}
