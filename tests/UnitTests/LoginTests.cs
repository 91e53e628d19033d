using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailBackup;
using MailBackup.Common;
using MailBackup.Model;
using MailBackup.Presenter;
using MailBackup.View;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The login job of MailBackup against the local IMAP server and the Google stand-in's accounts.
    /// </summary>
    public class LoginTests
    {
        private readonly SysFrmLoginInfo m_View;
        private readonly SysFrmLoginInfoPresenter m_Presenter;

        public LoginTests()
        {
            // The program's start reads the settings (IMAP host and port, product).
            new SysfrmMainView().Dispose();
            Navigator l_Navigator = new Navigator();
            Manager l_Manager = new Manager();
            ViewDTO l_ViewDTO = new ViewDTO();
            m_View = new SysFrmLoginInfo(l_Navigator, l_ViewDTO, l_Manager);
            m_Presenter = new SysFrmLoginInfoPresenter(l_Navigator, l_Manager, m_View, l_ViewDTO);
            // As the login view does when it loads: opens the database and reads remembered credentials.
            m_Presenter.GetUserNamePass();
        }

        /// <summary>Logs in as the view's worker does, answering yes to the Google access question.</summary>
        private bool Login(string p_User, string p_Password, bool p_RememberMe)
        {
            BackgroundWorker l_Worker = new BackgroundWorker { WorkerReportsProgress = true };
            l_Worker.ProgressChanged += (s, e) => { m_Presenter.m_Proceed = true; m_Presenter.m_ManResetEve.Set(); };
            object l_ObjWorker = l_Worker;
            // On a worker thread, as the view's BackgroundWorker runs it.
            return Task.Run(() => m_Presenter.ValidateUser(p_User, p_Password, p_RememberMe, ref l_ObjWorker)).Result;
        }

        private string Error => m_View.Controls.Find("lblError", true)[0].Text;

        [Fact]
        public void GoodPassword_LogsIn_AndRemembersTheCredentialsEncrypted()
        {
            Assert.True(Login("testuser@gmail.com", "Passw0rd1", true));
            var l_Stored = m_Presenter.GetUserNamePass();
            Assert.NotEqual("testuser@gmail.com", l_Stored[0]);
            Assert.Equal("testuser@gmail.com", StringCipher.Decrypt(l_Stored[0], "Password"));
            Assert.Equal("Passw0rd1", StringCipher.Decrypt(l_Stored[1], "Password"));
        }

        [Fact]
        public void WrongPassword_ShowsTheLoginError()
        {
            Assert.False(Login("testuser@gmail.com", "wrong", false));
            Assert.Equal(Common.MESSAGE_INVALID_CREDENTIALS, Error);
        }

        [Fact]
        public void MalformedAddress_SendsNoLogin_AndShowsTheConnectionError()
        {
            Assert.False(Login("test..user@gmail.com", "Passw0rd1", false));
            Assert.Equal(Common.MESSAGE_UNABLE_TO_CONNECT, Error);
        }

        [Fact]
        public void EmptyFieldOrOtherDomain_IsRefusedBeforeConnecting()
        {
            Assert.False(Login("testuser@gmail.com", "", false));
            Assert.Equal(Common.MESSAGE_ENTER_CREDENTIALS, Error);
            Assert.False(Login("someone@example.org", "Passw0rd1", false));
            Assert.Equal(Common.MESSAGE_NOT_SUPPORTED_DOMAIN, Error);
        }
    }
}
