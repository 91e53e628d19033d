/*
 * Drives the main dashboard form. It loads app settings into AppSettings and Constants, sets up
 * the shared localized resources and puts them into the form's toolbar texts, opens the about and
 * throttling views through the Navigator, and writes an unfinished backup's History to the SQLite
 * History table. Order matters: ReadAppSetting sets AppSettings.AppLanguage, which every lookup in
 * ReadResources uses, and Init creates Common.Common.m_ResourcesManager when none exists yet. Both
 * history writers take the same History object from the Navigator and build the same positional
 * insert. Every method apart from the constructor and EscapeSqlText catches all exceptions and
 * only logs them, so callers get no failure signal.
 */
using MailBackup.Common;
using MailBackup.Model;
using SYSLocalLibrary;
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Contains all supporting methods of Mail Backup's SysfrmMainView Form. Supporting actions:
    /// 1) Reading all resources required by the Mail Backup Dashboard Form
    /// 2) Some minor initialization
    /// 3) Loading the AboutUs and Throttling Options forms
    /// 4) Saving the backup history details
    /// 5) Saving the backup history details in the background
    /// </summary>
    internal class SysFrmMainViewPresenter
    {
        /// <summary>
        /// View whose toolbar text properties ReadResources fills, and whose namespace and type
        /// Init uses to locate the resource file.
        /// </summary>
        private SysfrmMainView m_objSysfrmMainView;
        /// <summary>
        /// Supplies the current History object for both history writers and performs the view
        /// switches for the about and throttling views.
        /// </summary>
        private Navigator m_ObjNavigator;
        /// <summary>
        /// Handed to each view opened through the Navigator, and asked by SaveRecentHisoryDetails
        /// for the file path stored with the history row.
        /// </summary>
        private Manager m_ObjManager;

        /// <summary>
        /// Constructor of Mail Backup's SysFrmMainViewPresenter class. Initialiazes class variables.
        /// </summary>
        /// <param name="p_objSysfrmMainView"></param>
        /// <param name="p_ObjNavigator"></param>
        /// <param name="p_ObjManager"></param>
        public SysFrmMainViewPresenter(SysfrmMainView p_objSysfrmMainView, Navigator p_ObjNavigator, Manager p_ObjManager)
        {
            m_objSysfrmMainView = null;
            m_ObjNavigator = null;
            m_ObjManager = null;

            // The fields keep exactly what is passed in and no argument is checked. A null here
            // shows up later as an exception that the method using it catches and logs.
            m_objSysfrmMainView = p_objSysfrmMainView;
            m_ObjNavigator = p_ObjNavigator;
            m_ObjManager = p_ObjManager;
        }

        /// <summary>
        /// Populates resources used in the Mail Backup's SysfrmMainView form.
        /// </summary>
        internal void ReadResources()
        {
            try
            {
                // Fetched again on each call rather than kept in a field.
                ClassResourceManager m_LoadResource = Common.Common.GetResourceManager();

                // Each lookup is keyed on AppSettings.AppLanguage, so ReadAppSetting must run
                // first for the configured language to apply. If one lookup throws, the catch
                // leaves this text and every later one at its previous value.
                m_objSysfrmMainView.ToolStripBtnAboutUsText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_ABOUTUS", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnBackupText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_BACKUP", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnBuyText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_ACTIVATE", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnHelpText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_HELP", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnLogoutText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_LOGOUT", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnPrefText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_PREFERENCES", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnSupportText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_SUPPPORT", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBtnHomeText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_HOME", AppSettings.AppLanguage);
                m_objSysfrmMainView.ToolStripBuyText = m_LoadResource.GetString("MAINFORM_TOOLSTRIP_BUY", AppSettings.AppLanguage);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "ReadResources", ex);
            }
        }

        /// <summary>
        /// Initialises the Mail Backup Dashboard.
        /// </summary>
        internal void Init()
        {
            try
            {
                // Read Resource Files
                if (Common.Common.m_ResourcesManager == null)
                {
                    // Created only when no manager exists yet, so repeated Init calls reuse the
                    // first one. The base name is the view's namespace plus ".MailBackup": for a
                    // view in namespace N it is "N.MailBackup", looked up in the assembly that
                    // defines SysfrmMainView.
                    Common.Common.m_ResourcesManager = new ClassResourceManager(m_objSysfrmMainView.GetType().Namespace + ".MailBackup", typeof(SysfrmMainView).Assembly);
                }
            }
            catch (Exception ex)
            {
                // If creation fails, m_ResourcesManager stays null, so a later Init call tries
                // again.
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "Init", ex);
            }
        }

        /// <summary>
        /// Loads the AboutUs view to the Mail Backup Dashboard.
        /// </summary>
        internal void LoadAboutUsView()
        {
            try
            {
                // Any exception thrown by NavigateToView is logged here instead of reaching the
                // caller.
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmAboutUs, m_ObjManager);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "LoadAboutUsView", ex);
            }
        }

        /// <summary>
        /// Loads the Throttling Option view to the Mail Backup Dashboard.
        /// </summary>
        internal void LoadThrottlingView()
        {
            try
            {
                // Same pattern as LoadAboutUsView with the throttling view name. A navigation
                // failure is logged and not rethrown.
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmThrottlingOption, m_ObjManager);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "LoadThrottlingView", ex);
            }
        }

        /// <summary>
        /// Read Mail Backup's Application Settings specified in the App's .config file
        /// </summary>
        internal void ReadAppSetting()
        {
            try
            {
                // Read first because ReadResources and the throttling view's resource lookups key
                // every string on this value.
                AppSettings.AppLanguage = Settings.GetSettingValue("AppLanguage");

                AppSettings.Company = Settings.GetSettingValue("Company");
                AppSettings.Product = Settings.GetSettingValue("Product");

                AppSettings.Version = Settings.GetSettingValue("Version");
                AppSettings.VersionSequence = Settings.GetSettingValue("VersionSequence");

                AppSettings.ProductWebsite = Settings.GetSettingValue("ProductWebsite");
                AppSettings.BuyWebsite = Settings.GetSettingValue("Buy Link");
                AppSettings.HelpWebsite = Settings.GetSettingValue("HelpWebsite");
                AppSettings.SupportWebsite = Settings.GetSettingValue("SupportWebsite");

                AppSettings.Username = Settings.GetSettingValue("Username");
                AppSettings.ImapServerName = Settings.GetSettingValue("ServerType");
                AppSettings.PortNumber = Settings.GetSettingValue("Port");
                // Built from Company and Product with one space between them, and the product
                // branch below matches substrings of its lower-cased form. Example: Company "X"
                // and Product "Gmail Backup" give "X Gmail Backup", whose lower case contains
                // "gmail".
                AppSettings.ProductTitle = AppSettings.Company + " " + AppSettings.Product;

                // Compared case-insensitively, so "True" or "TRUE" set TestBuild, while any other
                // value, "1" or "yes" included, clears it. If the setting came back null, ToLower
                // would throw and the catch would skip every assignment below.
                if (Settings.GetSettingValue("TestBuild").ToLower() == "true")
                {
                    Constants.TestBuild = true;
                }
                else
                {
                    Constants.TestBuild = false;
                }
                // Set before the branch, so this image is applied whatever the product title is.
                Constants.ProductBtnUncheckedImage = Properties.Resources.Unactive_Checkbox2;

                // Set Image Constants for respective Gmail Backup, Yahoo Backup and Hotmail Back Apps
                if (AppSettings.ProductTitle.ToLower().Contains("gmail"))
                {
                    Constants.ProductName = Product.GmailBackup;
                    Constants.Domain = "@gmail.com";
                    Constants.ThemeColor = System.Drawing.ColorTranslator.FromHtml("#00a8ec");
                    Constants.StripImage = Properties.Resources.Strip_3;
                    Constants.CheckBoxCheckedImage = Properties.Resources.Selected_Check_Button1;
                    Constants.CheckBoxUncheckedImage = Properties.Resources.Unchecked_Button1;
                    Constants.ActiveCheckBoxImage = Properties.Resources.Active_Checkbox2;
                    Constants.BtnBgImage = Properties.Resources.B;
                }
                else if (AppSettings.ProductTitle.ToLower().Contains("google"))
                {
                    Constants.ProductName = Product.SingleUserGoogleApps;
                    Constants.ThemeColor = System.Drawing.ColorTranslator.FromHtml("#00a8ec");
                    Constants.StripImage = Properties.Resources.Strip_3;
                    Constants.CheckBoxCheckedImage = Properties.Resources.Selected_Check_Button1;
                    Constants.CheckBoxUncheckedImage = Properties.Resources.Unchecked_Button1;
                    Constants.ActiveCheckBoxImage = Properties.Resources.Active_Checkbox2;
                    Constants.BtnBgImage = Properties.Resources.B;
                }
                else if (AppSettings.ProductTitle.ToLower().Contains("yahoo"))
                {
                    Constants.ProductName = Product.YahooBackup;
                    Constants.Domain = "@yahoo.com";
                    Constants.ThemeColor = System.Drawing.ColorTranslator.FromHtml("#8f2ab4");
                    Constants.StripImage = Properties.Resources.yahoo_Strip_3;
                    Constants.CheckBoxCheckedImage = Properties.Resources.yahoo_checked_button;
                    Constants.CheckBoxUncheckedImage = Properties.Resources.yahoo_uncheck_button;
                    Constants.ActiveCheckBoxImage = Properties.Resources.yahoo_Active_Checkbox;
                    Constants.BtnBgImage = Properties.Resources.yahoo_B;
                }
                else if (AppSettings.ProductTitle.ToLower().Contains("hot"))
                {
                    Constants.ProductName = Product.HotMailBackup;
                    Constants.Domain = "@live.com";
                    Constants.ThemeColor = System.Drawing.ColorTranslator.FromHtml("#f67f21");
                    Constants.StripImage = Properties.Resources.hotmail_Strip_3;
                    Constants.CheckBoxCheckedImage = Properties.Resources.hotmail_checked_button;
                    Constants.CheckBoxUncheckedImage = Properties.Resources.hotmail_uncheck_button;
                    Constants.ActiveCheckBoxImage = Properties.Resources.hotmail_Active_Checkbox;
                    Constants.BtnBgImage = Properties.Resources.hotmail_B;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "ReadAppSetting", ex);
            }
        }

        /// <summary>
        /// Saves the history details of the user's backup.
        /// </summary>
        internal void SaveRecentHisoryDetails()
        {
            string m_strFilePath = string.Empty;
            try
            {
                // The same object the background writer reads. The checks below decide whether it
                // describes a backup that should be saved.
                History m_DtoHistory = m_ObjNavigator.GetViewDtoHistoryObject();

                // A row is written only when the History has a user name and a DateTime other than
                // DateTime.MinValue. A History still at these defaults is skipped.
                if (m_DtoHistory.UserName != null && m_DtoHistory.DateTime != DateTime.MinValue)
                {
                    // Only unfinished backups are stored: a Percentage of 45 is written, while 100
                    // or more is skipped.
                    if (m_DtoHistory != null && m_DtoHistory.Percentage < 100)
                    {
                        // The History is passed by ref, so getSerializePath may swap in a
                        // different object. Every value in the insert is read after this call,
                        // from whatever object it leaves.
                        m_strFilePath = m_ObjManager.getSerializePath(m_DtoHistory.UserName, ref m_DtoHistory);
                        SqlLiteDataBase m_objDataBase = SqlLiteDataBase.GetInstance();
                        // The values are positional with no column list, so their order must match
                        // the History table's column order exactly. Text values go through
                        // EscapeSqlText and bools are written as 0 or 1. The date uses a fixed
                        // "yyyy-MM-dd HH:mm:ss" format so it sorts and compares as text, and
                        // IncrementVal the invariant culture, whatever the machine culture is.
                        string m_strInsertQuery = "insert into History values('" + EscapeSqlText(m_DtoHistory.UserName.ToLower()) + "','" + EscapeSqlText(m_DtoHistory.DestinationPath) + "','" + m_DtoHistory.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'," + m_DtoHistory.Percentage.ToString() +
                                    "," + m_DtoHistory.EmailCount.ToString() + "," + m_DtoHistory.CalendarCount.ToString() + "," + m_DtoHistory.ContactCount.ToString() + ","
                                    + m_DtoHistory.DocumentCount.ToString() + "" + ",'" + EscapeSqlText(m_strFilePath) + "'," + m_DtoHistory.ExportType.ToString() + ",'" + EscapeSqlText(m_DtoHistory.LastEmailID) + "','" + EscapeSqlText(m_DtoHistory.LastCalendarID) + "','" + EscapeSqlText(m_DtoHistory.LastContactID) + "','" + EscapeSqlText(m_DtoHistory.LastDocumentID) +
                                    "'," + Convert.ToInt32(m_DtoHistory.IsEmailSelect).ToString() + "," + Convert.ToInt32(m_DtoHistory.IsCalendarSelect).ToString() + ","
                                    + Convert.ToInt32(m_DtoHistory.IsContactSelect).ToString() + "," + Convert.ToInt32(m_DtoHistory.IsDocumentSelect).ToString() + "," + m_DtoHistory.IncrementVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToInt32(m_DtoHistory.IsDeleteAfterDownload).ToString() + "," + Convert.ToInt32(Constants.IsIncremental).ToString() + ")";
                        // The query runs on the connection held by the same database instance. An
                        // exception from it is caught and logged, so the caller cannot tell
                        // whether the row was saved.
                        m_objDataBase.ExecuteQuery(m_strInsertQuery, m_objDataBase.m_oSQLiteConnection);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "SaveRecentHisoryDetails", ex);
            }
        }

        /// <summary>
        /// Saves the history details of the user's backup from a background worker.
        /// </summary>
        private void f_objBackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string m_strFilePath = string.Empty;

            try
            {
                // Has the signature of a BackgroundWorker DoWork handler. It applies the same
                // checks and the same insert as SaveRecentHisoryDetails, but without the
                // getSerializePath step.
                History m_DtoHistory = m_ObjNavigator.GetViewDtoHistoryObject();

                if (m_DtoHistory.UserName != null && m_DtoHistory.DateTime != DateTime.MinValue)
                {
                    // Same filter as the foreground writer: a History at 100 percent or more is
                    // not saved.
                    if (m_DtoHistory != null && m_DtoHistory.Percentage < 100)
                    {
                        SqlLiteDataBase m_objDataBase = SqlLiteDataBase.GetInstance();
                        // This insert writes an empty file path because getSerializePath is never
                        // called here. A change to the History table's columns must be made in
                        // both inserts.
                        string m_strInsertQuery = "insert into History values('" + EscapeSqlText(m_DtoHistory.UserName.ToLower()) + "','" + EscapeSqlText(m_DtoHistory.DestinationPath) + "','" + m_DtoHistory.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'," + m_DtoHistory.Percentage.ToString() +
                                    "," + m_DtoHistory.EmailCount.ToString() + "," + m_DtoHistory.CalendarCount.ToString() + "," + m_DtoHistory.ContactCount.ToString() + ","
                                    + m_DtoHistory.DocumentCount.ToString() + "" + ",'" + EscapeSqlText(m_strFilePath) + "'," + m_DtoHistory.ExportType.ToString() + ",'" + EscapeSqlText(m_DtoHistory.LastEmailID) + "','" + EscapeSqlText(m_DtoHistory.LastCalendarID) + "','" + EscapeSqlText(m_DtoHistory.LastContactID) + "','" + EscapeSqlText(m_DtoHistory.LastDocumentID) +
                                    "'," + Convert.ToInt32(m_DtoHistory.IsEmailSelect).ToString() + "," + Convert.ToInt32(m_DtoHistory.IsCalendarSelect).ToString() + ","
                                    + Convert.ToInt32(m_DtoHistory.IsContactSelect).ToString() + "," + Convert.ToInt32(m_DtoHistory.IsDocumentSelect).ToString() + "," + m_DtoHistory.IncrementVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToInt32(m_DtoHistory.IsDeleteAfterDownload).ToString() + "," + Convert.ToInt32(Constants.IsIncremental).ToString() + ")";
                        m_objDataBase.ExecuteQuery(m_strInsertQuery, m_objDataBase.m_oSQLiteConnection);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged and e.Result is left unset. A RunWorkerCompleted handler
                // would therefore see no Error even when the insert failed.
                MessageConst.m_ExceptionLogger.LogError("SysFrmMainViewPresenter", "f_objBackWorker_DoWork", ex);
            }
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside an SQL string literal.
        /// </summary>
        /// <param name="p_Value">Value to escape</param>
        /// <returns>Escaped value</returns>
        private static string EscapeSqlText(string p_Value)
        {
            // Null stays null, and string concatenation turns null into nothing, so a null value
            // is stored as the empty literal ''. Example: it's becomes it''s, which SQLite reads
            // back as it's. No character other than the single quote is changed.
            return p_Value == null ? null : p_Value.Replace("'", "''");
        }
    }
}
