// Stand-in for the Chilkat IMAP component (Chilkat.Imap), which can't be had here.
// Its members are given over MailKit as the GMailBackup jobs come to call them.
namespace Chilkat
{
    public class Imap
    {
    }
}
