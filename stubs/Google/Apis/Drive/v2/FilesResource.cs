// Stand-in for Google.Apis.Drive.v2.FilesResource: lists and gets the files and folders under the
// account's drive folder. A file's id is its path relative to that folder ('/' separated); the
// drive folder itself is "root" ("My Drive"). DownloadUrl is the file's file: address.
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
                    lstPaths.AddRange(Directory.GetFileSystemEntries(strRoot, "*", SearchOption.AllDirectories));
                lstPaths.Sort(StringComparer.Ordinal);
                int iStart = string.IsNullOrEmpty(PageToken) ? 0 : int.Parse(PageToken);
                int iCount = MaxResults ?? 100;
                return new FileList
                {
                    Items = lstPaths.Skip(iStart).Take(iCount).Select(p => Describe(strRoot, p)).ToList(),
                    NextPageToken = iStart + iCount < lstPaths.Count ? (iStart + iCount).ToString() : null
                };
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

        private static DriveFile Describe(string p_Root, string p_Path)
        {
            string strParent = IdOf(p_Root, Path.GetDirectoryName(p_Path));
            DriveFile objFile = new DriveFile
            {
                Id = IdOf(p_Root, p_Path),
                Title = Path.GetFileName(p_Path),
                Parents = new List<ParentReference> { new ParentReference { Id = strParent == "" ? "root" : strParent, IsRoot = strParent == "" } }
            };
            if (Directory.Exists(p_Path))
            {
                objFile.MimeType = FolderMimeType;
                return objFile;
            }
            string strExtension = Path.GetExtension(p_Path).TrimStart('.').ToLowerInvariant();
            objFile.FileExtension = strExtension;
            objFile.FileSize = new FileInfo(p_Path).Length;
            objFile.MimeType = strExtension == "txt" ? "text/plain" : strExtension == "pdf" ? "application/pdf" : "application/octet-stream";
            objFile.DownloadUrl = new Uri(p_Path).AbsoluteUri;
            return objFile;
        }
    }
}
