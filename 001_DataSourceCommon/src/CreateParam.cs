/*
 * Passes a source path, destination path, file type string, deserialise file path and an optional
 * session object together as one argument.
 */
namespace DataSourceCommon
{
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
        public string m_strFileType;
        public string m_strDeSerialiseFilePath;
        /// <summary>
        /// Typed as object so any session type fits; readers must cast it back to the type they
        /// expect.
        /// </summary>
        public object m_objSession ;
        /// <summary>
        /// All fields stay null until assigned.
        /// </summary>
        public CreateParam() { }
        /// <summary>
        /// This overload leaves m_objSession null; use the five-argument overload when a session
        /// must travel with the paths.
        /// </summary>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath,
                            string p_strFileType, string p_strDeSerialiseFilePath)
        {
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
        }
        public CreateParam(string p_strSourcePath, string p_strDestinationPath,
                            string p_strFileType, string p_strDeSerialiseFilePath,object p_objSession)
        {
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
            m_objSession = p_objSession;
        }

    }
}
