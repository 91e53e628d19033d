// Stand-in for Google.Apis.Drive.v2.AboutResource: About of the signed-in account (its user's address).
using Google.Apis.Drive.v2.Data;

namespace Google.Apis.Drive.v2
{
    public class AboutResource
    {
        private readonly DriveService m_Service;

        internal AboutResource(DriveService p_Service)
        {
            m_Service = p_Service;
        }

        public GetRequest Get()
        {
            return new GetRequest(m_Service);
        }

        public class GetRequest
        {
            private readonly DriveService m_Service;

            internal GetRequest(DriveService p_Service)
            {
                m_Service = p_Service;
            }

            /// <summary>
            /// Ignored here; in the Drive API it limits which fields of About are returned.
            /// </summary>
            public string Fields { get; set; }

            public About Execute()
            {
                string strEmail = System.IO.Path.GetFileName(m_Service.AccountFolder());
                return new About { User = new User { EmailAddress = strEmail } };
            }
        }
    }
}
