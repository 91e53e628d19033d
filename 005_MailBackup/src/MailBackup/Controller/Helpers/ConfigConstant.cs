/*
 * Holds process-wide static activation, order, certificate and product values, readable and
 * writable anywhere in this assembly.
 */
namespace MailBackup.Controller.Helpers
{
    public static class ConfigConstant
    {
        internal static string ActivationCode = "";
        internal static string OrderNumber = "";
        internal static long certserialnumber = 0;
        internal static long OrderId = 0;
        internal static string ProductId = "";
    }
}
