// Stand-in for Google.Apis.PeopleService.v1.PeopleServiceService: the People API over the signed-in
// account's <root>/<email>/contacts/*.vcf (see LocalAccounts).
using Google.Apis.Services;

namespace Google.Apis.PeopleService.v1
{
    public class PeopleServiceService : BaseClientService
    {
        public PeopleServiceService() : this(new Initializer()) { }

        public PeopleServiceService(Initializer p_Initializer) : base(p_Initializer)
        {
            People = new PeopleResource(this);
        }

        public PeopleResource People { get; private set; }
    }
}
