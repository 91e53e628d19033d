// Stand-in for Google.Contacts.Contact and Group: a GData contact and contact group.
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Google.Contacts
{
    public class Contact
    {
        public string Id { get; set; }
        public Name Name { get; set; }
        public EMail PrimaryEmail { get; set; }
    }

    public class Group
    {
        public GroupEntry GroupEntry { get; } = new GroupEntry();
    }
}
