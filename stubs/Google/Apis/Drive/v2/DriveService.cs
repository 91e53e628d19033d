// Stand-in for Google.Apis.Drive.v2.DriveService: the Drive of a signed-in account is its folder
// <root>/<email>/drive (see LocalAccounts); sub-folders are Drive folders.
using Google.Apis.Services;

namespace Google.Apis.Drive.v2
{
    public class DriveService : BaseClientService
    {
        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";
            public const string DriveReadonly = "https://www.googleapis.com/auth/drive.readonly";
            public const string DriveMetadataReadonly = "https://www.googleapis.com/auth/drive.metadata.readonly";
        }

        public DriveService(Initializer p_Initializer) : base(p_Initializer)
        {
            Files = new FilesResource(this);
            About = new AboutResource(this);
        }

        public FilesResource Files { get; private set; }
        public AboutResource About { get; private set; }
    }
}
