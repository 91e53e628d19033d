// Stand-in for Google.Apis.Drive.v2.FilesResource: lists and gets the files and folders under the
// account's drive folder. A file's id is its path relative to that folder ('/' separated); the
// drive folder itself is "root" ("My Drive"). DownloadUrl (an export link) is the file's file: address.
// A folder whose name starts with '.' is no Drive folder: its files lie in the folder around it (Drive
// allows two files of one title in a folder). "<name>.gdoc", ".gsheet", ".gslides", ".gdraw", ".gscript"
// is a Google-native file titled <name>; what its exports hand back lies beside it as "<name>.gdoc.docx"
// and so on (its ExportLinks, by the MIME type of the extension; its FileSize the largest of them).
// "<name>.generated" holds the size of a file <name> made at run time (see LocalServer), served over http:.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Drive.v2.Data;
using DriveFile = Google.Apis.Drive.v2.Data.File;

namespace Google.Apis.Drive.v2
{
    public class FilesResource
    {
        private const string FolderMimeType = "application/vnd.google-apps.folder";
        private readonly DriveService m_Service;

        internal FilesResource(DriveService p_Service)
        {
            m_Service = p_Service;
        }

        public ListRequest List()
        {
            return new ListRequest(m_Service);
        }

        public GetRequest Get(string p_FileId)
        {
            return new GetRequest(m_Service, p_FileId);
        }

        public class ListRequest
        {
            private readonly DriveService m_Service;

            internal ListRequest(DriveService p_Service)
            {
                m_Service = p_Service;
            }

            public int? MaxResults { get; set; }
            public string PageToken { get; set; }

            /// <summary>One page of all folders and files; the page token is the index of the page's first item.</summary>
            public FileList Execute()
            {
                string strRoot = DriveFolder(m_Service);
                List<string> lstPaths = new List<string>();
                if (Directory.Exists(strRoot))
                    lstPaths.AddRange(Directory.GetFileSystemEntries(strRoot, "*", SearchOption.AllDirectories).Where(p => !IsExport(p) &&
                        !(Directory.Exists(p) && Path.GetFileName(p).StartsWith("."))));
                lstPaths.Sort(StringComparer.Ordinal);
                string strNext;
                List<string> lstPage = Paging.Page(lstPaths, PageToken, MaxResults ?? 100, out strNext);
                return new FileList { Items = lstPage.Select(p => Describe(strRoot, p)).ToList(), NextPageToken = strNext };
            }
        }

        public class GetRequest
        {
            private readonly DriveService m_Service;
            private readonly string m_FileId;

            internal GetRequest(DriveService p_Service, string p_FileId)
            {
                m_Service = p_Service;
                m_FileId = p_FileId;
            }

            public DriveFile Execute()
            {
                string strRoot = DriveFolder(m_Service);
                if (m_FileId == "root")
                    return new DriveFile { Id = "root", Title = "My Drive", MimeType = FolderMimeType, Parents = new List<ParentReference>() };
                string strPath = Path.Combine(strRoot, m_FileId ?? "");
                if (m_FileId == null || m_FileId.Split('/').Contains("..") || !(System.IO.File.Exists(strPath) || Directory.Exists(strPath)))
                    throw new GoogleApiException("drive", "File not found: " + m_FileId);
                return Describe(strRoot, strPath);
            }
        }

        private static string DriveFolder(DriveService p_Service)
        {
            return Path.Combine(p_Service.AccountFolder(), "drive");
        }

        private static string IdOf(string p_Root, string p_Path)
        {
            return p_Path.Substring(p_Root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
        }

        private static readonly Dictionary<string, string> s_Types = new Dictionary<string, string>
        {
            { ".gdoc", "application/vnd.google-apps.document" }, { ".gsheet", "application/vnd.google-apps.spreadsheet" },
            { ".gslides", "application/vnd.google-apps.presentation" }, { ".gdraw", "application/vnd.google-apps.drawing" },
            { ".gscript", "application/vnd.google-apps.script" }, { ".txt", "text/plain" }, { ".pdf", "application/pdf" },
            { ".csv", "text/csv" }, { ".jpg", "image/jpeg" }, { ".png", "image/png" },
            { ".odt", "application/vnd.oasis.opendocument.text" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" }
        };

        /// <summary>The path without ".generated" (the file an entry stands for).</summary>
        private static string Made(string p_Path)
        {
            return p_Path.EndsWith(LocalServer.Generated) ? p_Path.Substring(0, p_Path.Length - LocalServer.Generated.Length) : p_Path;
        }

        private static bool IsNative(string p_Path)
        {
            string strType;
            return s_Types.TryGetValue(Path.GetExtension(p_Path), out strType) && strType.StartsWith("application/vnd.google-apps.");
        }

        /// <summary>An export beside its native file ("x.gdoc.docx" beside "x.gdoc") is no Drive file.</summary>
        private static bool IsExport(string p_Path)
        {
            string strNative = Path.Combine(Path.GetDirectoryName(p_Path), Path.GetFileNameWithoutExtension(Made(p_Path)));
            return IsNative(strNative) && System.IO.File.Exists(strNative);
        }

        private static long SizeOf(string p_Path)
        {
            return p_Path.EndsWith(LocalServer.Generated) ? LocalServer.SizeOf(p_Path) : new FileInfo(p_Path).Length;
        }

        private static string LinkOf(string p_Root, string p_Path)
        {
            return p_Path.EndsWith(LocalServer.Generated) ? LocalServer.DriveUrl(IdOf(p_Root, Made(p_Path))) : new Uri(p_Path).AbsoluteUri;
        }

        private static DriveFile Describe(string p_Root, string p_Path)
        {
            string strPath = Made(p_Path);
            string strParentPath = Path.GetDirectoryName(strPath);
            while (Path.GetFileName(strParentPath).StartsWith("."))
                strParentPath = Path.GetDirectoryName(strParentPath);
            string strParent = IdOf(p_Root, strParentPath);
            DriveFile objFile = new DriveFile
            {
                Id = IdOf(p_Root, strPath),
                Title = Path.GetFileName(strPath),
                Parents = new List<ParentReference> { new ParentReference { Id = strParent == "" ? "root" : strParent, IsRoot = strParent == "" } }
            };
            if (Directory.Exists(p_Path))
            {
                objFile.MimeType = FolderMimeType;
                return objFile;
            }
            string strType;
            objFile.MimeType = s_Types.TryGetValue(Path.GetExtension(strPath).ToLowerInvariant(), out strType) ? strType : "application/octet-stream";
            if (IsNative(strPath))
            {
                string[] arrExports = Directory.GetFiles(Path.GetDirectoryName(strPath), Path.GetFileName(strPath) + ".*").Where(e => e != strPath).ToArray();
                objFile.Title = Path.GetFileNameWithoutExtension(strPath);
                objFile.ExportLinks = arrExports.Where(e => s_Types.ContainsKey(Path.GetExtension(Made(e))))
                    .ToDictionary(e => s_Types[Path.GetExtension(Made(e))], e => LinkOf(p_Root, e));
                objFile.FileSize = arrExports.Select(e => (long?)SizeOf(e)).Max();
                return objFile;
            }
            objFile.FileExtension = Path.GetExtension(strPath).TrimStart('.').ToLowerInvariant();
            objFile.FileSize = SizeOf(p_Path);
            objFile.DownloadUrl = LinkOf(p_Root, p_Path);
            return objFile;
        }
    }
}
