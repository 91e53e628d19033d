namespace MailBackup.Common
{
    /// <summary>
    /// The application's registration with Google's sign-in (OAuth client).
    /// </summary>
    public static class GoogleAccountCredentials
    {
        public static string ApplicationName = "MailBackup";
        public static string ClientID = "MailBackup";
        public static string ClientSecret = string.Empty;
    }
}
