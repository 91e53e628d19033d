/*
 * Plain data holders for a source tree: ClsFile and ClsFolder carry names, IDs, parent links and
 * paths as strings, and ClsFolderCompletion pairs a folder ID of any type with an unsigned item
 * count. None of these types validates or links its values; callers fill the public fields
 * directly or through the constructors.
 */
using System;

namespace DataSourceCommon
{
    public class ClsFolderCompletion
    {
        public object m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }

    public class ClsFile
    {
        public string m_strFileName;
        public string m_parentFolderID;
        public string m_ParentfolderPath;
        public string m_objFileID;
        public Int64  m_objFileSize;

        public ClsFile()
        {
        }

        /// <summary>
        /// The last parameter has the same name as the field, so the field must be reached through
        /// this; a plain assignment would copy the parameter onto itself and leave the size at 0.
        /// </summary>
        public ClsFile(string p_objFileID, string p_strFileName, string p_parentFolderID, string p_strParentFolderPath, Int64 m_objFileSize)
        {
            m_strFileName = p_strFileName;
            m_parentFolderID = p_parentFolderID;
            m_ParentfolderPath = p_strParentFolderPath;
            m_objFileID = p_objFileID;
            this.m_objFileSize = m_objFileSize;
        }
    }

    public class ClsFolder
    {
        public string m_strFolderName;
        public string m_parentFolderID;
        public string m_folderPath;
        public string m_objFolderID;

        /// <summary>
        /// Only the name gets a default here; the IDs, parent ID and path stay null until assigned.
        /// </summary>
        public ClsFolder()
        {
            m_strFolderName = string.Empty;
        }
        /// <summary>
        /// This constructor does not set m_folderPath, so it stays null until a caller assigns it.
        /// </summary>
        public ClsFolder(string p_objFolderID,
                                string p_strMailboxName, string p_parentFolderID, string p_strFolderName)
        {
            m_objFolderID = p_objFolderID;
            m_parentFolderID = p_parentFolderID;
            m_strFolderName = p_strFolderName;
        }
    }
}
