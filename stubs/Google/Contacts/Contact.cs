// Stand-in for Google.Contacts.Contact and Group: a GData contact and contact group.
using System;
using System.Collections.Generic;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Google.Contacts
{
    public class Contact
    {
        public string Id { get; set; }
        public Name Name { get; set; }
        public EMail PrimaryEmail { get; set; }
        /// <summary>The FN of the card.</summary>
        public string Title { get; set; }
        /// <summary>The NOTE of the card.</summary>
        public string Content { get; set; }
        public List<EMail> Emails { get; } = new List<EMail>();
        public List<IMAddress> IMs { get; } = new List<IMAddress>();
        public List<PhoneNumber> Phonenumbers { get; } = new List<PhoneNumber>();
        public List<Organization> Organizations { get; } = new List<Organization>();
        public List<StructuredPostalAddress> PostalAddresses { get; } = new List<StructuredPostalAddress>();
        public ContactEntry ContactEntry { get; } = new ContactEntry();
        /// <summary>Set when the contact has a photo, which PhotoUri serves.</summary>
        public string PhotoEtag { get; set; }
        public Uri PhotoUri { get; set; }
    }

    public class Group
    {
        public GroupEntry GroupEntry { get; } = new GroupEntry();
    }
}
