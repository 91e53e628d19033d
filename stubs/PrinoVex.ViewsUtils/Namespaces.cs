// Stands in for the maker's library PrinoVex.ViewsUtils, whose namespace 010 MidaTix imports
// but takes nothing from; a namespace exists only with a type in it, so it holds one marker.
namespace PrinoVex.ViewsUtils
{
    internal static class NamespaceMarker { }
}
