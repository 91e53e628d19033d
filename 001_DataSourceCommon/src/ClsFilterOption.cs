/*
 * Holds the options that shape a copy run: four date bounds, flags for permissions, overwriting,
 * dates, size, hierarchy, root folder and folder metadata, and an include/exclude file-type
 * filter. The constructor puts every date at DateTime.MinValue and every flag at false, so a new
 * instance starts with all options off and no usable date bound.
 */
using System;
using System.Collections;

namespace DataSourceCommon
{
    public class ClsFilterOption
    {
        #region Variables
        ArrayList m_ArrFileExtArray;
        #endregion

        #region Public
        //if date before or equal to DateTime(0001, 01, 01) then not valid
        public ClsFilterOption()
        {
            ObjDateCreatedTo = DateTime.MinValue;
            ObjDateCreatedFrom = DateTime.MinValue;
            ObjDateModifiedTo = DateTime.MinValue;
            ObjDateModifiedFrom = DateTime.MinValue;

            bMigratePermissions = false;
            bOverwriteExistingFile = false;
            bMaintainDates = false;
            bMaintainFileSize = false;
            bMaintainFolderHierarchy = false;
            bCreateRootFolder = false;
            bAddFolderPathAsMetadata = false;
            bAddFolderNameAsMetadata = false;
            bFileTypeFilter = false;
            bIncludeFileType = false;
            bExcludeFileType = false;
            // This private list is separate from the public ExcludeTheseFileTypes field, which the
            // constructor does not touch, so that field keeps its default null until a caller
            // assigns a list.
            m_ArrFileExtArray = null;
        }
        public DateTime ObjDateCreatedTo;
        public DateTime ObjDateCreatedFrom;
        public DateTime ObjDateModifiedTo;
        public DateTime ObjDateModifiedFrom;
        public bool bMigratePermissions;
        public bool bOverwriteExistingFile;
        public bool bMaintainDates;
        public bool bMaintainFileSize;
        public bool bMaintainFolderHierarchy;
        public bool bCreateRootFolder;
        public bool bAddFolderPathAsMetadata;
        public bool bAddFolderNameAsMetadata;
        //file type filter
        public bool bFileTypeFilter;
        public bool bIncludeFileType;
        public bool bExcludeFileType;
        //array
        public ArrayList ExcludeTheseFileTypes;
        #endregion
    }
}
