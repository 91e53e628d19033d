// Stands in for TORTEZA.Writer.SysWriterCommon of the maker's TORTEZA.Writer library: the
// parameters a writer is created with.
namespace TORTEZA.Writer.SysWriterCommon
{
    public enum Mode
    {
        CREATE,
        APPEND,
        /// <summary>Open the output at the path as it is (the Gmail data source's writers).</summary>
        Folder
    }

    public class CreateWriterParams
    {
        public Mode objMode;
        /// <summary>The output file (PST, MBOX, PDF) or folder (MSG).</summary>
        public string p_strPath;
        /// <summary>Largest output file in bytes; 0 for no limit.</summary>
        public long SizeLimit;
    }

    /// <summary>
    /// Page layout for the PDF writer: sizes and margins as text, e.g. "Letter", "2.0",
    /// "Landscape".
    /// </summary>
    public class PDFSettings
    {
        public string Paper_Size;
        public string Paper_Orientation;
        public string Top_Margin;
        public string Bottom_Margin;
        public string Left_Margin;
        public string Right_Margin;
    }
}
