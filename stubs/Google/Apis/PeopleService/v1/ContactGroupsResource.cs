// Stand-in for Google.Apis.PeopleService.v1.ContactGroupsResource: the account's contact groups, which
// here is the system group "myContacts" (holding every contact of the account).
using System.Collections.Generic;
using Google.Apis.PeopleService.v1.Data;

namespace Google.Apis.PeopleService.v1
{
    public class ContactGroupsResource
    {
        private readonly PeopleServiceService m_Service;

        public ContactGroupsResource(PeopleServiceService p_Service)
        {
            m_Service = p_Service;
            Members = new MembersResource();
        }

        public MembersResource Members { get; private set; }

        public ListRequest List()
        {
            return new ListRequest(m_Service);
        }

        public BatchGetRequest BatchGet()
        {
            return new BatchGetRequest(m_Service);
        }

        private static ContactGroup MyContacts(PeopleServiceService p_Service)
        {
            p_Service.AccountFolder(); // throws unless signed in
            return new ContactGroup { ResourceName = "contactGroups/myContacts" };
        }

        /// <summary>
        /// Empty here; the real members resource offers a Modify request.
        /// </summary>
        public class MembersResource
        {
        }

        public class ListRequest
        {
            private readonly PeopleServiceService m_Service;

            internal ListRequest(PeopleServiceService p_Service)
            {
                m_Service = p_Service;
            }

            public ListContactGroupsResponse Execute()
            {
                return new ListContactGroupsResponse { ContactGroups = new List<ContactGroup> { MyContacts(m_Service) } };
            }
        }

        public class BatchGetRequest
        {
            private readonly PeopleServiceService m_Service;

            internal BatchGetRequest(PeopleServiceService p_Service)
            {
                m_Service = p_Service;
            }

            /// <summary>The group asked for (one resource name).</summary>
            public string ResourceNames { get; set; }

            /// <summary>
            /// Gives one response whatever is asked, with a null group for any name but
            /// contactGroups/myContacts; the real request takes a list of names and answers each
            /// one.
            /// </summary>
            public BatchGetContactGroupsResponse Execute()
            {
                ContactGroup objGroup = MyContacts(m_Service);
                return new BatchGetContactGroupsResponse
                {
                    Responses = new List<ContactGroupResponse>
                    {
                        new ContactGroupResponse { ContactGroup = ResourceNames == objGroup.ResourceName ? objGroup : null }
                    }
                };
            }
        }
    }
}
