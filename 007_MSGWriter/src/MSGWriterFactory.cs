namespace MSGWriter
{
    using TORTEZA.Writer;
    using TORTEZA.Writer.SysWriterCommon;

    /// <summary>
    /// Plug-in entry point that the host finds by its base class IWriterFactory; each call makes a
    /// new MSG writer for the destination folder p_strPath.
    /// </summary>
    public class MSGWriterFactory : IWriterFactory
    {
        public MSGWriterFactory()
        {
        }

        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            return new MSGWriterExecution(p_objCreateParam);
        }
    }
}
