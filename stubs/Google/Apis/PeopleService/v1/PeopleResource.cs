// Stand-in for Google.Apis.PeopleService.v1.PeopleResource (and its ConnectionsResource): the account's
// contacts, one Person per vCard of its contacts folder. IM accounts are X-GOOGLE-TALK, X-AIM, X-SKYPE...
// lines, a Google Voice number a TEL of TYPE=X-GOOGLE-VOICE; a PHOTO (base64) is served over http: (LocalServer).
using System.Collections.Generic;
using System.Linq;
using Google.Apis.PeopleService.v1.Data;

namespace Google.Apis.PeopleService.v1
{
    public class PeopleResource
    {
        internal PeopleResource(PeopleServiceService p_Service)
        {
            Connections = new ConnectionsResource(p_Service);
        }

        public ConnectionsResource Connections { get; private set; }

        public class ConnectionsResource
        {
            private readonly PeopleServiceService m_Service;

            internal ConnectionsResource(PeopleServiceService p_Service)
            {
                m_Service = p_Service;
            }

            public ListRequest List(string p_ResourceName)
            {
                // The resource name is ignored: every call lists the signed-in account's contacts,
                // whereas the real API lists the connections of the named resource, which must be
                // people/me.
                return new ListRequest(m_Service);
            }

            public class ListRequest
            {
                private readonly PeopleServiceService m_Service;

                internal ListRequest(PeopleServiceService p_Service)
                {
                    m_Service = p_Service;
                }

                public string AccessToken { get; set; }
                public string PersonFields { get; set; }
                public int? PageSize { get; set; }
                public string PageToken { get; set; }

                /// <summary>One page of the contacts (all fields the stand-in knows, whatever PersonFields asks); the token is the next page's first index.</summary>
                public ListConnectionsResponse Execute()
                {
                    // PersonFields is never checked: the real API rejects a request that names no
                    // fields, but this stub answers it.
                    string strFolder = m_Service.AccountFolder(AccessToken);
                    List<Person> lstPeople = VCards.Read(strFolder).Select(c => ToPerson(strFolder, c.Key, c.Value)).ToList();
                    string strNext;
                    List<Person> lstPage = Paging.Page(lstPeople, PageToken, PageSize ?? 100, out strNext);
                    return new ListConnectionsResponse { Connections = lstPage, NextPageToken = strNext };
                }
            }
        }

        private static readonly Dictionary<string, string[]> s_ImProtocols = new Dictionary<string, string[]>
        {
            { "X-GOOGLE-TALK", new[] { "googleTalk", "Google Talk" } }, { "X-AIM", new[] { "aim", "AIM" } },
            { "X-YAHOO", new[] { "yahoo", "Yahoo" } }, { "X-SKYPE", new[] { "skype", "Skype" } }, { "X-QQ", new[] { "qq", "QQ" } },
            { "X-ICQ", new[] { "icq", "ICQ" } }, { "X-MSN", new[] { "msn", "MSN" } }, { "X-JABBER", new[] { "jabber", "Jabber" } }
        };

