/*
 * Holds one recipient's display name and email address as public fields.
 */
namespace GoogleMailDownloaderDataSource.Classes
{
    public class To
    {
        public string m_userName ;
        public string m_emailAddress;
    }
}
