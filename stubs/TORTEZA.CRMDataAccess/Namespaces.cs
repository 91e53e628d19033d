// Stands in for the maker's library TORTEZA.CRMDataAccess, whose namespace 010 MidaTix imports
// but takes nothing from; a namespace exists only with a type in it, so it holds one marker.
namespace TORTEZA.CRMDataAccess
{
    internal static class NamespaceMarker { }
}
