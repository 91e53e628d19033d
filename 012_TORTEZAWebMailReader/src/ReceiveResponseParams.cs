using System.Net.Security;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// One IMAP command sent by EmailEngine2 and what became of its reply.
    /// </summary>
    internal class ReceiveResponseParams
    {
        /// <summary>The tagged command line; empty to read the server greeting only.</summary>
        public string command = string.Empty;
        public SslStream ssl;
        /// <summary>The reply is appended to fileName instead of kept in DownloadingString.</summary>
        public bool bAppendDataTofile;
        public string fileName;
        /// <summary>False once the server answered BAD/NO or the command could not be sent.</summary>
        public bool result = true;
        /// <summary>False when the reply was cut off or refused, so the mail is not usable.</summary>
        public bool isMailProper = true;
        /// <summary>The server dropped the session (BYE System Error): reconnect and fetch again.</summary>
        public bool isForceFullyCloseConnection;
        /// <summary>Reading failed; the caller tries the download again.</summary>
        public bool RetryDownloading;
        /// <summary>Read until the tagged "$ OK" (set for every command, not for the greeting).</summary>
        public bool chkforOK_MSG;
        /// <summary>The reply text, when it was not written to a file.</summary>
        public string DownloadingString;
    }
}
