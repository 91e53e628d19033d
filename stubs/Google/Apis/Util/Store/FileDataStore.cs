// Stand-in for Google.Apis.Util.Store.FileDataStore: keeps each value as a JSON file named
// "<type full name>-<key>" in a folder, as the real store names them.
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace Google.Apis.Util.Store
{
    public class FileDataStore : IDataStore
    {
        public FileDataStore(string p_Folder, bool p_FullPath = false)
        {
            FolderPath = p_FullPath ? p_Folder : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), p_Folder);
        }

        public string FolderPath { get; private set; }

        public Task StoreAsync<T>(string p_Key, T p_Value)
        {
            Directory.CreateDirectory(FolderPath);
            using (FileStream objStream = File.Create(Path.Combine(FolderPath, typeof(T).FullName + "-" + p_Key)))
                new DataContractJsonSerializer(typeof(T)).WriteObject(objStream, p_Value);
            return Task.FromResult(0);
        }
    }
}
