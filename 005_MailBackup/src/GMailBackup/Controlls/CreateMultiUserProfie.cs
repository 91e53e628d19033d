using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using GMailBackup.Common;
using Google.GData.Apps;
using log4net;
using PrinoVex.Gadgets;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The users to back up, one row each with its password: one user, the users of a CSV file or
    /// all users of the domain (the Google Apps listing, signed in as the administrator). Rows can
    /// be added, edited and deleted; Next hands them on as user name to password.
    /// </summary>
    public partial class CreateMultiUserProfie : UserControl
    {
        private const string CLASSNAME = "CreateMultiUserProfie";
        private static readonly ILog m_objLogManager = LogManager.GetLogger(CLASSNAME);

        public delegate void UdateDictionary(ListDictionary p_objListDictionary);
        public event UdateDictionary OnUpdateDictionary;

        private readonly string m_strDomainName;
        private readonly string m_strAdminUserName;
        private readonly string m_strAdminPassword;

        public CreateMultiUserProfie(string p_strDomainName, string p_strAdminUserName, string p_strAdminPassword)
        {
            m_strDomainName = p_strDomainName;
            m_strAdminUserName = p_strAdminUserName;
            m_strAdminPassword = p_strAdminPassword;
            InitializeComponent();
        }

        public void ClearGridRows()
        {
            dataGridViewUsers.Rows.Clear();
        }

        public void GetSingleUser(string p_strUserName, string p_strPassword)
        {
            dataGridViewUsers.Rows.Add(p_strUserName, p_strPassword);
        }

        /// <summary>
        /// One user a line, "user[,password]": a name without "@" is of the domain, a user without
        /// password gets the administrator's; a "user,password" heading line is skipped.
        /// </summary>
        public void GetAllUserFromCSVFile(string p_strCSVFilePath)
        {
            try
            {
                foreach (string strLine in File.ReadAllLines(p_strCSVFilePath))
                {
                    string[] arrFields = strLine.Split(',');
                    string strUser = arrFields[0].Trim().Trim('"');
                    string strPassword = arrFields.Length > 1 ? arrFields[1].Trim().Trim('"') : "";
                    if (strUser == "" || strPassword.Equals("password", StringComparison.OrdinalIgnoreCase))
                        continue;
                    dataGridViewUsers.Rows.Add(strUser.Contains("@") ? strUser : strUser + "@" + m_strDomainName, strPassword == "" ? m_strAdminPassword : strPassword);
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error(CLASSNAME + ":GetAllUserFromCSVFile--->" + ex.Message + "-" + ex.StackTrace + "\n");
                Util.ShowAlert(Constants.CAPTION, "The CSV file could not be read: " + ex.Message);
            }
        }

        /// <summary>Every user of the domain, each with the administrator's password (editable in the grid).</summary>
        public void GetAllUsersFromServer()
        {
            try
            {
                foreach (UserEntry objUser in new AppsService(m_strDomainName, m_strAdminUserName, m_strAdminPassword).RetrieveAllUsers().Entries)
                    dataGridViewUsers.Rows.Add(objUser.Login.UserName + "@" + m_strDomainName, m_strAdminPassword);
            }
            catch (Exception ex)
            {
                m_objLogManager.Error(CLASSNAME + ":GetAllUsersFromServer--->" + ex.Message + "-" + ex.StackTrace + "\n");
                Util.ShowAlert(Constants.CAPTION, "The users of " + m_strDomainName + " could not be listed: " + ex.Message);
            }
        }

        /// <summary>Hands the rows on (each user once) through OnUpdateDictionary.</summary>
        public void ProcessOnNextButtonClick()
        {
            ListDictionary objUsers = new ListDictionary(StringComparer.OrdinalIgnoreCase);
            foreach (DataGridViewRow objRow in dataGridViewUsers.Rows)
            {
                string strUser = Convert.ToString(objRow.Cells[0].Value).Trim();
                if (!objRow.IsNewRow && strUser != "" && !objUsers.Contains(strUser))
                    objUsers.Add(strUser, Convert.ToString(objRow.Cells[1].Value));
            }
            if (objUsers.Count == 0)
            {
                Util.ShowAlert(Constants.CAPTION, "Add at least one user.");
                return;
            }
            OnUpdateDictionary?.Invoke(objUsers);
        }

        private void dataGridViewUsers_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Passwords show as stars.
            if (e.ColumnIndex == 1 && e.Value is string strValue && strValue != "")
            {
                e.Value = new string('*', strValue.Length);
                e.FormattingApplied = true;
            }
        }
    }
}
