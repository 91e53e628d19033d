/*
 * Supplies a writer factory whose CreateInstance returns a new MboxWriterExecution, built from the
 * caller's creation parameters and typed only as IWriter.
 */
using System.Runtime.CompilerServices;
using TORTEZA.Logger;
using TORTEZA.Writer;
using TORTEZA.Writer.Message;
using TORTEZA.Writer.SysWriterCommon;
namespace TORTEZA.MboxWriter
{
	public class MboxWriterFactory : TORTEZA.Writer.IWriterFactory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MboxWriterFactory()
			: base()
		{
		}
		/**
		 * Creates new MboxWriter.
		 * @param p_objCreateParam constructor parameters
		 * @return created object
		 */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
		{
			IWriter m_objWriter = null;
			// Each call builds a fresh instance, with the parameters passed unchanged to its
			// constructor.
			m_objWriter = new MboxWriterExecution(p_objCreateParam);
			return m_objWriter;
		}
	}
}
