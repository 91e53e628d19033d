// Stand-in for Google.Apis.Util.Store.IDataStore: where a sign-in keeps its token.
using System.Threading.Tasks;

namespace Google.Apis.Util.Store
{
    public interface IDataStore
    {
        Task StoreAsync<T>(string p_Key, T p_Value);
    }
}
