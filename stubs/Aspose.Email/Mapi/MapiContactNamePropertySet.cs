// Stand-in for Aspose.Email.Mapi.MapiContactNamePropertySet: the name parts of a MapiContact.
namespace Aspose.Email.Mapi
{
    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
    }
}
