// Stands in for the writer contract of the maker's TORTEZA.Writer library: the writer plug-ins
// (MBOX, MSG, PST, PDF) implement IWriter and are made by a class derived from IWriterFactory.
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    public delegate void ExportSuccess(ItemInfo p_objItemInfo);
    public delegate void ExportFailure(ItemInfo p_objItemInfo);
    public delegate void ExportFileNameChanged(ExportFileInfo p_objExportFileInfo);

    public interface IWriter
    {
        event ExportSuccess OnExportSuccess;
        event ExportFailure OnExportFailure;
        /// <summary>Raised when an item is saved under another name than asked for.</summary>
        event ExportFileNameChanged onExportFileNameChanged;

        /// <summary>Go on with the next item when the destination disk is full.</summary>
        bool DiskFullContinue { get; set; }

        void AddFolder(Folder p_objFolder);

        /// <summary>
        /// Writes p_objCreateParams.objGenericMsgItem into p_objFolder; true when it was written.
        /// </summary>
        bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams);

        /// <summary>Closes the output.</summary>
        void Release();
    }

    /// <summary>
    /// The factory class of a writer plug-in; the host finds it by this base and calls
    /// CreateInstance.
    /// </summary>
    public abstract class IWriterFactory
    {
        public abstract IWriter CreateInstance(CreateWriterParams p_objCreateParam);
    }
}
