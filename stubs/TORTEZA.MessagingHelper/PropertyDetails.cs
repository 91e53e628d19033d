// Stands in for PropertyDetails of the maker's libraries (namespace TORTEZA.Properties, which the
// MSG writer imports): one row of a property table, as Methods.GetPropertyDetailsFromXMLFile reads
// it and the MSG writer (007) prints it. It lives beside Methods so that this library needs no
// reference back to the writer.
namespace TORTEZA.Properties
{
    public class PropertyDetails
    {
        /// <summary>Field or property name on the item, e.g. "Location".</summary>
        public string Name;
        /// <summary>Text shown for it in the MSG body, e.g. "Location".</summary>
        public string DisplayName;
        /// <summary>Whether the property gets a row of its own in the MSG body.</summary>
        public bool ShowInMSG;
    }
}
