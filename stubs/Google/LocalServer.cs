// Part of the stand-in for Google's data servers: the http: addresses of this machine (an HttpListener on
// 127.0.0.1, started at the first address asked for) that serve what a file: address can't:
// /drive/<file id>: a Drive file made at run time from its "<name>.generated" entry (the entry holds the
// size; byte i of the file is i mod 251), for the bearer token's account, whole or a "Range: bytes=a-b";
// /photo/<email>/<contact id>: a contact's photo, the PHOTO (base64) of its vCard.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Google
{
    internal static class LocalServer
    {
        internal const string Generated = ".generated";
        private static string s_Prefix;

        internal static string DriveUrl(string p_FileId)
        {
            return Start() + "drive/" + string.Join("/", p_FileId.Split('/').Select(Uri.EscapeDataString));
        }

        internal static string PhotoUrl(string p_Email, string p_ContactId)
        {
            return Start() + "photo/" + Uri.EscapeDataString(p_Email) + "/" + Uri.EscapeDataString(p_ContactId);
        }

        /// <summary>The size of a generated file, which its entry holds.</summary>
        internal static long SizeOf(string p_Entry)
        {
            return long.Parse(File.ReadAllText(p_Entry).Trim());
        }

        private static string Start()
        {
            lock (typeof(LocalServer))
            {
                if (s_Prefix == null)
                {
                    TcpListener objFree = new TcpListener(IPAddress.Loopback, 0);
                    objFree.Start();
                    string strPrefix = "http://127.0.0.1:" + ((IPEndPoint)objFree.LocalEndpoint).Port + "/";
                    objFree.Stop();
                    HttpListener objListener = new HttpListener();
                    objListener.Prefixes.Add(strPrefix);
                    objListener.Start();
                    new Thread(() =>
                    {
                        // Each request on its own thread: a program may cap the thread pool (GMailBackup: 5).
                        try { while (true) { HttpListenerContext objContext = objListener.GetContext(); new Thread(() => Serve(objContext)) { IsBackground = true }.Start(); } }
                        catch (Exception) { } // the listener closes as the program ends
                    }) { IsBackground = true }.Start();
                    s_Prefix = strPrefix;
                }
                return s_Prefix;
            }
        }

        private static void Serve(object p_Context)
        {
            HttpListenerContext objContext = (HttpListenerContext)p_Context;
            HttpListenerResponse objResponse = objContext.Response;
            try
            {
                string[] arrPath = objContext.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                if (arrPath[0] == "photo" && arrPath.Length == 3)
                {
                    VCards.Property objPhoto = VCards.Read(LocalAccounts.FolderOf(arrPath[1]) ?? "-").Where(c => c.Key == arrPath[2])
                        .SelectMany(c => c.Value).First(p => p.Name == "PHOTO");
                    byte[] arrBytes = Convert.FromBase64String(objPhoto.Value);
                    objResponse.ContentType = "image/jpeg";
                    objResponse.OutputStream.Write(arrBytes, 0, arrBytes.Length);
                }
                else if (arrPath[0] == "drive" && !arrPath.Contains(".."))
                {
                    string strAuth = objContext.Request.Headers["Authorization"] ?? "";
                    string strEntry = Path.Combine(LocalAccounts.FolderOfToken(strAuth.Substring(strAuth.IndexOf(' ') + 1)), "drive", Path.Combine(arrPath.Skip(1).ToArray())) + Generated;
                    long lSize = SizeOf(strEntry), lFrom = 0, lTo = lSize - 1;
                    string strRange = objContext.Request.Headers["Range"];
                    if (strRange != null && strRange.StartsWith("bytes="))
                    {
                        // "bytes=a-b" (b past the end means the end, as RFC 7233 says) or "bytes=a-".
                        string[] arrRange = strRange.Substring(6).Split('-');
                        lFrom = long.Parse(arrRange[0]);
                        lTo = arrRange[1] == "" ? lTo : Math.Min(lTo, long.Parse(arrRange[1]));
                        objResponse.StatusCode = 206;
                        objResponse.AddHeader("Content-Range", "bytes " + lFrom + "-" + lTo + "/" + lSize);
                    }
                    objResponse.ContentType = "application/octet-stream";
                    objResponse.ContentLength64 = lTo - lFrom + 1;
                    byte[] arrBuffer = new byte[65536];
                    for (long lAt = lFrom; lAt <= lTo; lAt += arrBuffer.Length)
                    {
                        int iCount = (int)Math.Min(arrBuffer.Length, lTo - lAt + 1);
                        for (int i = 0; i < iCount; i++)
                            arrBuffer[i] = (byte)((lAt + i) % 251);
                        objResponse.OutputStream.Write(arrBuffer, 0, iCount);
                    }
                }
                else
                    objResponse.StatusCode = 404;
            }
            catch (GoogleApiException)
            {
                objResponse.StatusCode = 401;
            }
            catch (Exception)
            {
                try { objResponse.StatusCode = 404; } catch (Exception) { }
            }
            finally
            {
                try { objResponse.Close(); } catch (Exception) { }
            }
        }
    }
}
