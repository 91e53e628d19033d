using System.Runtime.CompilerServices;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    /// <summary>
    /// Plug-in entry point for the PST export (table entries "PST" and "REDEMPTION"): each call
    /// makes a writer for the store named in the parameters.
    /// </summary>
    public class PSTWriterFactory : IWriterFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            return new RedemptionWriter(p_objCreateParam);
        }
    }
}
