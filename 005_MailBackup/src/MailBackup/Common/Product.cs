namespace MailBackup.Common
{
    /// <summary>
    /// The product this build is, chosen from the product title in the settings.
    /// </summary>
    public enum Product
    {
        GmailBackup,
        SingleUserGoogleApps,
        YahooBackup,
        HotMailBackup
    }
}
