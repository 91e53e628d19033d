/*
 * Downloads mails from one IMAP folder over a TCP connection wrapped in an SslStream. Each message
 * is written to a temporary .eml file, and the parsed result goes to event handlers owned by the
 * host. iterateMailIDList is the thread entry: it connects, logs in, selects the folder, and then
 * handles each UID in the supplied dictionary. For each UID it polls the pause, logout and skip
 * handlers, fetches the body or headers, restores the unread flag where needed, parses the file
 * through ProcessMail and reports success or failure through events. Every command is tagged "$"
 * and goes through receiveResponseForEmail, which hands the reading to GetDownloadedStringEmail;
 * that loop reads until a tagged "$ OK" or a known error reply. The methods share m_tcpClient, the
 * pause, logout and demo flags, LastErrorCode and isUse_Max_Value, and a lost connection is
 * rebuilt through retryConnection or RETRY_Connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Security.Authentication;
using System.Threading;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using ICloudReader = TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.Reader;
using Chilkat;
using TORTEZA.Reader.Reader2;

namespace TORTEZA.WebMailReader
{
/// <summary>
/// this dll is used only for download the mails in reader 
/// </summary>
internal partial class EmailEngine2
{
    #region Delegates

    /// <summary>
    /// Asked with the mail's unique ID and folder ID before each fetch; a true answer makes the
    /// loop skip that UID without downloading it.
    /// </summary>
    public delegate bool CheckPreviousMailDownload(string p_MailID, string p_FolderID);
    public event CheckPreviousMailDownload eve_CheckPreviousMailDownload = null;


    /// <summary>
    /// Raised with the UID and folder ID when the reconnect-and-refetch attempts run out and the
    /// last fetch still reports failure.
    /// </summary>
    public delegate bool AddSkipMailID(string p_MailID, string p_folderID);
    public event AddSkipMailID eve_AddSkipMailID = null;

    /// <summary>
    /// Asked with the raw UID and the folder ID; true makes the loop skip the UID before any temp
    /// file or fetch is made.
    /// </summary>
    public delegate bool CheckSkipMailID(string p_Id, string p_KeyID);
    public event CheckSkipMailID eve_CheckSkipMailID = null;

    public delegate bool CheckUidList(string p_Uid);
    public event CheckUidList eve_CheckReadFlagUidList = null;

    /// <summary>
    /// Receives each properly parsed mail together with its ID and a MailEntry; the returned bool
    /// is stored in m_bDemoComplete, so a true answer stops a demo run at its next check.
    /// </summary>
    public delegate bool GetSysEmail(Mail p_objMail, MailID p_MailID, MailEntry p_MailEntry);
    public event GetSysEmail eve_GetSysEmail = null;

    /// <summary>
    /// Raised with the remove flag true and no info after a mail is reported successfully, and with
    /// false plus an ImproperMailInfo when a parsed mail is improper or failed.
    /// </summary>
    public delegate void SetInvlidID(string id, bool p_Isremove, ImproperMailInfo p_MailInfo);
    public event SetInvlidID eve_SetInvlidID = null;

    public delegate void UpdateLastDownloadID(string p_ID, string p_FolderID);
    public event UpdateLastDownloadID eve_UpdateLastDownloadID = null;

    /// <summary>
    /// Polled at several points; while it answers true, checkPauseFlag keeps polling and then
    /// rebuilds the connection.
    /// </summary>
    public delegate bool CheckPauseStatus();
    public event CheckPauseStatus eve_CheckPauseStatus = null;

    /// <summary>
    /// A true answer sets m_bLogOut and LastErrorCode to CONNECTION_STATE_ERROR and ends the
    /// current step or the whole run.
    /// </summary>
    public delegate bool CheckLogOut();
    public event CheckLogOut eve_CheckLogout = null;

    /// <summary>
    /// Raised from the per-mail catch with the folder, temp .eml path, MailID and UID of the mail
    /// whose processing threw.
    /// </summary>
    public delegate void AddUidInvalidList(string folderName, FolderID p_folderId, string EmlFileName,
                                    MailID mailid, string uid);
    public event AddUidInvalidList eve_AddUidInvalidList = null;

    /// <summary>
    /// Raised by checkInternet with 1 on each one-minute check while offline and with 0 once the
    /// lookup succeeds again.
    /// </summary>
    public delegate void CheckForConnection(int p_ErrorCode);
    public event CheckForConnection eve_CheckForConnection = null;

    /// <summary>
    /// Re-raised from each MailManipulator's attachment event through
    /// mailProcessing_eGetAttachment.
    /// </summary>
    public event AttachmentFound eGetAttachment;

    #endregion

    #region Variables

    /// <summary>
    /// Shared by all instances and created once in the static constructor.
    /// </summary>
    public static Logger.ExceptionLogger m_objLogFile;
    public string m_sUserName;
    public string m_sPassword;
    public string hostName;
    public string m_MailBoxID;
    public string m_MailboxReaderID;

    public int m_ReadTimeOut;
    private string CLASS_NAME;
    private string DestinationPath;

    private TcpClient m_tcpClient;
 
    /// <summary>
    /// True for mails marked read and false for unread ones. Besides choosing the "-1" or "-0" ID
    /// suffix, it sets the receive timeout of the next TCP connection: int.MaxValue when true,
    /// RECEIVE_tIMEOUT when false.
    /// </summary>
    private bool isUse_Max_Value;
    private bool bStopProcess;

    /// <summary>
    /// Last answer from eve_CheckPauseStatus; checkPauseFlag loops while it is true.
    /// </summary>
    private bool m_bPauseBackup;

    /// <summary>
    /// Last answer from eve_CheckLogout; checkPauseFlag returns early when it is set.
    /// </summary>
    private bool m_bLogOut;

    /// <summary>
    /// Receive timeout in milliseconds, used for sockets opened while the current mail is unread.
    /// </summary>
    private int RECEIVE_tIMEOUT;    
    /// <summary>
    /// Counts zero-byte reads across calls and replies; it is reset only when it reaches
    /// DETECT_BAD_DATA_ATTEMPT_COUNT, so counts can carry over from one command to the next.
    /// </summary>
    private int m_NumberOf_Zero_Bytes_occur;
    /// <summary>
    /// Number of zero-byte reads after which the reply is abandoned and the mail marked improper.
    /// </summary>
    private int DETECT_BAD_DATA_ATTEMPT_COUNT;
    /// <summary>
    /// Upper bound for reconnect-and-refetch attempts in iterateMailIDList's retry loop.
    /// </summary>
    private int RETRY_DOWNLOADING_COUNT;
    /// <summary>
    /// Incremented on each OVERQUOTA reply and reset to zero after every mail that is reported
    /// successfully.
    /// </summary>
    private int m_iLimitReach_MailCount;

    /// <summary>
    /// Taken from the thread data; supplies DownloadOnlyHeaders and the optional date range.
    /// </summary>
    private DownloadParams downLoadParams;
    public int PortNumber;

    public bool m_bDemoVersion;
    /// <summary>
    /// Set from the eve_GetSysEmail result; when m_bDemoVersion is also true, the checks scattered
    /// through the download path stop work with DEMO_COMPLETED.
    /// </summary>
    public bool m_bDemoComplete;
    public bool m_bResume;


    /// <summary>
    /// Records why a run or step stopped (demo end, logout, login failure); it is set in several
    /// places and not cleared here.
    /// </summary>
    ICloudReader.ErrorCode_Messages LastErrorCode;

    private ThreadData m_ThreadData;

    /// <summary>
    /// The mail dictionary's value is compared with Flags.Unread.ToString(), that is "Unread"; any
    /// other value is treated as read.
    /// </summary>
    public enum Flags
    {
        Read = 0,
        Unread = 1
    }
    #endregion

    #region Constructor
	//constructor
    public EmailEngine2()
    {
        m_sUserName = String.Empty;
        m_sPassword = String.Empty;
        hostName = String.Empty;
        m_MailBoxID = String.Empty;
        m_MailboxReaderID = String.Empty;

        m_ReadTimeOut = int.MaxValue;
        CLASS_NAME = "EmailEngine2";
        DestinationPath = String.Empty;
       
        m_tcpClient = null;

        isUse_Max_Value = true;
        bStopProcess = false;

        m_bPauseBackup = false;

        m_bLogOut = false;
       
        // Two-second receive timeout for connections opened while handling an unread mail.
        RECEIVE_tIMEOUT = 2000;
        m_NumberOf_Zero_Bytes_occur = 0;
        DETECT_BAD_DATA_ATTEMPT_COUNT = 3;
        RETRY_DOWNLOADING_COUNT = 3;
        m_iLimitReach_MailCount = 0;

        downLoadParams = null;

        m_bDemoVersion = false;
        m_bDemoComplete = false;
        m_bResume = false;

        m_ThreadData = new ThreadData();
    }

    //static constructor
    static EmailEngine2()
    {
        // Runs once before first use, so every instance logs to the same logger.
        m_objLogFile = new Logger.ExceptionLogger("EmailEngine");
    }

    #endregion


 

    #region Iterate Mail  List :: WebMail

    // This is client method which uses the TCP Redirect

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void iterateMailIDList(object p_ThreadObj)
    {
        #region Variable Declaration

        // Thread entry; p_ThreadObj must be a ThreadData carrying the response params, folder,
        // destination, download params, UID dictionary and resume flag. Every exit, including the
        // early returns, passes through the finally block, which sends LOGOUT and closes the
        // stream and socket.
        string folderName = null;
        SslStream sslStream = null;
        FolderID folderId = null;

        ReceiveResponseParams objResponseDetail = null;

        string tempPath = null;

        MailManipulator mailProcessing = null;

        Dictionary<string, string> mailIDList = new Dictionary<string, string>();
        MailID mailid = null;

        #endregion

        try
        {
            // A wrong argument type throws here; the outer catch logs it and the finally block
            // still runs with a null stream.
            objResponseDetail = ((ThreadData)p_ThreadObj)._Params;
            folderId = ((ThreadData)p_ThreadObj).folderId;
            folderName = ((ThreadData)p_ThreadObj).folderName;
            string folderPath = ((ThreadData)p_ThreadObj).folderPath;
            this.DestinationPath = ((ThreadData)p_ThreadObj).destinationPath;
            this.downLoadParams = ((ThreadData)p_ThreadObj).downLoadParams;
            mailIDList = ((ThreadData)p_ThreadObj).mailIDDictionary;
            m_bResume = ((ThreadData)p_ThreadObj).ResumeDownload;


            // A finished demo stops before any connection is opened.
            if (m_bDemoVersion)
                if (m_bDemoComplete)
                {
                    LastErrorCode = ICloudReader.ErrorCode_Messages.DEMO_COMPLETED;//(2, "demo completed");
                    return;
                }

            // Blocks until the DNS check succeeds, polling once a minute.
            checkInternet();
            // The socket's receive timeout follows isUse_Max_Value, which on a fresh instance is
            // true, so no practical timeout applies.
            CreateTCPForEmails();

            // When connecting failed, retryConnection connects, logs in and selects the folder;
            // otherwise only TLS and LOGIN happen here, and SELECT is sent below.
            if (m_tcpClient == null || !m_tcpClient.Connected)
            {
                this.retryConnection(folderName, ref sslStream);
            }
            else
            {
                sslStream = new SslStream(m_tcpClient.GetStream());
                // Ten-minute read timeout on the stream.
                sslStream.ReadTimeout = 60*1000*10;
                // The returned bool is ignored; a failed login only shows up later as failing
                // command replies.
                AuthenticateAndLoginforEmail(ref sslStream);
            }
            bool bInterrupted;

            // Logout is checked once after connecting and again before every UID.
            if (eve_CheckLogout != null)
            {
                m_bLogOut = bInterrupted = eve_CheckLogout();
                if (bInterrupted)
                {
                    LastErrorCode = ICloudReader.ErrorCode_Messages.CONNECTION_STATE_ERROR;
                    return;
                }
            }

            // If the socket is still down, one more reconnect is tried; if that fails the run ends
            // through the finally block.
            if (m_tcpClient == null || !m_tcpClient.Connected)
            {
                if (!this.retryConnection(folderName, ref sslStream) ||
                    !sslStream.CanRead || !m_tcpClient.Connected)
                    return;
            }

            if (m_tcpClient.Connected && sslStream.CanRead)
            {

                // Commands carry the tag "$" so the reader can stop at the tagged "$ OK" line.
                objResponseDetail.command = "$ SELECT " + folderName + "\r\n";
                objResponseDetail.ssl = sslStream;
                objResponseDetail.bAppendDataTofile = false;
                objResponseDetail.ssl.ReadTimeout = 600000;


                // A pause here makes checkPauseFlag wait and then rebuild the session through the
                // ref stream.
                if (eve_CheckPauseStatus != null)
                {
                    m_bPauseBackup = bInterrupted = eve_CheckPauseStatus();
                    if (bInterrupted)
                        this.checkPauseFlag(folderName, ref sslStream);
                }

                receiveResponseForEmail(objResponseDetail);

                if (!objResponseDetail.result)
                {
                    // Up to three more SELECT attempts, each after an internet check; the loop
                    // exits on the first success, and the UID loop runs even if every attempt
                    // failed.
                    for (int i = 0; i < 3; i++)
                    {
                        checkInternet();
                        receiveResponseForEmail(objResponseDetail);

                        if (objResponseDetail.result == true)
                        {
                            break;
                        }
                    }

                }

                // Each key is a message UID; its value is the read state.
                foreach (string key in mailIDList.Keys)
                {
                    try
                    {
                        if (m_bDemoVersion)
                            if (m_bDemoComplete)
                            {
                                LastErrorCode = ICloudReader.ErrorCode_Messages.DEMO_COMPLETED; //(2, "demo completed");
                                break;
                            }

                        m_objLogFile.LogInformation(this.CLASS_NAME + " DownloadFolderMails Current UID IS --->" + key);


                        if (eve_CheckPauseStatus != null)
                        {
                            m_bPauseBackup = bInterrupted = eve_CheckPauseStatus();
                            if (bInterrupted)
                                this.checkPauseFlag(folderName, ref sslStream);
                        }

                        if (eve_CheckLogout != null)
                        {
                            m_bLogOut = bInterrupted = eve_CheckLogout();
                            if (bInterrupted)
                            {
                                LastErrorCode = ICloudReader.ErrorCode_Messages.CONNECTION_STATE_ERROR;
                                return;
                            }
                        }

                        // Waits out any network outage before touching the socket for this UID.
                        checkInternet();

                        // If the socket dropped and reconnecting fails, this UID is skipped and
                        // the next is tried.
                        if (!m_tcpClient.Connected)
                        {
                            if (!this.retryConnection(folderName, ref sslStream) ||
                                !sslStream.CanRead || !m_tcpClient.Connected)
                            {

                                continue;
                            }
                        }
                        // A UID on the host's skip list is skipped before any file work.
                        if (eve_CheckSkipMailID != null)
                            if (eve_CheckSkipMailID(key, ((FolderID)folderId).m_strFolderID) == true)
                            {
                                continue;
                            }



                        try
                        {
                            string ID = null;
                            string strFolderID = null;
                            string Uid = null;
                            bool isSuccessfulGetMail = false;
                            bool isDownloaded = false;
                            Mail mail = null;

                            //Create Temporary EML file Path for each successfully downloaded EML
                            tempPath = null;
                            // The file name joins the reader ID, the folder ID and the UID; for
                            // example reader "R", folder "F" and UID "42" give "RF42.eml" under
                            // DestinationPath.
                            tempPath = Path.Combine(DestinationPath, folderId.m_objMailboxId.m_strReaderID + folderId.m_strFolderID + key) + ".eml";
                            try
                            {
                                // The reply is appended to this file, so any leftover from an
                                // earlier run must be removed first; the catch makes one more
                                // attempt and then gives up silently.
                                if (File.Exists(tempPath))
                                    File.Delete(tempPath);
                            }
                            catch (Exception ex)
                            {
                                try
                                {
                                    if (File.Exists(tempPath))
                                        File.Delete(tempPath);
                                }
                                catch
                                {
                                }
                            }

                            // find out whether mail is unread or not
                            if (mailIDList[key].Equals(Flags.Unread.ToString()))
                                isUse_Max_Value = false;
                            else
                                isUse_Max_Value = true;


                            //Create MailID for each EML which will use as key writing XML of each MAIL
                            if (isUse_Max_Value)
                            {
                                // The suffix folds the read state into the mail ID: UID "42" read
                                // becomes "42-1", unread becomes "42-0", so the same UID in
                                // another state gives a different unique ID.
                                Uid = key + "-1";
                            }
                            else
                            {
                                Uid = key + "-0";
                            }
                            mailid = new MailID(this.m_MailboxReaderID, this.m_MailBoxID, ((FolderID)folderId).m_strFolderID, Uid);
                            ID = mailid.GetUniqueID();
                            strFolderID = mailid.m_objFolderID.m_strFolderID;

                            //Check this Mail Whether it was already Downloaded or Not on the basis of ID and KFI
                            if (eve_CheckPreviousMailDownload != null)
                            {
                                //Mail is already downloaded then ISDownloaded will be true else it will be false
                                if (eve_CheckPreviousMailDownload(ID, strFolderID) == true)
                                {
                                    isDownloaded = true;
                                }
                            }

                            //If Resume is checked then only mail will be downloaded if has not been downloaded previously
                            if (this.m_bResume && isDownloaded)
                                continue;

                            ////If Mail has not been downloaded Previously Then Read the Complete Mail
                            if (isDownloaded)
                                continue;

                            #region Step Received Entire Body of the Mail and parse it

                            // A full body fetch, with optional date filter and reconnect retries,
                            // or a header-only fetch.
                            if (!downLoadParams.DownloadOnlyHeaders)
                            {

                                objResponseDetail = null;
                                objResponseDetail = new ReceiveResponseParams();

                                // The filter applies only when both dates are set; a mail outside
                                // the range, or whose header fetch fails, is skipped without
                                // downloading its body.
                                if (!String.IsNullOrEmpty(downLoadParams.FromFilterDate) && !String.IsNullOrEmpty(downLoadParams.ToFilterDate))
                                {
                                    bool DateandTime = ApplyDateFilterBeforeDownloading(sslStream, key);

                                    if (DateandTime == false)
                                    {
                                        continue;
                                    }
                                }
                                // A non-PEEK BODY[] fetch, which under IMAP marks the message
                                // \Seen; the unread case is undone after parsing.
                                objResponseDetail.command = "$ UID FETCH " + key + " body[]\r\n";
                                objResponseDetail.ssl = sslStream;
                                objResponseDetail.bAppendDataTofile = true;
                                objResponseDetail.fileName = tempPath;


                                receiveResponseForEmail(objResponseDetail);

                                int iCount = 0;
                                ReceiveResponseParams RetryDownloadParams = null;
                                // Set when the server replied with a system error; the session is
                                // rebuilt and the mail fetched again.
                                if (objResponseDetail.isForceFullyCloseConnection)
                                {
                                    retryConnection(folderName, ref sslStream);

                                    // retryDownloading returns null on logout or when reconnecting
                                    // fails; the flag then lets the loop below try again.
                                    RetryDownloadParams = retryDownloading(key, folderName, tempPath, ref sslStream);
                                    if (RetryDownloadParams != null)
                                    {
                                        objResponseDetail = RetryDownloadParams;

                                    }
                                    else
                                        objResponseDetail.RetryDownloading = true;

                                }

                                // Runs only while the socket is down and a retry is wanted. With
                                // RETRY_DOWNLOADING_COUNT 3, attempts happen at iCount 1, 2 and 3;
                                // at 4 the loop stops and a still-failed mail goes to the skip
                                // list.
                                while (!m_tcpClient.Connected && objResponseDetail.RetryDownloading)
                                {
                                    checkInternet();
                                    if ((++iCount) > RETRY_DOWNLOADING_COUNT)
                                    {
                                        if (!objResponseDetail.result)
                                            if (eve_AddSkipMailID != null)
                                                eve_AddSkipMailID(key, ((FolderID)folderId).m_strFolderID);

                                        break;

                                    }

                                    RetryDownloadParams = retryDownloading(key, folderName, tempPath, ref sslStream);

                                    if (RetryDownloadParams != null)
                                    {
                                        objResponseDetail = RetryDownloadParams;
                                    }
                                    else
                                        objResponseDetail.RetryDownloading = true;
                                }
                            }
                            else
                            {

                                objResponseDetail = null;
                                objResponseDetail = new ReceiveResponseParams();

                                // The header-only fetch also asks for FLAGS and is non-PEEK, so it
                                // too marks the message seen.
                                objResponseDetail.command = "$ UID FETCH " + key + " (FLAGS body[header])\r\n";
                                objResponseDetail.ssl = sslStream;
                                objResponseDetail.bAppendDataTofile = true;
                                objResponseDetail.fileName = tempPath;

                                checkInternet();
                                receiveResponseForEmail(objResponseDetail);
                                // A failed header fetch skips the mail without parsing.
                                if (!objResponseDetail.result)
                                {
                                    continue;
                                }

                            }
                            #endregion
                            #region Step : Mail Parsing

                            //Handling Mail Processing lib events

                            mailProcessing = new MailManipulator();
                            // Removing before adding keeps the handler attached once; it is
                            // detached again at the end of the iteration.
                            mailProcessing.eGetAttachment -= new AttachmentFound1(this.mailProcessing_eGetAttachment);
                            mailProcessing.eGetAttachment += new AttachmentFound1(this.mailProcessing_eGetAttachment);

                            mailProcessing.m_objMail = new Mail();

                            // For an unread mail the \Seen flag set by the fetch is removed again
                            // with UID STORE, and the parsed mail is marked unread. After this,
                            // objResponseDetail holds the STORE reply, not the fetch reply.
                            if (!isUse_Max_Value)
                            {
                                mailProcessing.m_objMail.UnRead = true;
                                objResponseDetail = null;
                                objResponseDetail = new ReceiveResponseParams();

                                objResponseDetail.command = "$ UID STORE " + key + " -FLAGS (\\Seen)\r\n";
                                objResponseDetail.ssl = sslStream;
                                objResponseDetail.bAppendDataTofile = false;
                                objResponseDetail.fileName = tempPath;

                                checkInternet();
                                receiveResponseForEmail(objResponseDetail);
                            }
                            else
                                mailProcessing.m_objMail.UnRead = false;

                            // No file means the fetch wrote nothing, so the mail is treated as
                            // improper.
                            if (!File.Exists(tempPath))
                            {
                                objResponseDetail.isMailProper = false;
                            }


                            if (!isDownloaded)
                                mail = ProcessMail(tempPath, folderPath, mailid, true, null, downLoadParams.DownloadOnlyHeaders, mailProcessing, out isSuccessfulGetMail);

                            //If MAil is proper and eml is successfully downloaded then raise the event eGetSysEmail for key generation
                            if (eve_GetSysEmail != null && isSuccessfulGetMail != false && mail != null && objResponseDetail.isMailProper)
                            {
                                // Tests the result of the last command sent, which for unread
                                // mails is the flag STORE.
                                if (objResponseDetail.result)
                                {
                            
                                    // A demo that finished on the previous mail ends the UID loop
                                    // before reporting this one.
                                    if (m_bDemoVersion)
                                        if (m_bDemoComplete)
                                        {
                                            LastErrorCode = ICloudReader.ErrorCode_Messages.DEMO_COMPLETED; //(2, "demo completed");
                                            break;
                                        }

                                    MailEntry mailEntry = new MailEntry();
                                    mailEntry.EmlFileName = tempPath;
                                    mailEntry.IsproperDownloaded = objResponseDetail.isMailProper;
                                    mailEntry.Mail_Uid = key;

                                    // The handler's answer decides whether a demo run has reached
                                    // its limit.
                                    m_bDemoComplete = eve_GetSysEmail(mail, mailid, mailEntry);


                                    mailEntry = null;
                                    ID = mailid.GetUniqueID();
                                    if (eve_SetInvlidID != null)
                                        eve_SetInvlidID(ID, true, null);
                                    ID = null;
                                    // A successfully reported mail clears the over-quota counter.
                                    m_iLimitReach_MailCount = 0;

                                }
                                else
                                    isSuccessfulGetMail = false;
                            }
                            else
                            {
                                isSuccessfulGetMail = false;
                            }
                            #endregion

                            // Only a parsed mail (mail not null) can be reported as improper; a
                            // parse that threw leaves mail null and nothing is reported here.
                            if (((!objResponseDetail.isMailProper || !isSuccessfulGetMail)) && mail != null)
                            {

                                ImproperMailInfo obj = new ImproperMailInfo();

                                ID = null;
                                try
                                {
                                    obj.EMLPath = mail.m_strEMLFilePath;
                                    obj.Subject = mail.Subject;
                                    obj.UID = key;
                                    obj.FolderName = folderName;
                                    obj.FolderId = folderId;
                                    obj.FolderPath = mail.m_strFolderPath;
                                    obj.Unread = mail.UnRead;

                                    ID = mailid.GetUniqueID();
                                    if (!isDownloaded)
                                        if (eve_SetInvlidID != null)
                                        {
                                            eve_SetInvlidID(ID, false, obj);

                                        }
                                    obj = null;
                                    ID = null;
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, " [iterateMailIDList: While adding improper mail to list] ", ex);
                                }
                            }
                            mail = null;

                        }
                        catch (Exception ex)
                        {
                            // Any exception while handling this UID is logged and reported through
                            // eve_AddUidInvalidList; the loop goes on with the next UID.
                            m_objLogFile.LogError(CLASS_NAME, " [iterateMailIDList] ", ex);

                            if (eve_AddUidInvalidList != null)
                                eve_AddUidInvalidList(folderName, folderId, tempPath, mailid, key);
                        }

                        mailid = null;
                        mailProcessing.eGetAttachment -= mailProcessing_eGetAttachment;
                    }// Main Try Ends here
                    catch (Exception ex)
                    {
                        // Keeps one bad UID from ending the whole folder loop.
                        m_objLogFile.LogError(CLASS_NAME, " iterateMailIDList::forach loop :: ", ex);
                    }
                }
            }

        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, " iterateMailIDList:::: ", ex);
        }
        finally
        {
            try
            {



                // Starting the count at 1 allows up to four LOGOUT attempts: calls with 1, 2, 3
                // and 4, since the recursion stops once the count exceeds 3.
                this.logout(sslStream, 1);

                if (sslStream != null)
                {
                    sslStream.Close();
                    sslStream.Dispose();
                    sslStream = null;
                }


                // Always leaves m_tcpClient null for the next run.
                CloseTCPForEmail();

                objResponseDetail = null;
                mailIDList = null;
                mailProcessing = null;
                p_ThreadObj = null;
                mailid = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, " iterateMailIDList::finally:: ", ex);
            }

        }
    }

    // Checking whether the connection is available or not
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void checkInternet()
    {

        // Returns at once while the DNS check succeeds. Otherwise it loops until the check passes,
        // reading the pause and logout state and reporting error code 1 each round, then sends 0.
        // A logout answer does not end this wait.
        try
        {
            if (InternetConnectionCheck() == false)
            {

                int iErrorCode = 1; bool status = false;
                while (!status)
                {
                    try
                    {
                        // The pause state is read only when a handler is set.
                        if (eve_CheckPauseStatus != null)
                            m_bPauseBackup = eve_CheckPauseStatus();

                        if (eve_CheckLogout != null)
                            m_bLogOut = eve_CheckLogout();

                        if (eve_CheckForConnection != null)
                            eve_CheckForConnection(iErrorCode);


                        // One minute between connectivity checks.
                        Thread.Sleep(1 * 1000 * 60);

                        status = InternetConnectionCheck();

                        if (status == true)
                        {
                            iErrorCode = 0;
                            eve_CheckForConnection(iErrorCode);
                            break;

                        }

                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "checkInternet()  loop  ::", ex);
                    }


                }


            }
        }
        catch (Exception ex)
        {

            m_objLogFile.LogError(CLASS_NAME, "checkInternet", ex);
        }

    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void mailProcessing_eGetAttachment(object obj)
    {
        // Handler errors are logged so an attachment callback cannot break the parse of the mail.
        try
        {
            if (eGetAttachment != null)
                eGetAttachment(obj);
        }
        catch (Exception ex)
        {


            m_objLogFile.LogError(CLASS_NAME, " [mailProcessing_eGetAttachment] ", ex);
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void checkPauseFlag(string p_folderName, ref SslStream p_sslStream)
    {
        // Waits while paused, then drops the current connection and opens a new one so the session
        // is fresh when downloading resumes. A logout request ends the wait and skips the
        // reconnect.
        try
        {
            if (m_bPauseBackup)
            {

                // Polls the host until pause ends or logout is asked for (the reader's answer
                // waits a while when paused).
                while (m_bPauseBackup)
                {


                    if (eve_CheckLogout != null)
                        if (m_bLogOut = eve_CheckLogout())
                        {
                            LastErrorCode = ICloudReader.ErrorCode_Messages.CONNECTION_STATE_ERROR;
                            break;
                        }

                    m_bPauseBackup = eve_CheckPauseStatus();
                }

                if (m_bLogOut)
                    return;

                // The reconnect happens only if the socket is still up; a dropped socket is left
                // to the callers' own connection checks.
                if (m_tcpClient.Connected)
                {
                    m_tcpClient.Close();
                    m_tcpClient = null;

                    CreateTCPForEmails();
                    if (m_tcpClient == null || !m_tcpClient.Connected)
                    {
                        this.retryConnection(p_folderName, ref p_sslStream);
                    }
                    else
                    {
                        p_sslStream = new SslStream(m_tcpClient.GetStream());
                        // Ten-minute read timeout, as on the first connection.
                        p_sslStream.ReadTimeout = 10 * 60 * 1000 ;


                        // The new session has the folder selected again, as retryConnection does.
                        if (AuthenticateAndLoginforEmail(ref p_sslStream))
                            receiveResponseForEmail(new ReceiveResponseParams { command = "$ SELECT " + p_folderName + "\r\n", ssl = p_sslStream });
                    }
                }
            }
        }
        catch (Exception ex)
        {

            m_objLogFile.LogError(CLASS_NAME, "checkPauseFlag", ex);
        }

    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void logout(SslStream sslStream, int attemptToLogoutCnt)
    {
        // Sends LOGOUT and, on a failed reply, calls itself with the count raised by one until the
        // count passes 3; errors are only logged, so closing the connection can go on.
        string methodName = "[ logout ] ";
        ReceiveResponseParams objResponseDetail = null;
        try
        {
            objResponseDetail = new ReceiveResponseParams();
            objResponseDetail.command = "$ LOGOUT\r\n";
            objResponseDetail.ssl = sslStream;
            objResponseDetail.bAppendDataTofile = false;
            receiveResponseForEmail(objResponseDetail);
            if (!objResponseDetail.result)
            {
                if (attemptToLogoutCnt <= 3)
                    logout(sslStream, ++attemptToLogoutCnt);
            }
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
        }
        methodName = null;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private Mail ProcessMail(string emlFileName, string folderName, MailID mailid, bool raiseEvent, AttachFilterOptions filterOption, bool DownloadOnlyHeaders, MailManipulator mailProcessing, out bool IsSuccess)
    {
        // Parses the downloaded .eml through the given MailManipulator and detaches the resulting
        // Mail from it. IsSuccess is true only when the mapping finished without an exception; a
        // logout request returns null first.
        Mail objmail = null;
        IsSuccess = false;

        try
        {

            if (eve_CheckLogout != null)
            {
                if (m_bLogOut = eve_CheckLogout())
                {
                    IsSuccess = false;
                    LastErrorCode = ICloudReader.ErrorCode_Messages.CONNECTION_STATE_ERROR;
                    return null;
                }
            }

            mailProcessing.m_objMail.m_objMailID = mailid;
            mailProcessing.m_objMail.m_strEMLFilePath = emlFileName;
            mailProcessing.m_objMail.m_objIPMClassType = IPMClassType.eMail;
            // MailHeaderPropertiesMapping reads the file at emlFileName and fills
            // mailProcessing.m_objMail.
            mailProcessing.MailHeaderPropertiesMapping(emlFileName, folderName, DestinationPath, filterOption);
            objmail = mailProcessing.m_objMail;
            // The manipulator lets go of the mail so the caller owns it alone.
            mailProcessing.m_objMail = null;

            // folderName here is the folder path the caller passes in.
            objmail.m_strFolderPath = folderName;
            IsSuccess = true;
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, " [ProcessMail] ", ex);
        }
        mailProcessing = null;
        return objmail;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ReceiveResponseParams retryDownloading(string uid, string folderName, string EmlFileName, ref SslStream sslStream)
    {
        // Reconnects if needed, selects the folder again and refetches the UID into EmlFileName.
        // It returns null on logout, on a failed reconnect or on an exception before any command
        // was sent; otherwise it returns the params of the last command sent.
        ReceiveResponseParams objResponseDetail = null;
        try
        {

            if (eve_CheckPauseStatus != null)
            {
                m_bPauseBackup = eve_CheckPauseStatus();
                if (m_bPauseBackup)
                    this.checkPauseFlag(folderName, ref sslStream);

            }

            if (eve_CheckLogout != null)
            {
                if (m_bLogOut = eve_CheckLogout())
                {
                    LastErrorCode = ICloudReader.ErrorCode_Messages.CONNECTION_STATE_ERROR;
                    return null;
                }
            }

            bool Isproper = false;

            // An open, readable and writable stream is reused; otherwise a full reconnect and
            // login is done.
            if (m_tcpClient.Connected && sslStream != null && sslStream.CanRead && sslStream.CanWrite)
                Isproper = true;
            else
                Isproper = this.RETRY_Connection(ref sslStream);

            if (Isproper)
            {

                objResponseDetail = new ReceiveResponseParams();
                objResponseDetail.command = "$ SELECT " + folderName + "\r\n";
                objResponseDetail.ssl = sslStream;
                objResponseDetail.bAppendDataTofile = false;
                receiveResponseForEmail(objResponseDetail);

                // A failed SELECT is returned as is, so the caller sees result false.
                if (!objResponseDetail.result)
                    return objResponseDetail;

                // The same params object is reused for the fetch, which appends to the file.
                objResponseDetail.command = "$ UID FETCH " + uid + " body[]\r\n";
                objResponseDetail.ssl = sslStream;
                objResponseDetail.bAppendDataTofile = true;
                objResponseDetail.fileName = EmlFileName;

                receiveResponseForEmail(objResponseDetail);
                return objResponseDetail;
            }
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, " [retryDownloading] ", ex);
        }
        return objResponseDetail;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ApplyDateFilterBeforeDownloading(SslStream sslStream, string uid)
    {
        // Returns true only when the mail's local date lies within the configured range, both ends
        // included. Any fetch, parse or date conversion failure returns false, which makes the
        // caller skip the mail.
        ReceiveResponseParams objResponseDetail = null;
        string response = null;
        Email objEmail = null;
        bool IsTrue = false;
        try
        {
            objResponseDetail = null;
            objResponseDetail = new ReceiveResponseParams();

            // BODY.PEEK reads the headers without setting \Seen, so checking the date does not
            // change the read state.
            objResponseDetail.command = "$ UID FETCH " + uid + " (FLAGS body.peek[header])\r\n";
            objResponseDetail.ssl = sslStream;
            objResponseDetail.bAppendDataTofile = false;

            response = receiveResponseForEmail(objResponseDetail);
            if (!objResponseDetail.result)
                return IsTrue;

            objEmail = new Email();
            // The header reply is parsed with Chilkat's Email; only its LocalDate is used.
            objEmail.SetFromMimeText(response);
            if (!String.IsNullOrEmpty(downLoadParams.FromFilterDate) && !String.IsNullOrEmpty(downLoadParams.ToFilterDate))
            {

                System.DateTime FromFilterDate = Convert.ToDateTime(downLoadParams.FromFilterDate);
                System.DateTime ToFilterDate = Convert.ToDateTime(downLoadParams.ToFilterDate);
                // Only the day part of the mail's local date is compared, so a mail on the same
                // day as ToFilterDate passes.
                if (FromFilterDate <= objEmail.LocalDate.Date && objEmail.LocalDate.Date <= ToFilterDate)
                    IsTrue = true;
                else
                {
                    IsTrue = false;
                }
            }
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, " [ApplyDateFilterBeforeDownloading] ", ex);
        }
        objResponseDetail = null;
        response = null;
        if (objEmail != null)
        {
            objEmail.Dispose();
            objEmail = null;
        }
        return IsTrue;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateTCPForEmails()
    {
        // Opens a new TcpClient to hostName and PortNumber after waiting for connectivity. If the
        // constructor throws, m_tcpClient keeps whatever value it had before, so callers test it
        // for null and Connected.
        string methodName = "[ CreateTCPForEmils ] ";
        try
        {
            checkInternet();

            m_tcpClient = new TcpClient(this.hostName, this.PortNumber);


            // int.MaxValue for read mails, RECEIVE_tIMEOUT for unread ones.
            if (this.isUse_Max_Value)
                m_tcpClient.ReceiveTimeout = int.MaxValue;
            else
                m_tcpClient.ReceiveTimeout = RECEIVE_tIMEOUT;



        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
            checkInternet();
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CloseTCPForEmail()
    {
        // Shuts the socket down if connected, closes the client in every case and ends with
        // m_tcpClient null.
        string methodName = "[ CloseTCPForEmail ] ";
        try
        {
            if (m_tcpClient != null && !m_tcpClient.Connected)
            {
                m_tcpClient.Client.Close();
            }

            if (m_tcpClient != null && m_tcpClient.Connected)
            {
                //{ disconnect the sockets
                m_tcpClient.Client.Disconnect(false);

                // close the socket
                m_tcpClient.Client.Close();

                m_tcpClient.GetStream().Close();
                m_tcpClient.Close();
                m_tcpClient = null;
            }
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(this.CLASS_NAME, " CloseTCPForEmail--", ex);
            m_tcpClient.Close();
        }

        if (m_tcpClient != null)
        {
            m_tcpClient.Close();
        }
        m_tcpClient = null;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string receiveResponseForEmail(ReceiveResponseParams p_responseParams)
    {
        // Sends the command, if any, as ASCII on the SSL stream and reads the reply through
        // GetDownloadedStringEmail. It returns DownloadingString, which holds the reply text
        // unless the reply was written to a file. An empty command only reads, which is how the
        // server greeting is consumed.
        string methodName = "[ receiveResponseForEmail ]";
        byte[] Response;
        try
        {
            if (p_responseParams.command != "")
            {
                checkInternet();
                // With no live socket or writable stream the call fails at once with result false
                // and returns null.
                if (m_tcpClient.Connected && p_responseParams.ssl.CanWrite)
                {
                    Response = Encoding.ASCII.GetBytes(p_responseParams.command);
                    if (p_responseParams.ssl.CanWrite)
                    {
                        p_responseParams.ssl.Write(Response, 0, Response.Length);
                    }
                }

                else
                {
                    checkInternet();
                    p_responseParams.result = false;
                    return null;
                }
            }

            p_responseParams.ssl.Flush();
            // An empty command sets chkforOK_MSG false, so the read loop stops after one read and
            // the greeting is discarded.
            if (p_responseParams.command != "")
                p_responseParams.chkforOK_MSG = true;
            else
                p_responseParams.chkforOK_MSG = false;


            bool p_ReadMore = false;


            if (m_bDemoVersion)
                if (m_bDemoComplete)
                {
                    LastErrorCode = ICloudReader.ErrorCode_Messages.DEMO_COMPLETED;//(2, "demo completed.");
                    return p_responseParams.DownloadingString;
                }

            checkInternet();
            GetDownloadedStringEmail(p_responseParams, out p_ReadMore);
        }
        catch (Exception ex)
        {
            p_responseParams.result = false;
            m_objLogFile.LogError(CLASS_NAME, methodName, ex);
        }

        Response = null;
        return p_responseParams.DownloadingString;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GetDownloadedStringEmail(ReceiveResponseParams p_param, out bool p_ReadMore)
    {
        // Reads the reply in 2048-byte chunks until the tagged "$ OK" line, a BAD or NO reply, a
        // known BYE error or repeated zero-byte reads. It then appends the text to
        // p_param.fileName or stores it in DownloadingString. Problems are signalled through
        // result, isMailProper, isForceFullyCloseConnection and RetryDownloading.
        string methodName = "[ GetDownloadedString ] ";
        byte[] Response;
        string response = null;

        StreamWriter objStreamWriter = null;

        int receivedBytes = -1;
        long lReadBytes = 0;
        Stopwatch objThrottleWatch = Stopwatch.StartNew();
        int len = 0;

        p_ReadMore = false;

        FileInfo objInfo = null;

        StringBuilder sbForEmlString = new StringBuilder();

        try
        {

            len = 2048;
            Response = new byte[len];

            while (p_param.ssl.CanRead)
            {
                response = null;
                response = string.Empty;


                if (m_bDemoVersion)
                    if (m_bDemoComplete)
                    {
                        LastErrorCode = ICloudReader.ErrorCode_Messages.DEMO_COMPLETED; //(2, "demo completed.");
                        return;
                    }

                    checkInternet();
                if (p_param.ssl.CanRead)
                {
                    try
                    {
                        // A NotSupportedException gets up to three more reads, 15 seconds apart;
                        // other read errors go to the outer catch, which marks the command for
                        // retry.
                        receivedBytes = p_param.ssl.Read(Response, 0, len);
                    }
                    catch (System.NotSupportedException ex1)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "GetDownloadedStringEmail() :: p_param.ssl.Read  ::  ", response);

                        int tryCount = 0;
                        try
                        {
                            while (tryCount < 3)
                            {
                                try
                                {
                                    Thread.Sleep(15 * 1000);
                                    

                                    checkInternet();

                                    receivedBytes = p_param.ssl.Read(Response, 0, len);

                                    break;
                                }
                                catch (Exception ex)
                                {
                                    tryCount += 1;
                                    m_objLogFile.LogError(CLASS_NAME, "GetDownloadedStringEmail() :: ReadStreamTry  " + tryCount + "::  ", ex);
                                }
                            }

                        }
                        catch
                        {
                        }
                    }
                }
                // Paces the reply to the rate of the time slot it is read in, if any.
                if (receivedBytes > 0)
                    ThrottleRead(objThrottleWatch, lReadBytes += receivedBytes);
                // Only the greeting read (empty command) stops here, before its bytes are kept.
                if (!p_param.chkforOK_MSG)
                {
                    break;
                }

                if (receivedBytes > 0)
                {
                    // Code page 28591 (ISO-8859-1) maps each byte to one char, so receivedBytes
                    // equals the number of chars appended, and the file written back below gets
                    // the same bytes.
                    response = Encoding.GetEncoding(28591).GetString(Response, 0, receivedBytes);

                    sbForEmlString.Append(response);

                    // The chunk is tested for the tagged "$ OK" together with the end of the one
                    // before, so a tag split across two reads is seen too.
                    if (!sbForEmlString.ToString(Math.Max(0, sbForEmlString.Length - receivedBytes - 3), Math.Min(sbForEmlString.Length, receivedBytes + 3)).Contains("$ OK"))
                    {
                        // A BAD or NO reply fails the command; the NO test ignores case.
                        if (response.Contains("$ BAD Invalid Arguments") || response.Contains("$ BAD ") || response.ToLower().Contains("$ no"))
                        {
                            m_objLogFile.LogError(CLASS_NAME, "GetDownloadedStringEmail() :: replyString ::  ", response);
                            p_param.result = false;
                            break;
                        }
                        else if (response.Contains("BYE [OVERQUOTA] Account exceeded command or bandwidth limits"))
                        {
                            m_iLimitReach_MailCount++;
                            m_objLogFile.LogError(CLASS_NAME, "GetDownloadedStringEmail() :: replyString ::  ", response);
                            p_param.isMailProper = false;

                            break;
                        }
                        else if (response.Contains("* BYE System Error") || response.Contains("NO System Error (Failure)"))
                        {
                            m_objLogFile.LogError(CLASS_NAME, "GetDownloadedStringEmail() :: replyString ::", response);
                            p_param.isForceFullyCloseConnection = true;
                            p_param.isMailProper = false;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // Zero bytes on a live socket count toward the bad-data limit; a dead socket
                    // or a read that never happened ends the loop.
                    if ((m_tcpClient.Connected) && receivedBytes == 0)
                    {
                        m_NumberOf_Zero_Bytes_occur++;

                        if (m_NumberOf_Zero_Bytes_occur >= DETECT_BAD_DATA_ATTEMPT_COUNT)
                        {
                            m_NumberOf_Zero_Bytes_occur = 0;

                            // The LOGIN command is masked in the log so the password is not
                            // written out.
                            string loggedCommand = (p_param.command != null && p_param.command.StartsWith("$ LOGIN ")) ? "$ LOGIN ********" : p_param.command;
                            m_objLogFile.LogError(this.CLASS_NAME, methodName + "[Mail Skip because of zero bytes read::] " + "\nCommand is:" + loggedCommand, "");
                            p_param.isMailProper = false;
                            break;
                        }

                    }
                    else
                        break;
                }
                Array.Clear(Response, 0, Response.Length);

            }

            // The file is written only for file-mode commands whose reply was proper and
            // successful; anything else, including failed file-mode replies, ends up in
            // DownloadingString.
            if (p_param.bAppendDataTofile && p_param.isMailProper && p_param.result)
            {

                // Only the first matching completion pattern is stripped, at its last occurrence;
                // text before the message, such as the untagged FETCH line, is written as
                // received.
                if (sbForEmlString.ToString().Contains(")$ OK Success"))
                    sbForEmlString.Remove(sbForEmlString.ToString().LastIndexOf(")$ OK Success"), ")$ OK Success".Length);
                else if (sbForEmlString.ToString().Contains(")\r\n$ OK Success"))
                    sbForEmlString.Remove(sbForEmlString.ToString().LastIndexOf(")\r\n$ OK Success"), ")\r\n$ OK Success".Length);
                else if (sbForEmlString.ToString().Contains(")\r\n$ OK UID FETCH completed"))
                    sbForEmlString.Remove(sbForEmlString.ToString().LastIndexOf(")\r\n$ OK UID FETCH completed"), ")\r\n$ OK UID FETCH completed".Length);
                // One "[THROTTLED]" marker, the last one, is removed.
                if (sbForEmlString.ToString().Contains("[THROTTLED]"))
                    sbForEmlString.Remove(sbForEmlString.ToString().LastIndexOf("[THROTTLED]"), "[THROTTLED]".Length);


                //If DestinationPath Directory doesn't exist then create it 
                try
                {
                    objInfo = new FileInfo(p_param.fileName);
                    if (!objInfo.Directory.Exists)
                        Directory.CreateDirectory(objInfo.Directory.FullName);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, methodName + "[while creating the directory at temporary]", ex);
                }

                // Opened in append mode, which is why the caller deletes any old temp file before
                // fetching.
                objStreamWriter = new StreamWriter(p_param.fileName, true, Encoding.GetEncoding(28591));
                objStreamWriter.Write(sbForEmlString.ToString());

                objStreamWriter.Flush();
                objStreamWriter.BaseStream.Flush();
                objStreamWriter.Close();
                objStreamWriter.Dispose();
                objInfo = null;
                objStreamWriter = null;
                GC.Collect();
            }
            else
            {
                p_param.DownloadingString = sbForEmlString.ToString();
            }
        }
        catch (Exception ex)
        {
            // Any failure marks the command failed and asks for a retry.
            m_objLogFile.LogError(CLASS_NAME, methodName, ex);

            Response = null;
            p_param.result = false;
            p_ReadMore = false;

            p_param.RetryDownloading = true;

        }
        finally
        {
            sbForEmlString = null;
            Response = null;
            response = null;
            objStreamWriter = null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool AuthenticateAndLoginforEmail(ref SslStream p_SslStream)
    {
        // Does the TLS handshake with up to two tries, reads the greeting, then sends LOGIN with
        // quoted credentials. It returns whether TLS succeeded, not whether login did; a rejected
        // login only sets LastErrorCode to LOGIN_FAILED.
        string methodname = "AuthenticateAndLoginforEmail";
        int iTryCount = 0;
        bool isAuthenticated = false;
        string responseString = null;
        bool isLoggedIn = false;
        ReceiveResponseParams objResponseDetail = null;
        try
        {
            checkInternet();
            isAuthenticated = AuthenticateASClient(ref p_SslStream, 1);

            if (!isAuthenticated)
            {
                //increment the counter
                iTryCount++;

                if (AuthenticateASClient(ref p_SslStream, 1))
                {
                    isAuthenticated = true;
                    iTryCount = RETRY_DOWNLOADING_COUNT;
                }
            }

            if (isAuthenticated)
            {
                // An empty command makes receiveResponseForEmail just read, which consumes the
                // server greeting before LOGIN.
                objResponseDetail = new ReceiveResponseParams();
                objResponseDetail.command = "";
                objResponseDetail.ssl = p_SslStream;
                objResponseDetail.bAppendDataTofile = false;
                receiveResponseForEmail(objResponseDetail);

                objResponseDetail = null;
                objResponseDetail = new ReceiveResponseParams();
                // Both values are quoted so spaces, quotes and backslashes in them do not split
                // the command.
                objResponseDetail.command = "$ LOGIN " + QuoteImapString(this.m_sUserName) + " " + QuoteImapString(this.m_sPassword) + "\r\n";
                objResponseDetail.ssl = p_SslStream;
                objResponseDetail.bAppendDataTofile = false;

                responseString = receiveResponseForEmail(objResponseDetail);

                // Any reply containing "$ OK" or "Success" counts as a successful login.
                isLoggedIn = chkForSuccessfulResponse(responseString);

                if (isLoggedIn == false)
                {
                    LastErrorCode = ICloudReader.ErrorCode_Messages.LOGIN_FAILED;
                    m_objLogFile.LogError(CLASS_NAME, methodname, "XXXXXXXXXXXXXXXXXXXXXX  Login Failed XXXXXXXXXXXXXXXXXXXXXX");
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, methodname, "==================  Login Successful ===================");
                }
            }
            else
            {
                m_objLogFile.LogError(CLASS_NAME, methodname, "XXXXXXXXXXXXXXXXXXXXXX  AuthenticateASClient failed XXXXXXXXXXXXXXXXXXXXXX");
            }
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, "AuthenticateAndLoginforEmail", ex);
            m_objLogFile.LogError(CLASS_NAME, "StackTrace :: ", ex.StackTrace);
        }
        return isAuthenticated;
    }

    // Quotes a value as an IMAP quoted string
    private static string QuoteImapString(string value)
    {
        // Null becomes an empty quoted string. Backslashes are doubled before quotes are escaped,
        // so the backslashes added for quotes are not doubled again: a"b\c becomes "a\"b\\c".
        if (value == null)
            return "\"\"";
        return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool chkForSuccessfulResponse(string response)
    {
        // Plain substring tests, so "Success" anywhere in the reply is enough.
        if (response.Contains("$ OK") || response.Contains("Success") || response.Contains("$ OK AUTHENTICATE"))
            return true;

        else
            return false;
    }



    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool AuthenticateASClient(ref SslStream sslStream, int AttemptToAuthenticateCnt)
    {
        // Runs the TLS client handshake against hostName when the attempt count is at most 4.
        // Failures are logged only from count 4 up, so the calls here, which pass 1, fail without
        // a log entry.
        bool isAuthenticated = false;
        try
        {
            checkInternet();
            if (AttemptToAuthenticateCnt <= 4)
            {
                sslStream.AuthenticateAsClient(this.hostName);
                isAuthenticated = true;
            }

        }
        catch (Exception ex)
        {
            if (AttemptToAuthenticateCnt >= 4)
                m_objLogFile.LogError(CLASS_NAME, " AuthenticateASClient ", ex);


        }
        return isAuthenticated;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool retryConnection(string folderName, ref SslStream sslStream)
    {
       // Reconnects and logs in, then sends SELECT for the folder; the result is the SELECT
       // reply's success, and false when reconnecting failed.
       ReceiveResponseParams objResponseDetail = null;
        try
        {
            if (RETRY_Connection(ref sslStream))
            {
                objResponseDetail = new ReceiveResponseParams();
                objResponseDetail.command = "$ SELECT " + folderName + "\r\n";
                objResponseDetail.ssl = sslStream;
                objResponseDetail.bAppendDataTofile = false;
                receiveResponseForEmail(objResponseDetail);
                return objResponseDetail.result;
            }
            else
            {
                return false;
            }

        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, " [retryConnection] ", ex);
        }
        return objResponseDetail.result;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool InternetConnectionCheck()
    {
        try
        {
            // Success only means that the host named by the ConnectionCheckHost app setting, or a
            // built-in default when that is empty, resolves through DNS; it does not prove the
            // mail server is reachable.
            System.Net.IPHostEntry network = System.Net.Dns.GetHostEntry(String.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["ConnectionCheckHost"]) ? "www.google.com" : System.Configuration.ConfigurationManager.AppSettings["ConnectionCheckHost"]);

            return true;
        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, "InternetConnectionCheck()", ex);
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool RETRY_Connection(ref SslStream sslStream)
    {
        // Opens a new socket and SslStream with a ten-minute read timeout and runs TLS plus LOGIN.
        // It returns true when the TLS handshake succeeded; a failed connect or any exception
        // returns false after an internet check.
        bool isConnected = false;
        try
        {
            CreateTCPForEmails();

            // Repeats the timeout rule of CreateTCPForEmails; a null client here throws and is
            // caught below.
            if (this.isUse_Max_Value)
                m_tcpClient.ReceiveTimeout = int.MaxValue;
            else
                m_tcpClient.ReceiveTimeout = RECEIVE_tIMEOUT;

            checkInternet();

            sslStream = new SslStream(m_tcpClient.GetStream());

            sslStream.ReadTimeout = 600000;

            if (AuthenticateAndLoginforEmail(ref sslStream))
                isConnected = true;


        }
        catch (Exception ex)
        {
            m_objLogFile.LogError(CLASS_NAME, " [RETRY_Connection] ", ex);
            checkInternet();
        }
        return isConnected;
    }

    #endregion

}
}
