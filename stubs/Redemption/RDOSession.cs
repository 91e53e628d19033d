// Stands in for RDOSession and RDOPstStore of Redemption (RDO objects over Outlook's MAPI), which
// can't be had. A PST store here is one XML file at the .pst path: <PstStore> holding <Folder>
// trees nested by folder name, from the root down. Each new folder or saved item is added at once
// as the branch that leads to it, written before the closing tag (as a real PST keeps each saved
// item); LogonPstStore merges all the trees by name, and RDOPstStore.Save rewrites the file as
// the one whole tree.
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Redemption
{
    public class RDOSession
    {
        private RDOPstStore m_objStore;

        /// <summary>
        /// Opens the store at Path with what it holds, or a new empty one (the file is made by the
        /// first folder or item). Format (Unicode or ANSI in the real library) is not used.
        /// </summary>
        public RDOPstStore LogonPstStore(string Path, int Format = 1, string DisplayName = null)
        {
            m_objStore = new RDOPstStore(Path, DisplayName);
            return m_objStore;
        }

        /// <summary>Logs on to the default profile: there is none here, only the stores added to it.</summary>
        public void Logon()
        {
        }

        public RDOStores Stores { get { return new RDOStores(this); } }

        /// <summary>Closes the store; what was saved is in the file already.</summary>
        public void Logoff()
        {
            m_objStore = null;
        }
    }

    public class RDOStores
    {
        private readonly RDOSession m_objSession;

        internal RDOStores(RDOSession p_objSession) { m_objSession = p_objSession; }

        /// <summary>Opens (or makes) the PST store at Path, as LogonPstStore does.</summary>
        public RDOPstStore AddPSTStore(string Path, int Format = 1)
        {
            return m_objSession.LogonPstStore(Path, Format);
        }
    }

    public class RDOPstStore
    {
        private static readonly XmlSerializer m_objSerializer = new XmlSerializer(typeof(RDOFolder));

        internal RDOPstStore(string p_strPath, string p_strDisplayName)
        {
            PstPath = p_strPath;
            string strFileName = p_strPath.Substring(p_strPath.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            Name = string.IsNullOrEmpty(p_strDisplayName) ? Path.GetFileNameWithoutExtension(strFileName) : p_strDisplayName;
            IPMRootFolder = new RDOFolder { Name = "Top of Personal Folders", m_objStore = this };
            if (!File.Exists(p_strPath) || new FileInfo(p_strPath).Length == 0)
                return;
            using (XmlReader objReader = XmlReader.Create(p_strPath, new XmlReaderSettings { CheckCharacters = false }))
            {
                objReader.ReadStartElement("PstStore");
                while (objReader.MoveToContent() == XmlNodeType.Element)
                    IPMRootFolder.Merge((RDOFolder)m_objSerializer.Deserialize(objReader));
            }
        }

        public string Name { get; set; }

        public string PstPath { get; private set; }

        public RDOFolder IPMRootFolder { get; private set; }

        /// <summary>Checks the store's folder tree: the root folder is always there.</summary>
        public void ValidateIPMTree()
        {
        }

        /// <summary>Rewrites the file as one tree of everything in the store (through a .tmp file).</summary>
        public void Save()
        {
            Write(IPMRootFolder, PstPath + ".tmp", FileMode.Create);
            File.Delete(PstPath);
            File.Move(PstPath + ".tmp", PstPath);
        }

        /// <summary>
        /// Adds one tree that starts at the root folder before the closing tag (p_Mode OpenOrCreate)
        /// or as a new file (Create); a failed write is cut off again.
        /// </summary>
        internal void Write(RDOFolder p_objTree, string p_strPath, FileMode p_Mode)
        {
            string strDirectory = Path.GetDirectoryName(p_strPath);
            if (!string.IsNullOrEmpty(strDirectory))
                Directory.CreateDirectory(strDirectory);
            // Characters that XML 1.0 does not allow (control characters in a body) are written
            // as character references, which the reader above accepts.
            XmlWriterSettings objSettings = new XmlWriterSettings { OmitXmlDeclaration = true, CheckCharacters = false, Indent = true, Encoding = new UTF8Encoding(false) };
            XmlSerializerNamespaces objNamespaces = new XmlSerializerNamespaces();
            objNamespaces.Add(string.Empty, string.Empty);
            byte[] arrTail = Encoding.ASCII.GetBytes("</PstStore>\n");
            using (FileStream objStream = new FileStream(p_strPath, p_Mode, FileAccess.Write))
            {
                long lStart = Math.Max(objStream.Length - arrTail.Length, 0);
                objStream.Position = lStart;
                try
                {
                    if (lStart == 0)
                        objStream.Write(Encoding.ASCII.GetBytes("<PstStore>\n"), 0, 11);
                    using (XmlWriter objWriter = XmlWriter.Create(objStream, objSettings))
                        m_objSerializer.Serialize(objWriter, p_objTree, objNamespaces);
                    objStream.WriteByte((byte)'\n');
                    objStream.Write(arrTail, 0, arrTail.Length);
                    objStream.Flush();
                }
                catch
                {
                    objStream.SetLength(lStart);
                    if (lStart > 0)
                        objStream.Write(arrTail, 0, arrTail.Length);
                    throw;
                }
            }
        }
    }
}
