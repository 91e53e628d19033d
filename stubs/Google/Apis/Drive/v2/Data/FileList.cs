// Stand-in for Google.Apis.Drive.v2.Data.FileList: one page of a Drive listing.
using System.Collections.Generic;

namespace Google.Apis.Drive.v2.Data
{
    public class FileList
    {
        public IList<File> Items { get; set; }
        public string NextPageToken { get; set; }
    }
}
