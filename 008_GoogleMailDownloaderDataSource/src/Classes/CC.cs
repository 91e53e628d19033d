namespace GoogleMailDownloaderDataSource.Classes
{
    /// <summary>
    /// 联系人。
    /// </summary>
    public class CC
    {
        /// <summary>
        /// 用户名（对方姓名）。
        /// </summary>
        public string m_userName;

        /// <summary>
        /// 电子邮件地址。
        /// </summary>
        public string m_emailAddress;
        
    }
}
