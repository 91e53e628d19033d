// Stands in for IReaderFactory2 of the maker's TORTEZA library: the base of every reader
// factory, by which TORTEZA.ReaderManager knows a factory class in a reader plug-in.
namespace TORTEZA
{
    public abstract class IReaderFactory2
    {
    }
}
