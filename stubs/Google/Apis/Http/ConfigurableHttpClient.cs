// Stand-in for Google.Apis.Http.ConfigurableHttpClient: "downloads" a file of the signed-in account's
// folder from the file: address that the Drive stand-in gives as DownloadUrl. Nothing else is served.
using System;
using System.IO;
using System.Threading.Tasks;
using Google.Apis.Services;

namespace Google.Apis.Http
{
    public class ConfigurableHttpClient
    {
        private readonly BaseClientService m_Service;

        internal ConfigurableHttpClient(BaseClientService p_Service)
        {
            m_Service = p_Service;
        }

        public Task<byte[]> GetByteArrayAsync(string p_Url)
        {
            return Task.Run(() =>
            {
                Uri objUri = new Uri(p_Url);
                string strFolder = Path.GetFullPath(m_Service.AccountFolder()) + Path.DirectorySeparatorChar;
                if (!objUri.IsFile || !Path.GetFullPath(objUri.LocalPath).StartsWith(strFolder))
                    throw new GoogleApiException("drive", "Not Found: " + p_Url);
                return File.ReadAllBytes(objUri.LocalPath);
            });
        }
    }
}
