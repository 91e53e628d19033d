// Stand-in for Google.GData.Extensions.Name and EMail: a GData contact's name and e-mail address.
namespace Google.GData.Extensions
{
    public class Name
    {
        public string FullName { get; set; }
    }

    public class EMail
    {
        public string Address { get; set; }
    }
}