        private static Person ToPerson(string p_Folder, string p_Id, List<VCards.Property> p_Card)
        {
            // Only the source id is set; the real API also gives each person a resourceName and an
            // etag.
            Person objPerson = new Person { Metadata = new PersonMetadata { Sources = new List<Source> { new Source { Id = p_Id } } } };
            foreach (VCards.Property objProperty in p_Card)
            {
                string[] arrParts = objProperty.Parts();
                string strText = VCards.Unescape(objProperty.Value);
                string strType = objProperty.Is("HOME") ? "home" : objProperty.Is("WORK") ? "work" : "other";
                switch (objProperty.Name)
                {
                    case "FN":
                        NameOf(objPerson).DisplayName = strText;
                        break;
                    case "N":
                        Name objName = NameOf(objPerson);
                        objName.FamilyName = At(arrParts, 0);
                        objName.GivenName = At(arrParts, 1);
                        objName.MiddleName = At(arrParts, 2);
                        objName.HonorificPrefix = At(arrParts, 3);
                        objName.HonorificSuffix = At(arrParts, 4);
                        break;
                    case "EMAIL":
                        objPerson.EmailAddresses = Add(objPerson.EmailAddresses, new EmailAddress { Value = strText });
                        break;
                    case "TEL":
                        // Only the formatted type is set here; the real API also fills Type (such
                        // as "mobile") for a number.
                        objPerson.PhoneNumbers = Add(objPerson.PhoneNumbers, new PhoneNumber { Value = strText, FormattedType = PhoneType(objProperty) });
                        break;
                    case "ADR":
                        objPerson.Addresses = Add(objPerson.Addresses, new Address
                        {
                            Type = strType, PoBox = At(arrParts, 0), StreetAddress = At(arrParts, 2), City = At(arrParts, 3),
                            Region = At(arrParts, 4), PostalCode = At(arrParts, 5), Country = At(arrParts, 6)
                        });
                        break;
                    case "ORG":
                        OrganizationOf(objPerson).Name = At(arrParts, 0);
                        OrganizationOf(objPerson).Department = At(arrParts, 1);
                        break;
                    case "TITLE":
                        OrganizationOf(objPerson).Title = strText;
                        break;
                    case "NICKNAME":
                        objPerson.Nicknames = Add(objPerson.Nicknames, new Nickname { Value = strText });
                        break;
                    case "NOTE":
                        objPerson.Biographies = Add(objPerson.Biographies, new Biography { Value = strText });
                        break;
                    case "BDAY":
                        objPerson.Birthdays = Add(objPerson.Birthdays, new Birthday { Text = strText });
                        break;
                    case "URL":
                        objPerson.Urls = Add(objPerson.Urls, new Url { Value = strText, Type = strType });
                        break;
                    case "PHOTO":
                        string strUrl = objProperty.Value.StartsWith("http") ? objProperty.Value : LocalServer.PhotoUrl(System.IO.Path.GetFileName(p_Folder), p_Id);
                        objPerson.Photos = Add(objPerson.Photos, new Photo { Url = strUrl });
                        break;
                    default:
                        string[] arrIm;
                        if (s_ImProtocols.TryGetValue(objProperty.Name, out arrIm))
                            objPerson.ImClients = Add(objPerson.ImClients, new ImClient { Protocol = arrIm[0], FormattedProtocol = arrIm[1], Username = strText });
                        break;
                }
            }
            return objPerson;
        }

        private static string PhoneType(VCards.Property p_Property)
        {
            if (p_Property.Is("CELL")) return "Mobile";
            if (p_Property.Is("X-GOOGLE-VOICE")) return "Google Voice";
            if (p_Property.Is("PAGER")) return "Pager";
            if (p_Property.Is("FAX")) return p_Property.Is("HOME") ? "Home Fax" : p_Property.Is("WORK") ? "Work Fax" : "Other Fax";
            return p_Property.Is("HOME") ? "Home" : p_Property.Is("WORK") ? "Work" : "Other";
        }

        private static string At(string[] p_Parts, int p_Index)
        {
            return p_Index < p_Parts.Length && p_Parts[p_Index] != "" ? p_Parts[p_Index] : null;
        }

        private static IList<T> Add<T>(IList<T> p_List, T p_Item)
        {
            IList<T> lst = p_List ?? new List<T>();
            lst.Add(p_Item);
            return lst;
        }

        private static Name NameOf(Person p_Person)
        {
            if (p_Person.Names == null)
                p_Person.Names = new List<Name> { new Name() };
            return p_Person.Names[0];
        }

        private static Organization OrganizationOf(Person p_Person)
        {
            if (p_Person.Organizations == null)
                p_Person.Organizations = new List<Organization> { new Organization() };
            return p_Person.Organizations[0];
        }
    }
}
