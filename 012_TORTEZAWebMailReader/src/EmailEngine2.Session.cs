using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ICloudReader = TORTEZA.Reader.Reader2.ICloudReader;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// The reader's IMAP work besides downloading (folder list, UIDs of a folder, deleting mails),
    /// each on a session of its own made by the engine's connection and login code.
    /// </summary>
    internal partial class EmailEngine2
    {
        #region Session :: WebMail

        private static readonly Regex m_objListLine = new Regex(@"^\* LIST \(([^)]*)\) (?:NIL|""((?:[^""\\]|\\.)*)"") (?:""((?:[^""\\]|\\.)*)""|(\S+))\r?$", RegexOptions.Multiline);
        private static readonly Regex m_objFetchLine = new Regex(@"^\* \d+ FETCH \((.*)\)\r?$", RegexOptions.Multiline);

        /// <summary>The result of the last download or session (LOGIN_FAILED, CONNECTION_STATE_ERROR, ...).</summary>
        internal ICloudReader.ErrorCode_Messages LastError
        {
            get { return LastErrorCode; }
            set { LastErrorCode = value; }
        }

        /// <summary>A folder name as an IMAP quoted string, as SELECT takes it.</summary>
        internal static string GetImapFolderName(string p_strFolderName)
        {
            return QuoteImapString(p_strFolderName);
        }

        /// <summary>
        /// Fills p_objMailboxes with each selectable folder's IMAP name and message count, in the
        /// server's order. False when the session or the LIST fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ListMailboxes(Dictionary<string, int> p_objMailboxes, out string p_strSeparator)
        {
            string strSeparator = "/";
            bool bResult = RunSession(delegate (SslStream p_sslStream)
            {
                bool bOK;
                string strReply = SendCommand(p_sslStream, "LIST \"\" \"*\"", out bOK);
                if (!bOK)
                    return false;
                foreach (Match objMatch in m_objListLine.Matches(strReply))
                {
                    if (objMatch.Groups[2].Success && objMatch.Groups[2].Value.Length > 0)
                        strSeparator = Regex.Replace(objMatch.Groups[2].Value, @"\\(.)", "$1");
                    string strAttributes = objMatch.Groups[1].Value.ToLower();
                    if (strAttributes.Contains("\\noselect") || strAttributes.Contains("\\nonexistent"))
                        continue;
                    string strName = objMatch.Groups[3].Success ? Regex.Replace(objMatch.Groups[3].Value, @"\\(.)", "$1") : objMatch.Groups[4].Value;
                    string strStatus = SendCommand(p_sslStream, "STATUS " + QuoteImapString(strName) + " (MESSAGES)", out bOK);
                    Match objCount = Regex.Match(strStatus, @"MESSAGES (\d+)");
                    p_objMailboxes[strName] = objCount.Success ? int.Parse(objCount.Groups[1].Value) : 0;
                }
                return true;
            });
            p_strSeparator = strSeparator;
            return bResult;
        }

        /// <summary>
        /// The UIDs of a folder, each with its Flags name (Read when \Seen is set, else Unread);
        /// null when the session, SELECT or FETCH fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Dictionary<string, string> GetMailFlags(string p_strFolderName)
        {
            Dictionary<string, string> objMails = new Dictionary<string, string>();
            bool bResult = RunSession(delegate (SslStream p_sslStream)
            {
                bool bOK;
                string strReply = SendCommand(p_sslStream, "SELECT " + QuoteImapString(p_strFolderName), out bOK);
                if (!bOK)
                    return false;
                if (Regex.IsMatch(strReply, @"^\* 0 EXISTS", RegexOptions.Multiline))
                    return true;
                strReply = SendCommand(p_sslStream, "UID FETCH 1:* (FLAGS)", out bOK);
                foreach (Match objMatch in m_objFetchLine.Matches(strReply))
                {
                    Match objUid = Regex.Match(objMatch.Groups[1].Value, @"UID (\d+)");
                    if (objUid.Success)
                        objMails[objUid.Groups[1].Value] = Regex.IsMatch(objMatch.Groups[1].Value, @"FLAGS \([^)]*\\Seen", RegexOptions.IgnoreCase) ? Flags.Read.ToString() : Flags.Unread.ToString();
                }
                return bOK;
            });
            return bResult ? objMails : null;
        }

        /// <summary>
        /// Deletes the mails with the given UIDs from a folder (\Deleted, then EXPUNGE).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool DeleteMails(string p_strFolderName, List<string> p_objUIDs)
        {
            return RunSession(delegate (SslStream p_sslStream)
            {
                bool bOK;
                SendCommand(p_sslStream, "SELECT " + QuoteImapString(p_strFolderName), out bOK);
                if (bOK)
                    SendCommand(p_sslStream, "UID STORE " + string.Join(",", p_objUIDs) + " +FLAGS.SILENT (\\Deleted)", out bOK);
                if (bOK)
                    SendCommand(p_sslStream, "EXPUNGE", out bOK);
                return bOK;
            });
        }

        /// <summary>
        /// Connects, logs in, runs p_objWork and logs out. False (with LastErrorCode set to
        /// LOGIN_FAILED or CONNECTION_STATE_ERROR) when any step fails. The demo stop, which keeps
        /// the engine from reading replies, applies to downloads only and is lifted meanwhile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RunSession(Func<SslStream, bool> p_objWork)
        {
            bool bDemoComplete = m_bDemoComplete;
            bool bResult = false;
            SslStream sslStream = null;
            try
            {
                m_bDemoComplete = false;
                LastErrorCode = ICloudReader.ErrorCode_Messages.NO_ERROR;
                CreateTCPForEmails();
                if (m_tcpClient != null && m_tcpClient.Connected)
                {
                    sslStream = new SslStream(m_tcpClient.GetStream());
                    sslStream.ReadTimeout = 600000;
                    if (AuthenticateAndLoginforEmail(ref sslStream) && LastErrorCode != ICloudReader.ErrorCode_Messages.LOGIN_FAILED)
                        bResult = p_objWork(sslStream);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "RunSession", ex);
            }
            finally
            {
                if (!bResult && LastErrorCode != ICloudReader.ErrorCode_Messages.LOGIN_FAILED)
                    LastErrorCode = ICloudReader.ErrorCode_Messages.CONNECTION_STATE_ERROR;
                try
                {
                    if (sslStream != null)
                    {
                        this.logout(sslStream, 1);
                        sslStream.Close();
                    }
                    CloseTCPForEmail();
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "RunSession", ex);
                }
                m_bDemoComplete = bDemoComplete;
            }
            return bResult;
        }

        /// <summary>
        /// Sends one tagged command and returns the reply text; p_bResult is false when the server
        /// refused it or no reply came.
        /// </summary>
        private string SendCommand(SslStream p_sslStream, string p_strCommand, out bool p_bResult)
        {
            ReceiveResponseParams objResponseDetail = new ReceiveResponseParams();
            objResponseDetail.command = "$ " + p_strCommand + "\r\n";
            objResponseDetail.ssl = p_sslStream;
            objResponseDetail.bAppendDataTofile = false;
            string strReply = receiveResponseForEmail(objResponseDetail);
            p_bResult = objResponseDetail.result && strReply != null;
            return strReply ?? string.Empty;
        }

        #endregion
    }
}
