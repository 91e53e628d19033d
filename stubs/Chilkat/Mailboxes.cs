// Stand-in for Chilkat.Mailboxes, the list of mailbox names that Chilkat.Imap hands back.
namespace Chilkat
{
    public class Mailboxes
    {
    }
}
