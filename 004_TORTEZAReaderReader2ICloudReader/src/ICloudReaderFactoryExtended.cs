using TORTEZA;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader.Reader2.ICloudReader
{
    /// <summary>
    /// Factory for ICloudReader objects.
    /// </summary>
    public abstract class ICloudReaderFactoryExtended : IReaderFactory2
    {
        /// <summary>
        /// Creates a new ICloudReader object according to the supplied parameters.
        /// </summary>
        /// <param name="p_objCreateInstanceParams">Data container for parameters passed to CreateInstance.</param>
        /// <param name="p_strkey">Key unique to this extraction on this machine. If none, pass null.</param>
        /// <returns>The newly created ICloudReader object.</returns>
        public abstract ICloudReaderExtended CreateInstance(CreateCloudParams p_objCreateInstanceParams, string p_strkey);
    }
}
