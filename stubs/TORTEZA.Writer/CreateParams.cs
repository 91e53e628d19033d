// Stands in for the item and report types of the maker's TORTEZA.Writer library.
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// One item to write and where it goes.
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
        public string DestinationFolderPath;
        public string DestinationFileNameWithoutExtension;
        /// <summary>Folder to fall back to when the full path is too long.</summary>
        public string ShortFolderPath;
        public string TempStorageFolderPath;
        public PDFSettings pdfPageDetails;
        /// <summary>Style sheet (.css) for the HTML a writer makes of an item; none when empty.</summary>
        public string CssStyleSheetFilePath;
    }

    public enum ItemType
    {
        MAIL,
        /// <summary>The same kind as MAIL; both names are used for a mail.</summary>
        Message = MAIL
    }

    /// <summary>
    /// An item a writer has written or failed to write.
    /// </summary>
    public class ItemInfo
    {
        public ItemType Type;
        public string Subject;
        public string FolderPath;
        /// <summary>Path of the written file.</summary>
        public string EmlPath;
        public string ReaderID;
        /// <summary>MailID.GetUniqueID() of the mail.</summary>
        public string ExportedEntryID;
    }

    /// <summary>
    /// A file saved under another name than asked for.
    /// </summary>
    public class ExportFileInfo
    {
        public string OriginalFileName;
        public string ChangedFileName;
    }
}
