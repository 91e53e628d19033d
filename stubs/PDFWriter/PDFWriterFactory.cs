// Stands in for the maker's PDF writer plug-in (named PDF in XML\Writer.xml): the factory class
// that MailBackup's WritingManager finds by its IWriterFactory base and calls CreateInstance on.
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace PDFWriter
{
    public class PDFWriterFactory : IWriterFactory
    {
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            return new PDFFileWriter(p_objCreateParam);
        }
    }
}
