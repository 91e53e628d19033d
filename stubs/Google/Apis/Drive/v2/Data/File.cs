// Stand-in for Google.Apis.Drive.v2.Data.File: a Drive file or folder.
using System.Collections.Generic;

namespace Google.Apis.Drive.v2.Data
{
    /// <summary>
    /// Carries only a few of the real Drive v2 file properties.
    /// </summary>
    public class File
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string MimeType { get; set; }
        public string FileExtension { get; set; }
        public long? FileSize { get; set; }
        public string DownloadUrl { get; set; }
        public IDictionary<string, string> ExportLinks { get; set; }
        public IList<ParentReference> Parents { get; set; }
    }
}
