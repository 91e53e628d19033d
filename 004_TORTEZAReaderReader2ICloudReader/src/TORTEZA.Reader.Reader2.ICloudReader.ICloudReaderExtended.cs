using System;


namespace TORTEZA.Reader.Reader2.ICloudReader
{
    /// <summary>
    /// The ICloudReader interface describes the methods and properties
    /// that any ICloudReader2 implementation must contain.  
    /// </summary>
    public interface ICloudReaderExtended : ICloudReader
    {
        /// <summary>
        /// Event called when the OnSetupForEmailDownload method is called.  It is expected that
        /// you would respond to this event to create the list of U@TORTEZA.Reader.Reader2.ICloudReader.ICloudReader2.UIDforExtraction(
        /// System.String) method calls with the UIDs of the emails already downloaded in the extraciton's cache.
        /// </summary>
        event GetDownloadedUIDListForFolder eGetDownloadedUIDListForFolder;
    }
}
