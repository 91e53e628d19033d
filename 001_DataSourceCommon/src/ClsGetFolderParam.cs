namespace DataSourceCommon
{
    /// <summary>
    /// Describes which source folder to enumerate and with what filter.
    /// </summary>
    public class ClsGetFolderParam
    {
        public ClsFilterOption m_objFilterOption;

        #region Variables
        private string m_strSrcParentFolderPath; // Parent folder to the files that we need to copy.
        /// <summary>
        /// When true only the named folder is read, not its subfolders.
        /// </summary>
        private bool m_bGetOnlyFirstLevel; // Should copy only the given folder 'strSrcFolderPath' data
        private string m_strSrcFolderID;
        #endregion

        /// <summary>
        /// The property name differs from its backing field; both refer to the parent folder path.
        /// </summary>
        public string m_strSrcFolderPath
        {
            get { return m_strSrcParentFolderPath; }
            set { m_strSrcParentFolderPath = value; }
        }

        public bool m_getOnlyFirstLevel
        {
            get { return m_bGetOnlyFirstLevel; }
            set { m_bGetOnlyFirstLevel = value; }
        }

        public string m_guidSrcFolderID
        {
            get { return m_strSrcFolderID; }
            set { m_strSrcFolderID = value; }
        }
    }
}
