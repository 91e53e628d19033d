namespace MailBackup.Common
{
    /// <summary>
    /// The screens the Navigator shows; the names are also the keys of its view table.
    /// </summary>
    public enum ViewNames
    {
        SysFrmLoginInfo,
        SysFrmBackupOption,
        SysFrmBackupProgress,
        SysFrmBackupHistory,
        SysFrmThrottlingOption,
        SysFrmAboutUs
    }
}
