namespace MailBackup.Common
{
    /// <summary>
    /// Backup file format; the value is stored in the History table, and the names are
    /// compared as text ("EML", "MSG") and used as file extensions.
    /// </summary>
    public enum ExportType
    {
        EML = 1,
        PST = 2,
        MSG = 3,
        PDF = 4,
        MBOX = 5
    }
}
