// Stand-in for Google.GData.Contacts.GroupEntry: the feed entry of a contact group (read but not used).
namespace Google.GData.Contacts
{
    public class GroupEntry
    {
    }
}
