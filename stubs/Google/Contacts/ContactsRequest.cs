// Stand-in for Google.Contacts.ContactsRequest (GData Contacts API): the contacts of the signed-in
// account, one per vCard of <root>/<email>/contacts (see LocalAccounts), and its one group "My Contacts".
using System.Collections.Generic;
using System.Linq;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.Contacts
{
    public class ContactsRequest
    {
        private readonly RequestSettings m_Settings;

        public ContactsRequest(RequestSettings p_Settings)
        {
            m_Settings = p_Settings;
        }

        /// <summary>The contacts of the account the settings' token was issued for (p_User is that account).</summary>
        public Feed<Contact> GetContacts(string p_User)
        {
            List<Contact> lstContacts = new List<Contact>();
            foreach (KeyValuePair<string, List<VCards.Property>> objCard in VCards.Read(LocalAccounts.FolderOfToken(m_Settings.AccessToken)))
            {
                VCards.Property objName = objCard.Value.FirstOrDefault(p => p.Name == "FN");
                VCards.Property objEmail = objCard.Value.FirstOrDefault(p => p.Name == "EMAIL" && p.Is("PREF")) ?? objCard.Value.FirstOrDefault(p => p.Name == "EMAIL");
                lstContacts.Add(new Contact
                {
                    Id = objCard.Key,
                    Name = objName == null ? null : new Name { FullName = VCards.Unescape(objName.Value) },
                    PrimaryEmail = objEmail == null ? null : new EMail { Address = VCards.Unescape(objEmail.Value) }
                });
            }
            return new Feed<Contact>(lstContacts) { AutoPaging = m_Settings.AutoPaging };
        }

        public Feed<Group> GetGroups(string p_User)
        {
            LocalAccounts.FolderOfToken(m_Settings.AccessToken); // throws unless signed in
            return new Feed<Group>(new List<Group> { new Group() }) { AutoPaging = m_Settings.AutoPaging };
        }
    }
}
