// Stand-in for the People API's responses and ContactGroup (Google.Apis.PeopleService.v1.Data).
using System.Collections.Generic;

namespace Google.Apis.PeopleService.v1.Data
{
    /// <summary>
    /// The real response also carries totals and a sync token, which are absent here.
    /// </summary>
    public class ListConnectionsResponse
    {
        public IList<Person> Connections { get; set; }
        public string NextPageToken { get; set; }
    }

    public class ContactGroup
    {
        public string ResourceName { get; set; }
    }

    public class ListContactGroupsResponse
    {
        public IList<ContactGroup> ContactGroups { get; set; }
    }

    public class BatchGetContactGroupsResponse
    {
        public IList<ContactGroupResponse> Responses { get; set; }
    }

    public class ContactGroupResponse
    {
        public ContactGroup ContactGroup { get; set; }
    }
}
