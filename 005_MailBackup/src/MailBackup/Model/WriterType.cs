namespace MailBackup.Model
{
    /// <summary>
    /// Output formats of an incremental backup; each keeps its own table of saved UIDs.
    /// </summary>
    internal enum WriterType
    {
        EML,
        MBOX,
        MSG,
        PST,
        PDF
    }
}
