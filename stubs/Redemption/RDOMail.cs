// Stands in for RDOMail, RDOAttachments and RDOAttachment of Redemption (RDO objects over
// Outlook's MAPI): an item of the store that RDOSession keeps in its XML file. A mail keeps its
// fields and attachments; a contact or calendar item imported from a vCard or iCalendar file
// keeps that text whole (ImportedText) in place of the MAPI properties the real library fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Redemption
{
    /// <summary>Formats RDOMail.Import reads.</summary>
    public enum rdoSaveAsType
    {
        olVCard,
        olICal
    }

    [XmlType("Item")]
    public class RDOMail
    {
        private RDOFolder m_objFolder;

        /// <summary>For XmlSerializer; items are made by RDOItems.Add.</summary>
        public RDOMail() { }

        internal RDOMail(RDOFolder p_objFolder) { m_objFolder = p_objFolder; }

        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public DateTime SentOn { get; set; }
        public DateTime ReceivedTime { get; set; }
        public bool UnRead { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        /// <summary>The vCard or iCalendar text given to Import; null for a mail.</summary>
        public string ImportedText { get; set; }

        /// <summary>The stored attachments, public only for XmlSerializer; use Attachments.</summary>
        [XmlElement("Attachment")]
        public List<RDOAttachment> m_lstAttachments = new List<RDOAttachment>();

        [XmlIgnore]
        public RDOAttachments Attachments { get { return new RDOAttachments(m_lstAttachments); } }

        /// <summary>
        /// Fills the item from a vCard or iCalendar file: keeps the text and takes the subject from
        /// the card's FN or the first SUMMARY.
        /// </summary>
        public void Import(string Path, rdoSaveAsType Type)
        {
            ImportedText = File.ReadAllText(Path);
            string strKey = Type == rdoSaveAsType.olVCard ? "FN" : "SUMMARY";
            foreach (string strLine in ImportedText.Split('\n'))
            {
                if (strLine.StartsWith(strKey + ":", StringComparison.OrdinalIgnoreCase) || strLine.StartsWith(strKey + ";", StringComparison.OrdinalIgnoreCase))
                {
                    Subject = strLine.Substring(strLine.IndexOf(':') + 1).TrimEnd('\r').Replace("\\,", ",").Replace("\\;", ";");
                    break;
                }
            }
        }

        /// <summary>Puts a new item into its folder and the store's file.</summary>
        public void Save()
        {
            if (m_objFolder == null || m_objFolder.m_lstItems.Contains(this))
                return;
            m_objFolder.m_lstItems.Add(this);
            m_objFolder.Commit(this);
        }
    }

    public class RDOAttachments : IEnumerable<RDOAttachment>
    {
        private readonly List<RDOAttachment> m_lstAttachments;

        internal RDOAttachments(List<RDOAttachment> p_lstAttachments) { m_lstAttachments = p_lstAttachments; }

        public int Count { get { return m_lstAttachments.Count; } }

        public RDOAttachment this[int Index] { get { return m_lstAttachments[Index - 1]; } }

        /// <summary>Adds a copy of the file at Source, named as the file.</summary>
        public RDOAttachment Add(string Source)
        {
            string strFileName = Source.Substring(Source.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            RDOAttachment objAttachment = new RDOAttachment { FileName = strFileName, DisplayName = strFileName, Data = File.ReadAllBytes(Source) };
            m_lstAttachments.Add(objAttachment);
            return objAttachment;
        }

        public IEnumerator<RDOAttachment> GetEnumerator() { return m_lstAttachments.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    [XmlType("Attachment")]
    public class RDOAttachment
    {
        [XmlAttribute] public string FileName { get; set; }
        [XmlAttribute] public string DisplayName { get; set; }
        /// <summary>The file's bytes (base64 in the store).</summary>
        public byte[] Data { get; set; }

        [XmlIgnore]
        public int Size { get { return Data == null ? 0 : Data.Length; } }
    }
}
