// Stands in for the maker's mail library TORTEZA.AWSMail (SendMailClass, which sends the
// registration mails of 010 MidaTix): hands the message to System.Net.Mail.SmtpClient, whose
// delivery the program's settings direct (<system.net><mailSettings><smtp>: an SMTP server, or
// a pickup folder as in runs and tests).
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;

namespace TORTEZA.AWSMail
{
    public class SendMailClass
    {
        /// <summary>
        /// Sends the message as the <smtp> settings say (read here too, as Mono's SmtpClient leaves
        /// them unread); p_strAccount (the sending account of the maker's library) picks nothing
        /// here. A pickup folder that is missing is made first. Failures are thrown.
        /// </summary>
        public bool SendMail(MailMessage p_Message, string p_strAccount)
        {
            SmtpSection l_Settings = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
            using (SmtpClient l_Client = new SmtpClient())
            {
                if (l_Settings != null && l_Settings.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    l_Client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    l_Client.PickupDirectoryLocation = l_Settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    Directory.CreateDirectory(l_Client.PickupDirectoryLocation);
                }
                else if (l_Settings != null && !string.IsNullOrEmpty(l_Settings.Network.Host))
                {
                    l_Client.Host = l_Settings.Network.Host;
                    l_Client.Port = l_Settings.Network.Port;
                    l_Client.EnableSsl = l_Settings.Network.EnableSsl;
                    if (!string.IsNullOrEmpty(l_Settings.Network.UserName))
                        l_Client.Credentials = new NetworkCredential(l_Settings.Network.UserName, l_Settings.Network.Password);
                }
                l_Client.Send(p_Message);
            }
            return true;
        }
    }
}
