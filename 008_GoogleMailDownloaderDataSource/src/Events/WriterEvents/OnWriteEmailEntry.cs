using DataSourceCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace GoogleMailDownloaderDataSource.Events.WriterEvents
{
    /// <summary>
    /// One mail to write: its EML file path, the mail, the output format and, for the writer
    /// plug-ins, its folder and the item to add.
    /// </summary>
    public class OnWriteEmailEntry
    {
        public OnWriteEmailEntry(Chilkat.Email p_objMail, string p_strEmlPath, OUTPUT_MAILSTORE_TYPE p_enmFormat)
        {
            OBJ_CHILKUT_MAIL = p_objMail;
            EML_WRITE_DESTINATION_PATH = p_strEmlPath;
            EML_FORMAT = p_enmFormat;
        }

        public Chilkat.Email OBJ_CHILKUT_MAIL { get; set; }
        public string EML_WRITE_DESTINATION_PATH { get; set; }
        public OUTPUT_MAILSTORE_TYPE EML_FORMAT { get; private set; }
        public Folder SYS_FOLDER { get; set; }
        public CreateParams CREATE_PARAMS_FOR_SINGLE_ITEM { get; set; }
        public GenericMessageItem[] GENERIC_ITEM_COLLECTION { get; set; }
        public CreateParams[] CREATE_PARAMS_ITEM_COLLECTION { get; set; }
    }
}
