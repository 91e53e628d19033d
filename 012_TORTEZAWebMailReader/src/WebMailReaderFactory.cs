using TORTEZA.Reader.Reader2.ICloudReader;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// Makes the readers of WebMailReader.dll (the class that XML\SYSReaderDLLPaths.xml names).
    /// </summary>
    public class WebMailReaderFactory : ICloudReaderFactoryExtended
    {
        /// <summary>A reader for the account in p_objCreateInstanceParams; p_strkey is not used.</summary>
        public override ICloudReaderExtended CreateInstance(CreateCloudParams p_objCreateInstanceParams, string p_strkey)
        {
            return new WebMailCloudReader(p_objCreateInstanceParams);
        }

        /// <summary>A reader resumed from p_objCreateInstanceParams.m_strDeSerialiseFilePath.</summary>
        public ICloudReaderExtended CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            return new WebMailCloudReader(p_objCreateInstanceParams);
        }
    }
}
