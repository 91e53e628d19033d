namespace MailBackup.Common
{
    /// <summary>
    /// Objects shared by every class for reporting. The logger is created by the static
    /// initializer, so it exists before the first catch block uses it.
    /// </summary>
    public static class MessageConst
    {
        public static Logger.ExceptionLogger m_ExceptionLogger = new Logger.ExceptionLogger("MailBackup");
    }
}
