// Stand-in for Google.GData.Client.Service, the base of the GData services (Calendar, Contacts,
// Documents, Spreadsheets), and of the Atom feed, entry and query types they use. ClientLogin
// (setUserCredentials) signs in to an account folder of the local account root (see
// LocalAccounts.SignIn); a request with wrong credentials throws, as Google answers it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Drive.v2;
using Google.Apis.Services;

namespace Google.GData.Client
{
    public class Service
    {
        private string m_User;
        private string m_Password;

        public Service(string p_ApplicationName)
        {
        }

        public void setUserCredentials(string p_User, string p_Password)
        {
            m_User = p_User;
            m_Password = p_Password;
        }

        /// <summary>
        /// Downloads a file: a file: address in the account's folder, an http: address of
        /// LocalServer (with the account's token), or a Documents export address (".../Export?id=
        /// &lt;Drive file id&gt;&amp;exportFormat=&lt;extension&gt;"): a native file's export of that
        /// extension, any other file as it is.
        /// </summary>
        public Stream Query(Uri p_Uri)
        {
            string strFolder = AccountFolder();
            if (p_Uri.AbsolutePath.EndsWith("/Export"))
            {
                Dictionary<string, string> dicQuery = p_Uri.Query.TrimStart('?').Split('&').Select(p => p.Split('='))
                    .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""));
                Apis.Drive.v2.Data.File objFile = DriveFiles().FirstOrDefault(f => f.Id == dicQuery["id"]);
                if (objFile == null)
                    throw new GoogleApiException("docs", "Not Found: " + p_Uri);
                string strLink = objFile.ExportLinks == null ? objFile.DownloadUrl
                    : objFile.ExportLinks.Values.FirstOrDefault(l => new Uri(l).AbsolutePath.EndsWith("." + dicQuery["exportFormat"]));
                if (strLink == null)
                    throw new GoogleApiException("docs", "Export format not supported: " + dicQuery["exportFormat"]);
                p_Uri = new Uri(strLink);
            }
            if (p_Uri.IsFile)
            {
                if (!Path.GetFullPath(p_Uri.LocalPath).StartsWith(Path.GetFullPath(strFolder) + Path.DirectorySeparatorChar))
                    throw new GoogleApiException("gdata", "Not Found: " + p_Uri);
                return File.OpenRead(p_Uri.LocalPath);
            }
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(p_Uri);
            objRequest.Headers["Authorization"] = "Bearer " + LocalAccounts.Issue(strFolder);
            return objRequest.GetResponse().GetResponseStream();
        }

        /// <summary>The signed-in account's folder; throws as Google does for wrong credentials.</summary>
        internal string AccountFolder()
        {
            string strFolder = LocalAccounts.SignIn(m_User, m_Password);
            if (strFolder == null)
                throw new GoogleApiException("gdata", "Invalid credentials");
            return strFolder;
        }

        /// <summary>Every folder and file of the signed-in account's Drive, as its listing gives them.</summary>
        internal IEnumerable<Apis.Drive.v2.Data.File> DriveFiles()
        {
            FilesResource.ListRequest objList = Drive().Files.List();
            do
            {
                Apis.Drive.v2.Data.FileList objPage = objList.Execute();
                foreach (Apis.Drive.v2.Data.File objFile in objPage.Items)
                    yield return objFile;
                objList.PageToken = objPage.NextPageToken;
            } while (objList.PageToken != null);
        }

        /// <summary>The signed-in account's Drive (see the Drive v2 stand-in).</summary>
        internal DriveService Drive()
        {
            string strFolder = AccountFolder();
            TokenResponse objToken = new TokenResponse { AccessToken = LocalAccounts.Issue(strFolder), TokenType = "Bearer" };
            return new DriveService(new BaseClientService.Initializer { HttpClientInitializer = new UserCredential(m_User, objToken, strFolder) });
        }
    }

    public class FeedQuery
    {
        public FeedQuery()
        {
        }

        public FeedQuery(string p_BaseUri)
        {
            Uri = new Uri(p_BaseUri);
        }

        public Uri Uri { get; set; }
        public string BaseAddress { get; set; }
    }

    /// <summary>A feed: its entries, and the address of its next chunk (null: there is none).</summary>
    public class AtomFeed
    {
        public List<AtomEntry> Entries { get; } = new List<AtomEntry>();
        public string NextChunk { get; set; }
    }

    public class AtomEntry
    {
        public AtomId Id { get; set; }
        public AtomTextConstruct Title { get; set; } = new AtomTextConstruct();
        public AtomContent Content { get; set; } = new AtomContent();
        public DateTime Updated { get; set; }
    }

    public class AtomTextConstruct
    {
        public string Text { get; set; }
    }

    /// <summary>An entry's content: text, or (Src) the address it is downloaded from.</summary>
    public class AtomContent
    {
        public string Content { get; set; }
        public AtomUri Src { get; set; }
    }

    public class AtomUri
    {
        public AtomUri(string p_Content)
        {
            Content = p_Content;
        }

        public string Content { get; set; }
    }

    public class AtomId
    {
        public AtomUri Uri { get; set; }
    }

    public class AtomLink
    {
        public string Title { get; set; }
        public AtomUri HRef { get; set; }
    }
}
