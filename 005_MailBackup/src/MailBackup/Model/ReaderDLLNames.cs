namespace MailBackup.Model
{
    /// <summary>
    /// Reader plug-ins by the Name they have in XML\SYSReaderDLLPaths.xml; ToString() is the key
    /// of the loaded reader list.
    /// </summary>
    internal enum ReaderDLLNames
    {
        WebMailReader,
        oauthWebMailReader
    }
}
