/*
 * Plain data holder for one attachment: file name, id, extension, raw bytes, size and header text,
 * with no behavior of its own.
 */
namespace GoogleMailDownloaderDataSource.Classes
{
    class Attachment
    {
        public string m_AttachmentFileName;
        public string m_AttachmentId;
        public string m_AttachmentExtension;
        public byte[] m_AttachmentData;
        public int m_AttachmentSize;
        public string m_AttachmentHeader;
    }
}
