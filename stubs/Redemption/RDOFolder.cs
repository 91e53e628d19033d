// Stands in for RDOFolder, RDOFolders and RDOItems of Redemption (RDO objects over Outlook's
// MAPI): a folder of the store that RDOSession keeps in its XML file, with its items and
// subfolders. Collections are indexed from 1, as in the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Redemption
{
    [XmlRoot("Folder"), XmlType("Folder")]
    public class RDOFolder
    {
        internal RDOFolder m_objParent;
        /// <summary>Set on the root folder only.</summary>
        internal RDOPstStore m_objStore;

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>The class of the items the folder shows: IPM.Note, IPM.Contact, IPM.Appointment.</summary>
        [XmlAttribute]
        public string DefaultMessageClass { get; set; } = "IPM.Note";

        /// <summary>The stored items and subfolders, public only for XmlSerializer; use Items and Folders.</summary>
        [XmlElement("Item")]
        public List<RDOMail> m_lstItems = new List<RDOMail>();

        [XmlElement("Folder")]
        public List<RDOFolder> m_lstFolders = new List<RDOFolder>();

        [XmlIgnore]
        public RDOFolders Folders { get { return new RDOFolders(this); } }

        [XmlIgnore]
        public RDOItems Items { get { return new RDOItems(this); } }

        /// <summary>The store that holds the folder.</summary>
        [XmlIgnore]
        public RDOPstStore Store { get { return m_objParent == null ? m_objStore : m_objParent.Store; } }

        /// <summary>"\\&lt;store name&gt;\&lt;folder&gt;\..." below the root, as Outlook shows it.</summary>
        [XmlIgnore]
        public string FolderPath { get { return m_objParent == null ? "\\\\" + (Store == null ? "" : Store.Name) : m_objParent.FolderPath + "\\" + Name; } }

        /// <summary>Takes the folder out of its parent; the file has it until the store is saved.</summary>
        public void Delete()
        {
            if (m_objParent != null)
                m_objParent.m_lstFolders.Remove(this);
        }

        /// <summary>Appends to the file the branch from the root to this folder, holding p_objItem.</summary>
        internal void Commit(RDOMail p_objItem)
        {
            RDOFolder objBranch = new RDOFolder { Name = Name, DefaultMessageClass = DefaultMessageClass };
            if (p_objItem != null)
                objBranch.m_lstItems.Add(p_objItem);
            RDOFolder objFolder = this;
            for (; objFolder.m_objParent != null; objFolder = objFolder.m_objParent)
            {
                RDOFolder objUp = new RDOFolder { Name = objFolder.m_objParent.Name, DefaultMessageClass = objFolder.m_objParent.DefaultMessageClass };
                objUp.m_lstFolders.Add(objBranch);
                objBranch = objUp;
            }
            if (objFolder.m_objStore != null)
                objFolder.m_objStore.Write(objBranch, objFolder.m_objStore.PstPath, System.IO.FileMode.OpenOrCreate);
        }

        /// <summary>Adds a tree read from the file: its items, and its subfolders merged by name.</summary>
        internal void Merge(RDOFolder p_objTree)
        {
            DefaultMessageClass = p_objTree.DefaultMessageClass;
            m_lstItems.AddRange(p_objTree.m_lstItems);
            foreach (RDOFolder objTreeFolder in p_objTree.m_lstFolders)
            {
                RDOFolder objFolder = m_lstFolders.Find(f => string.Equals(f.Name, objTreeFolder.Name, StringComparison.OrdinalIgnoreCase));
                if (objFolder == null)
                {
                    objFolder = new RDOFolder { Name = objTreeFolder.Name, m_objParent = this };
                    m_lstFolders.Add(objFolder);
                }
                objFolder.Merge(objTreeFolder);
            }
        }
    }

    /// <summary>Redemption's RDOFolder with more of MAPI's folder properties; here the same folder.</summary>
    public class RDOFolder2 : RDOFolder
    {
    }

    public class RDOFolders : IEnumerable<RDOFolder>
    {
        private readonly RDOFolder m_objParent;

        internal RDOFolders(RDOFolder p_objParent) { m_objParent = p_objParent; }

        public int Count { get { return m_objParent.m_lstFolders.Count; } }

        public RDOFolder this[int Index] { get { return m_objParent.m_lstFolders[Index - 1]; } }

        public RDOFolder Add(string Name, string DefaultMessageClass = "IPM.Note")
        {
            RDOFolder objFolder = new RDOFolder { Name = Name, DefaultMessageClass = DefaultMessageClass, m_objParent = m_objParent };
            m_objParent.m_lstFolders.Add(objFolder);
            objFolder.Commit(null);
            return objFolder;
        }

        /// <summary>A folder of Outlook's folder type (olFolderContacts 10, olFolderCalendar 9, mail otherwise).</summary>
        public RDOFolder Add(string Name, int FolderType)
        {
            return Add(Name, FolderType == 10 ? "IPM.Contact" : FolderType == 9 ? "IPM.Appointment" : "IPM.Note");
        }

        public IEnumerator<RDOFolder> GetEnumerator() { return m_objParent.m_lstFolders.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RDOItems : IEnumerable<RDOMail>
    {
        private readonly RDOFolder m_objFolder;

        internal RDOItems(RDOFolder p_objFolder) { m_objFolder = p_objFolder; }

        public int Count { get { return m_objFolder.m_lstItems.Count; } }

        public RDOMail this[int Index] { get { return m_objFolder.m_lstItems[Index - 1]; } }

        /// <summary>A new item of the folder; it is in the folder (and the file) once it is saved.</summary>
        public RDOMail Add(string MessageClass = "IPM.Note")
        {
            return new RDOMail(m_objFolder) { MessageClass = MessageClass };
        }

        public IEnumerator<RDOMail> GetEnumerator() { return m_objFolder.m_lstItems.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
