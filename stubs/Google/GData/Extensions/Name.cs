// Stand-in for Google.GData.Extensions.Name and EMail (and IMAddress): a GData contact's name and
// e-mail or chat address.
namespace Google.GData.Extensions
{
    public class Name
    {
        public string FullName { get; set; }
        public string GivenName { get; set; }
        public string AdditionalName { get; set; }
        public string FamilyName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
    }

    public class EMail
    {
        public string Address { get; set; }
    }

    public class IMAddress : EMail
    {
    }
}
