// Stands in for namespaces of the maker's writer libraries that the writer plug-ins import but
// take nothing from; a namespace exists only with a type in it, so each holds one marker.
namespace TORTEZA.Writer.Message
{
    internal static class NamespaceMarker { }
}

namespace TORTEZA.Logger
{
    internal static class NamespaceMarker { }
}

namespace TORTEZA.SysWriterCommon
{
    internal static class NamespaceMarker { }
}

namespace SysWriterCommon
{
    internal static class NamespaceMarker { }
}
