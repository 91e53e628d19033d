/*
 * Groups what a file listing request needs: the filter options, the source credentials, the Gmail
 * download options, the source folder path, the parent folder ID, and a flag for staying at the
 * first level.
 */
namespace DataSourceCommon
{
    public class ClsGetFileParam
    {
        /// <summary>
        /// These three references start null and nothing here creates them, so a caller must assign
        /// each one it uses.
        /// </summary>
        public ClsFilterOption m_objFilterOption;
        public ClsSourceCredentials m_objSourceCredentials;
        public ClsGMailDownLoadOptions m_objGMailDownLoadOptions;
        #region Variables
        private string m_strFolderPath; // Parent folder to the files that we need to copy.
        private bool m_bGetOnlyFirstLevel; // Should copy only the given folder 'strSrcFolderPath' data
        private string m_strSrcParentFolderID;
        #endregion

        public string m_strSrcFolderPath
        {
            get { return m_strFolderPath; }
            set { m_strFolderPath = value; }
        }

        /// <summary>
        /// A public property despite its m_ prefix; it defaults to false until set.
        /// </summary>
        public bool m_getOnlyFirstLevel
        {
            get { return m_bGetOnlyFirstLevel; }
            set { m_bGetOnlyFirstLevel = value; }
        }

        public string m_SrcParentFolderID
        {
            get { return m_strSrcParentFolderID; }
            set { m_strSrcParentFolderID = value; }
        }
    }
}
