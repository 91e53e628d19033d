// Stand-in for Google.GData.Documents (GData Documents List API) over the Drive v2 stand-in: the
// feed ".../private/full" lists every Drive folder and file of the signed-in account; ".../full/
// folder%3A<id>" is the feed of one folder, ".../full/<id>/revisions" of a file's one revision. A
// file's content address is ".../Export?id=<id>", to which the caller adds "&exportFormat=<ext>"
// (see Service.Query).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Drive.v2;
using Google.GData.Client;
using Google.GData.Extensions;
using DriveFile = Google.Apis.Drive.v2.Data.File;

namespace Google.GData.Documents
{
    public class DocumentsService : Service
    {
        private const string Full = "https://docs.google.com/feeds/default/private/full";

        public DocumentsService(string p_ApplicationName) : base(p_ApplicationName)
        {
        }

        public DocumentsFeed Query(DocumentsListQuery p_Query)
        {
            DriveService objDrive = Drive();
            string strPath = Uri.UnescapeDataString(p_Query.Uri.AbsolutePath);
            string strFull = new Uri(Full).AbsolutePath;
            DocumentsFeed objFeed = new DocumentsFeed();
            if (strPath.TrimEnd('/') == strFull)
                objFeed.Entries.AddRange(DriveFiles().Select(f => Entry(objDrive, f)));
            else if (strPath.StartsWith(strFull + "/"))
            {
                string strId = strPath.Substring(strFull.Length + 1);
                // A revisions address gives only the file's own entry here, not the list of its
                // revisions that the real feed returns.
                strId = strId.StartsWith("folder:") ? strId.Substring(7) : strId.EndsWith("/revisions") ? strId.Substring(0, strId.Length - 10) : strId;
                objFeed.Entries.Add(Entry(objDrive, DriveFiles().First(f => f.Id == strId)));
            }
            else
                throw new GoogleApiException("docs", "Not Found: " + p_Query.Uri);
            return objFeed;
        }

        private DocumentEntry Entry(DriveService p_Drive, DriveFile p_File)
        {
            string strPath = Path.Combine(AccountFolder(), "drive", p_File.Id);
            DocumentEntry objEntry = new DocumentEntry
            {
                MimeType = p_File.MimeType,
                Title = new AtomTextConstruct { Text = p_File.Title },
                Content = new AtomContent { Src = new AtomUri("https://docs.google.com/feeds/download/Export?id=" + Uri.EscapeDataString(p_File.Id)) },
                Updated = new[] { strPath, strPath + ".generated" }.Where(p => File.Exists(p) || Directory.Exists(p)).Select(Directory.GetLastWriteTime).FirstOrDefault(),
                QuotaUsed = new SimpleElement { FloatValue = p_File.FileSize ?? 0 },
                RevisionDocument = Full + "/" + Uri.EscapeDataString(p_File.Id) + "/revisions"
            };
            foreach (Apis.Drive.v2.Data.ParentReference objParent in p_File.Parents.Where(p => !p.IsRoot.GetValueOrDefault()))
                objEntry.ParentFolders.Add(new AtomLink { Title = p_Drive.Files.Get(objParent.Id).Execute().Title, HRef = new AtomUri(Full + "/folder%3A" + Uri.EscapeDataString(objParent.Id)) });
            return objEntry;
        }
    }

    public class DocumentsListQuery : FeedQuery
    {
        public DocumentsListQuery()
        {
        }

        public DocumentsListQuery(string p_BaseUri) : base(p_BaseUri)
        {
        }

        /// <summary>
        /// This is ignored in this stub, so folders are always listed, unlike the real query, which
        /// returns them only when this is set.
        /// </summary>
        public bool ShowFolders { get; set; }
    }

    public class DocumentsFeed : AtomFeed
    {
    }

    /// <summary>A Drive folder or file; the kind follows its Drive MIME type.</summary>
    public class DocumentEntry : AtomEntry
    {
        internal string MimeType;

        public List<AtomLink> ParentFolders { get; } = new List<AtomLink>();
        public SimpleElement QuotaUsed { get; set; }
        /// <summary>The address of the feed of the file's revisions.</summary>
        public string RevisionDocument { get; set; }
        public bool IsFolder { get { return MimeType == "application/vnd.google-apps.folder"; } }
        public bool IsDocument { get { return MimeType == "application/vnd.google-apps.document"; } }
        public bool IsSpreadsheet { get { return MimeType == "application/vnd.google-apps.spreadsheet"; } }
        public bool IsPresentation { get { return MimeType == "application/vnd.google-apps.presentation"; } }
        public bool IsDrawing { get { return MimeType == "application/vnd.google-apps.drawing"; } }
        public bool IsForm { get { return MimeType == "application/vnd.google-apps.form"; } }
        public bool IsPDF { get { return MimeType == "application/pdf"; } }
    }
}
