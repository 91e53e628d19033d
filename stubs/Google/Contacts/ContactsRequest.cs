// Stand-in for Google.Contacts.ContactsRequest (GData Contacts API): the contacts of the signed-in
// account, one per vCard of <root>/<email>/contacts (see LocalAccounts), and its one group "My Contacts".
// A card's N, EMAIL, X-GOOGLE-TALK (and the other X-... chat addresses), TEL, ORG, TITLE, ADR, BDAY,
// NICKNAME, NOTE, URL, ANNIVERSARY and PHOTO fill the contact's GData fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.GData.Client;
using Google.GData.Contacts;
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
                lstContacts.Add(Fill(new Contact
                {
                    Id = objCard.Key,
                    Name = objName == null ? null : new Name { FullName = VCards.Unescape(objName.Value) },
                    PrimaryEmail = objEmail == null ? null : new EMail { Address = VCards.Unescape(objEmail.Value) }
                }, objCard.Value, Path.GetFileName(LocalAccounts.FolderOfToken(m_Settings.AccessToken))));
            }
            // The whole list sits in this one feed, so AutoPaging changes nothing here, while the
            // real feed fetches further pages from the server.
            return new Feed<Contact>(lstContacts) { AutoPaging = m_Settings.AutoPaging };
        }

        /// <summary>The contacts of the account the settings signed in to.</summary>
        public Feed<Contact> GetContacts()
        {
            return GetContacts(null);
        }

        /// <summary>A later chunk of a feed: the feeds come whole, so it holds nothing.</summary>
        public Feed<T> Get<T>(FeedQuery p_Query)
        {
            LocalAccounts.FolderOfToken(m_Settings.AccessToken); // throws unless signed in
            return new Feed<T>(new List<T>());
        }

        private static readonly string[][] s_PhoneTypes = { new[] { "FAX", "WORK", "work_fax" }, new[] { "FAX", "HOME", "home_fax" }, new[] { "FAX", "FAX", "other_fax" },
            new[] { "CELL", "CELL", "mobile" }, new[] { "PAGER", "PAGER", "pager" }, new[] { "X-GOOGLE-VOICE", "X-GOOGLE-VOICE", "grandcentral" },
            new[] { "WORK", "WORK", "work" }, new[] { "HOME", "HOME", "home" } };

        private static Contact Fill(Contact p_Contact, List<VCards.Property> p_Card, string p_Email)
        {
            string strRel = "http://schemas.google.com/g/2005#";
            foreach (VCards.Property objProperty in p_Card)
            {
                string[] arrParts = objProperty.Parts();
                string strKind = objProperty.Is("WORK") ? "work" : objProperty.Is("HOME") ? "home" : "other";
                switch (objProperty.Name)
                {
                    case "FN": p_Contact.Title = arrParts[0]; break;
                    case "N":
                        p_Contact.Name = p_Contact.Name ?? new Name();
                        string[] arrName = arrParts.Concat(new string[5]).ToArray();
                        p_Contact.Name.FamilyName = arrName[0]; p_Contact.Name.GivenName = arrName[1]; p_Contact.Name.AdditionalName = arrName[2];
                        p_Contact.Name.NamePrefix = arrName[3]; p_Contact.Name.NameSuffix = arrName[4];
                        break;
                    // Emails get only an address; there is no rel or primary flag as in the real
                    // GData feed.
                    case "EMAIL": p_Contact.Emails.Add(new EMail { Address = arrParts[0] }); break;
                    case "TEL":
                        string[] arrType = s_PhoneTypes.FirstOrDefault(t => objProperty.Is(t[0]) && objProperty.Is(t[1]));
                        p_Contact.Phonenumbers.Add(new PhoneNumber { Value = arrParts[0], Rel = strRel + (arrType == null ? "other" : arrType[2]) });
                        break;
                    case "ORG": Organization(p_Contact).Name = arrParts[0]; break;
                    case "TITLE": Organization(p_Contact).Title = arrParts[0]; break;
                    case "ADR":
                        string[] arrAddress = arrParts.Concat(new string[7]).ToArray();
                        p_Contact.PostalAddresses.Add(new StructuredPostalAddress { Rel = strRel + strKind, Pobox = arrAddress[0], Street = arrAddress[2],
                            City = arrAddress[3], Region = arrAddress[4], Postcode = arrAddress[5], Country = arrAddress[6] });
                        break;
                    case "BDAY": p_Contact.ContactEntry.Birthday = arrParts[0]; break;
                    case "NICKNAME": p_Contact.ContactEntry.Nickname = arrParts[0]; break;
                    case "NOTE": p_Contact.Content = VCards.Unescape(objProperty.Value); break;
                    case "URL": p_Contact.ContactEntry.Websites.Add(new Website { Rel = strKind == "home" ? "home-page" : strKind, Href = objProperty.Value }); break;
                    case "ANNIVERSARY": case "X-ANNIVERSARY":
                        p_Contact.ContactEntry.Events.Add(new Event { Relation = "anniversary", When = new When(DateTime.Parse(arrParts[0]), DateTime.Parse(arrParts[0]), true) });
                        break;
                    case "PHOTO":
                        // The etag here is the character count of the PHOTO value, not an etag
                        // issued by a server.
                        p_Contact.PhotoEtag = objProperty.Value.Length.ToString();
                        p_Contact.PhotoUri = new Uri(LocalServer.PhotoUrl(p_Email, p_Contact.Id));
                        break;
                    case "X-GOOGLE-TALK": case "X-AIM": case "X-JABBER": case "X-MSN": case "X-YAHOO": case "X-SKYPE": case "X-ICQ":
                        p_Contact.IMs.Add(new IMAddress { Address = arrParts[0] });
                        break;
                }
            }
            return p_Contact;
        }

        private static Organization Organization(Contact p_Contact)
        {
            if (p_Contact.Organizations.Count == 0)
                p_Contact.Organizations.Add(new Organization());
            return p_Contact.Organizations[0];
        }

        /// <summary>
        /// p_User is ignored, and the one group is an empty Group; the real request lists the
        /// user's groups with their ids and titles.
        /// </summary>
        public Feed<Group> GetGroups(string p_User)
        {
            LocalAccounts.FolderOfToken(m_Settings.AccessToken); // throws unless signed in
            return new Feed<Group>(new List<Group> { new Group() }) { AutoPaging = m_Settings.AutoPaging };
        }
    }
}
