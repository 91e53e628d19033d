// Stand-in for Google.Apis.Drive.v2.Data.ParentReference: a file's parent folder.
namespace Google.Apis.Drive.v2.Data
{
    public class ParentReference
    {
        public string Id { get; set; }
        public bool? IsRoot { get; set; }
    }
}
