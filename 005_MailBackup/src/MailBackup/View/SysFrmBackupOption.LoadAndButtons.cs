/*
 * Drives the backup options screen: it builds the Select All button for the folder panel, turns
 * folder and category choices on and off in the shared options DTO, sets per-product defaults on
 * load, and starts a backup from the Start button. Load and the click handlers write to
 * m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO and to global flags in Constants and Common.Common, and
 * btnStart_Click fills in more of that state before it calls the presenter. On Start, the
 * destination and dates are copied into the DTO and the presenter validates them. Activation and
 * quota then choose between a licensed run and a demo run, EStartBtnClick subscribers are
 * notified, and the presenter loads the progress view, stores folder ids and reports a percentage.
 * The MouseEnter and MouseLeave handlers pass their button to SetButtonColorOnEnterMouse or
 * SetButtonColorOnLeaveMouse, and the Paint handlers draw a white border.
 */
#region Namespaces
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using MailBackup.Common;

using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using TORTEZA.SysMessagingItems;

using LicenseModule.Classes;
#endregion

namespace MailBackup.View
{
    public partial class SysFrmBackupOption : UserControl
    {

        #region addSelectAllButton

        /// <summary>
        /// Creates the Select All button at the point the caller passes, then moves that point down
        /// by the button's height so the caller can place the next button right below. The point is
        /// passed by ref, so the caller sees the new Y whether the call ran directly or through
        /// Invoke. btnFolder_Click treats pnlFolder.Controls[0] as this button, which holds only
        /// while it is the first control added to the panel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSelectAllButton(ref Point f_BtnPoint)
        {
            try
            {
                // The panel may be filled from a worker thread, so creating the button is
                // marshalled to the UI thread. The boxed Point passed through Invoke is a copy,
                // so the updated value is read back from the argument array.
                if (pnlFolder.InvokeRequired)
                {
                    // The delegate re-enters this same method on the UI thread, where
                    // InvokeRequired is false and the else branch builds the button.
                    object[] f_Args = new object[] { f_BtnPoint };
                    pnlFolder.Invoke(new AddSelectAllFolder(AddSelectAllButton), f_Args);
                    f_BtnPoint = (Point)f_Args[0];
                }
                else
                {

                    Button f_btnFolder = new Button();
                    // Anchored to the top, left and right, so the button stretches with the
                    // panel's width and keeps its place at the top.
                    f_btnFolder.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
                    f_btnFolder.BackgroundImageLayout = ImageLayout.None;
                    f_btnFolder.FlatAppearance.BorderColor = Constants.ThemeColor;
                    f_btnFolder.FlatAppearance.MouseDownBackColor = Color.White;
                    f_btnFolder.FlatAppearance.MouseOverBackColor = Color.White;
                    f_btnFolder.FlatStyle = FlatStyle.Flat;
                    f_btnFolder.ForeColor = Constants.ThemeColor;
                    // It starts with the same checked image that btnFolder_Click sets when every
                    // folder button is selected.
                    f_btnFolder.Image = Constants.ActiveCheckBoxImage;
                    f_btnFolder.Font = new Font("Segoe UI", 11.25F, ((FontStyle)((FontStyle.Bold))), GraphicsUnit.Point, ((byte)(0)));
                    f_btnFolder.ImageAlign = ContentAlignment.MiddleRight;
                    f_btnFolder.Location = f_BtnPoint;
                    // Advancing by 28, the same as the height set below, with zero margin, stacks
                    // buttons with no gap. For example, a point of (5, 0) puts this button at Y 0
                    // and hands back (5, 28).
                    f_BtnPoint.Y += 28;
                    f_btnFolder.Margin = new Padding(0, 0, 0, 0);
                    f_btnFolder.Name = "Select All";
                    // The width is the panel's width less 10 at creation time; after that, the
                    // right anchor keeps it in step as the panel resizes.
                    f_btnFolder.Size = new Size(pnlFolder.Width - 10, 28);
                    f_btnFolder.Text = Common.Common.m_ResourcesManager.GetString("BACKUP_BTN_SELECT_ALL_FOLDERS", AppSettings.AppLanguage);
                    f_btnFolder.TextAlign = ContentAlignment.MiddleLeft;
                    f_btnFolder.UseVisualStyleBackColor = true;
                    // Clicks on this button go to SelectFolders_Click, not to btnFolder_Click,
                    // which handles single folder buttons.
                    f_btnFolder.Click += new System.EventHandler(this.SelectFolders_Click);
                    pnlFolder.Controls.Add(f_btnFolder);
                }
            }
            catch (Exception f_Ex)
            {
                // Errors are logged and not rethrown, so the caller carries on with whatever point
                // value was reached before the failure.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "AddSelectAllButton", f_Ex);
            }
        }

        #endregion AddButtonFunction


        /// <summary>
        /// Event to occur on button click
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnFolder_Click(object sender, EventArgs e)
        {

            // Toggles one folder. The Folder in the button's Tag is added to or removed from
            // m_LstSelectedFolders, the button's look follows, and then the Select All button's
            // image is set from the new count.
            try
            {
                // The clicked button's Tag must hold a Folder, because every cast below depends on
                // it.
                Button f_CurrentBtn = sender as Button;


                bool isContained = false;
                // A null or empty list counts as not containing the folder, so the click goes to
                // the add branch.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders != null && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Count > 0)
                {
                    if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((Folder)f_CurrentBtn.Tag))
                        isContained = true;
                }

                if (isContained)
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Remove((Folder)f_CurrentBtn.Tag);
                    SetButtonUnCheckedProperties(f_CurrentBtn);
                }
                else
                {
                    Folder obj = (Folder)f_CurrentBtn.Tag;
                    // The second Contains keeps the list free of duplicates, so its Count below
                    // equals the number of distinct folders chosen.
                    if (!m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains(obj)) m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add(obj);
                    SetButtonCheckedProperties(f_CurrentBtn);
                }
#region updtae select all btn value
                // The comparison treats every panel control after Controls[0] as a folder button.
                // For example, Select All plus 5 folder buttons gives 6 controls: when the fifth
                // folder is chosen, 6 - 1 == 5, so the checked image is shown and the flag is set.
                // Removing one folder leaves 4 and brings back the unchecked image.
                if (pnlFolder.Controls.Count - 1 == m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Count)
                {
                    // m_AllFolderSelected is kept in step with the Select All image, and each
                    // branch sets the two together.
                    m_AllFolderSelected = true;
                    ((Button)pnlFolder.Controls[0]).Image = Constants.ActiveCheckBoxImage;
                }
                else
                {
                    m_AllFolderSelected = false;
                    ((Button)pnlFolder.Controls[0]).Image = MailBackup.Properties.Resources.Unactive_Checkbox2;
                }
#endregion

                // Pending window messages are handled here so the changed images are painted
                // before the handler returns.
                Application.DoEvents();
            }
            catch (Exception f_Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "f_btnFolder_Click", f_Ex);
            }
        }

        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_btnFolder_MouseLeave(object sender, EventArgs e)
        {
            // Hover handlers for folder buttons pass the button to the shared helper, and so do
            // the other MouseEnter and MouseLeave handlers below.
            SetButtonColorOnLeaveMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_btnFolder_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Start Button Click
        /// </summary>
        /// <param name="e">event</param>
        ///   <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnStart_Click(object sender, EventArgs e)
        {
            // isValidated becomes true only when the quota check below runs and passes. Together
            // with IsDemoVersion, it decides whether a backup starts.
            bool isValidated = false;
            // progessper holds the percentage from CalculatePercentage that is handed to
            // OnUpdatePerc; it stays 0 when no backup starts.
            float progessper = 0;
            try
            {
                string f_strErrMsg;
                bool f_bIsEmlSelected;

                // Only an exact match with the Desktop path, the default set on load, is swapped
                // for a fixed Desktop subfolder, which is created if missing. Any other path, such
                // as one picked in btnBrowse_Click, is used as it is. The comparison is ordinal,
                // so a Desktop path that differs in case or has a trailing separator does not
                // match.
                if (txtDestinationPath.Text == Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
                {
                    string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    path += "\\PrinoVex Gmail Backup";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // The text box now shows the subfolder, so a second Start no longer matches
                    // the Desktop check.
                    txtDestinationPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\PrinoVex Gmail Backup";
                }

                f_strErrMsg = null;
                f_bIsEmlSelected = false;

                // The path is copied from the text box on every start, so a path typed by hand is
                // used even when Browse was never clicked.
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath = txtDestinationPath.Text;
                // The start date is stored only when both filter flags are set; the end date below
                // is stored every time.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals)
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtFromDate = dateTimeFrom.Value;

                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtToDate = dateTimeTo.Value;
              var act = new Activate();
                // The activation code is read again on each Start, and a null or empty result puts
                // the run in demo mode before validation.
                MailBackup.Controller.Helpers.ConfigConstant.ActivationCode = act.ReadJsonFile();
               if (string.IsNullOrEmpty(MailBackup.Controller.Helpers.ConfigConstant.ActivationCode))
                    Constants.IsDemoVersion = true;
                else
                    Constants.IsDemoVersion = false;
                // ValidateAllFields returns its error text through f_strErrMsg and sets
                // f_bIsEmlSelected, which the else branch uses to pick the tab to show.
                if (m_ObjBackupOptionPresenter.ValidateAllFields(out f_strErrMsg, ref f_bIsEmlSelected))
                {
                    // These global flags are set before the progress view is loaded. Other screens
                    // read them to know that this is not a logout; IsExporting is set once the
                    // backup really starts below.
                    Constants.IsComplete = false;
                    Constants.IsLogOut = false;
                    // In demo mode no licence check runs: the warning is shown, and the backup
                    // still starts further down because IsDemoVersion keeps that condition true.
                    if (Constants.IsDemoVersion)
                    {
                        Common.Messages.ShowAlert(AppSettings.ProductTitle, Common.Common.DEMO_LIMITAION_EXPORT_MESSAGE, Common.Messages.Choice.OK, Common.Messages.IconType.WARNING);
                    }
                    else
                    {

                        // btn_IncreBackup.Tag must hold a bool. IsIncremental is set only on this
                        // licensed path and is cleared again below if activation fails.
                        Constants.IsIncremental = (bool)btn_IncreBackup.Tag;
                        act.CheckActivationKey(MailBackup.Controller.Helpers.ConfigConstant.ActivationCode);
                        // isValidated comes from the quota check alone; CheckActivationKey is
                        // called just before it with the code read above.
                        isValidated = act.CheckQouta();
                        if (isValidated)
                        {
                            // Activation is tried for the current user name. Success keeps
                            // licensed mode; failure marks the status Not Activated and falls back
                            // to demo mode.
                            var status = act.ActivateUser(Constants.UserName);
                            if(status.ActivationStatus)
                            {
                                Constants.IsDemoVersion = false;
                            }
                            else{
                                Constants.IsDemoVersion = true;
                                act.ChangeActivationStatus("Not Activated");
                                // In this fallback, incremental backup is switched off. The
                                // warning differs by case: one adds that incremental backup will
                                // not work, the other starts with the quota text.
                                if (Constants.IsIncremental)
                                {
                                    Common.Messages.ShowAlert(AppSettings.ProductTitle, Common.Common.DEMO_LIMITAION_EXPORT_MESSAGE + " Incremental backup will not work.", Common.Messages.Choice.OK, Common.Messages.IconType.WARNING);
                                    Constants.IsIncremental = false;
                                }
                                else
                                {
                                    Common.Messages.ShowAlert(AppSettings.ProductTitle, "License Quota Full. " + Common.Common.DEMO_LIMITAION_EXPORT_MESSAGE, Common.Messages.Choice.OK, Common.Messages.IconType.WARNING);
                                }
                            }
                        }
                    }

                    // Traced cases: an empty activation code gives demo mode and a start. A
                    // passing quota check starts the backup whether activation then succeeds or
                    // not. A failing quota check leaves both values false, so nothing starts and
                    // no message is shown.
                    if (Constants.IsDemoVersion | isValidated)
                    {
                        // IsExporting is set before EStartBtnClick is raised, so subscribers
                        // already see the export as running.
                        Constants.IsExporting = true;
                        try
                        {
                            // An exception thrown by a subscriber is ignored so that the presenter
                            // steps below still run.
                            EStartBtnClick?.Invoke();
                        }
                        catch(Exception)
                        { }
                        // Order of steps: the progress view is loaded, the chosen folder ids are
                        // written to the database, and after that the percentage is calculated and
                        // sent through OnUpdatePerc.
                        m_ObjBackupOptionPresenter.LoadBackupProgressView();
                        m_ObjBackupOptionPresenter.InsertFolderIdInDataBase();
                        progessper = m_ObjBackupOptionPresenter.CalculatePercentage();
                        OnUpdatePerc?.Invoke(progessper);

                    }
                }
                else
                {
                    // The validator's message is shown as an error, and none of the export flags
                    // are set.
                    Common.Messages.ShowAlert(AppSettings.ProductTitle, f_strErrMsg, Common.Messages.Choice.OK, Common.Messages.IconType.ERROR);

                    // The tab control moves toward the tab that matches f_bIsEmlSelected. With the
                    // flag true it leaves index 1 for the previous tab, and with it false it
                    // leaves index 0 for the next; any other pairing keeps the current tab.
                    if (f_bIsEmlSelected && stcOptionFilter.SelectedTabIndex == 1)
                    {
                        stcOptionFilter.SelectPreviousTab();
                    }
                    else if (!f_bIsEmlSelected && stcOptionFilter.SelectedTabIndex == 0)
                    {
                        stcOptionFilter.SelectNextTab();
                    }
                }
            }
            catch (Exception f_Ex)
            {
                // The message and the stack trace are logged as two separate entries under the
                // same source and method names.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnStart_Click", f_Ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnStart_Click", f_Ex.StackTrace);
            }
        }


        /// Form Load Event
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SysFrmBackupOption_Load(object sender, EventArgs e)
        {

            // The presenter's string resources are set up before anything else runs on load.
            m_ObjBackupOptionPresenter.InitilizeStringResources();
            // The Processing indicator is set running, raised above the other controls and shown;
            // nothing in this method hides it again.
            Processing.IsRunning = true;
            Processing.BringToFront();
            Processing.Visible = true;
            // A folder list that came before the screen was shown (e.g. while the history screen
            // came first) fills the tree now; a later one comes through the Navigator's event.
            if (m_ObjNavigator.GetFolderList() != null)
                AddFoldersInListView(m_ObjNavigator.GetFolderList());

            btnDateFilters.ForeColor = Constants.ThemeColor;

            #region YahooCode
            // Each product branch sets its own category flags and theme assets; the common block
            // afterwards sets the shared defaults.
            if (Constants.ProductName == MailBackup.Common.Product.YahooBackup)
            {

                // Contacts, calendar and documents start off for this product, and their buttons
                // are hidden below.
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = false;
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = false;
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = false;


                // Rows 1 to 4 of tableMain get zero height, so the hidden rows take no space in
                // the layout.
                tableMain.RowStyles[1].Height = 0;
                tableMain.RowStyles[2].Height = 0;
                tableMain.RowStyles[3].Height = 0;
                tableMain.RowStyles[4].Height = 0;

                btnCalendar.Visible = false;
                // btnMails is hidden too, but the common block still sets m_bisEmailSelect to
                // true, so mail stays selected with no button to change it.
                btnMails.Visible = false;
                btnContacts.Visible = false;
                btnDocument.Visible = false;

                lblSelectDestination.ForeColor = Constants.ThemeColor;
                lblSelectFolders.ForeColor = Constants.ThemeColor;
                lblSelectFormat.ForeColor = Constants.ThemeColor;

                // Tab text, check box images, strip backgrounds and button backgrounds all take
                // their theme values from Constants; the Hotmail branch repeats the same set.
                stiFilters.TabColor.Default.Selected.Text = Constants.ThemeColor;
                stiOptions.TabColor.Default.Selected.Text = Constants.ThemeColor;
                rbtnEML.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnMbox.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnMsg.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnPst.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnEML.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                rbtnMbox.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                rbtnMsg.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                rbtnPst.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                lblSelectDestination.BackgroundImage = Constants.StripImage;
                lblSelectFolders.BackgroundImage = Constants.StripImage;
                lblSelectFormat.BackgroundImage = Constants.StripImage;
                btnDateFilters.BackgroundImage = Constants.StripImage;

                btnBrowse.BackgroundImage = Constants.BtnBgImage;
                btnStart.BackgroundImage = Constants.BtnBgImage;

                Processing.ProgressColor = Constants.ThemeColor;

            }
            #endregion
            #region hotmailcode
            else if (Constants.ProductName == MailBackup.Common.Product.HotMailBackup)
            {

                // For this product, contacts and calendar start selected and documents do not.
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = true;
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = true;
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = false;
                // The destination, the combo indices and the ICS/VCF flags set here are set again
                // to the same values in the common block.
                txtDestinationPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                Common.Common.ICS = false;
                Common.Common.VCF = false;


                lblSelectCategory.ForeColor = Constants.ThemeColor;
                // Category buttons get the theme border here, while the Yahoo branch hides them
                // instead.
                btnCalendar.FlatAppearance.BorderColor = Constants.ThemeColor;
                btnMails.FlatAppearance.BorderColor = Constants.ThemeColor;
                btnDocument.FlatAppearance.BorderColor = Constants.ThemeColor;
                btnContacts.FlatAppearance.BorderColor = Constants.ThemeColor;

                cmbSelect_EmailFormat.SelectedIndex = 0;
                cmb_NamingConvention.SelectedIndex = 0;

                lblSelectDestination.ForeColor = Constants.ThemeColor;
                lblSelectFolders.ForeColor = Constants.ThemeColor;
                lblSelectFormat.ForeColor = Constants.ThemeColor;

                stiFilters.TabColor.Default.Selected.Text = Constants.ThemeColor;
                stiOptions.TabColor.Default.Selected.Text = Constants.ThemeColor;
                rbtnEML.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnMbox.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnMsg.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnPst.CheckBoxImageChecked = Constants.CheckBoxCheckedImage;
                rbtnEML.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                rbtnMbox.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                rbtnMsg.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                rbtnPst.CheckBoxImageUnChecked = Constants.CheckBoxUncheckedImage;
                lblSelectDestination.BackgroundImage = Constants.StripImage;
                lblSelectFolders.BackgroundImage = Constants.StripImage;
                lblSelectFormat.BackgroundImage = Constants.StripImage;
                btnDateFilters.BackgroundImage = Constants.StripImage;

                btnBrowse.BackgroundImage = Constants.BtnBgImage;
                btnStart.BackgroundImage = Constants.BtnBgImage;

                Processing.ProgressColor = Constants.ThemeColor;
            }
            #endregion 

            #region Common Code

            // This block runs for every product after the branches above. The values set here are
            // the final defaults: email selected, EML format, and the Desktop as destination. All
            // categories are selected too, except for Yahoo and Hotmail, which keep their own above.
            if (Constants.ProductName != MailBackup.Common.Product.YahooBackup && Constants.ProductName != MailBackup.Common.Product.HotMailBackup)
            {
                // Any other product starts with every category selected.
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = true;
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = true;
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = true;
            }

            // The Desktop path set here is what btnStart_Click detects and replaces with its
            // subfolder if the user has not browsed elsewhere.
            txtDestinationPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);


            // Index 0 selects the first entry of each combo box.
            cmbSelect_EmailFormat.SelectedIndex = 0;
            cmb_NamingConvention.SelectedIndex = 0;
            Common.Common.ICS = false;
            Common.Common.VCF = false;

            // Mail and the EML format start selected for every product, whatever the branch above
            // did.
            m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect = true;
            m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBEML = true;
            #endregion
        }

        #region button Event
        /// <summary>
        /// Button Event to Select Destination Path
        /// </summary>
        /// <param name="e">event</param>
        ///    <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // If the dialog is cancelled, both the text box and the DTO keep their previous
                // path.
                FolderBrowserDialog f_ofdSelectPath = new FolderBrowserDialog();

                if (DialogResult.OK == f_ofdSelectPath.ShowDialog())
                {
                    txtDestinationPath.Text = f_ofdSelectPath.SelectedPath;
                    // The DTO gets the path at once; btnStart_Click copies the text box into it
                    // again before validating.
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath = txtDestinationPath.Text;
                }
            }
            catch (Exception f_Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnBrowse_Click", f_Ex);
            }
        }

        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnMails_MouseLeave(object sender, EventArgs e)
        {
            // Leaving a category button hands it to the shared leave helper, just as the hover
            // handlers do for folder buttons.
            SetButtonColorOnLeaveMouse((Button)sender);

        }

        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnMails_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }


        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCalendar_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCalendar_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnContacts_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);
        }
        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnContacts_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDocument_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }
        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDocument_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);
        }



        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBrowse_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);

        }

        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBrowse_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnStart_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnStart_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDeleteAfterDownload_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDeleteAfterDownload_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);
        }
        /// <summary>
        /// Button Event to occur on Mouse leaving a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnApplyFilter_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((Button)sender);
        }
        /// <summary>
        /// Button Event to occur on Mouse entering a button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnApplyFilter_MouseEnter(object sender, EventArgs e)
        {
            SetButtonColorOnEnterMouse((Button)sender);
        }

        /// <summary>
        /// Button KeyPress to occur on KeyPress button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnContacts_KeyPress(object sender, KeyPressEventArgs e)
        {
            ((Button)sender).FlatAppearance.BorderColor = Constants.ThemeColor;
        }

        /// <summary>
        /// Button KeyPress to occur on KeyPress button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnMails_KeyPress(object sender, KeyPressEventArgs e)
        {
            ((Button)sender).FlatAppearance.BorderColor = Constants.ThemeColor;
        }
        /// <summary>
        /// Button MouseClick to occur on MouseClick button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCalendar_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Button MouseUp to occur on MouseUp button
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCalendar_MouseUp(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Button Event to occur butotn click
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCalendar_Click(object sender, EventArgs e)
        {

            try
            {

                // The DTO flag decides the direction: a selected calendar is deselected and vice
                // versa, with the button's look following. Load sets the starting value, so the
                // first click deselects the calendar for every product except Yahoo.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect)
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = false;
                    SetButtonUnCheckedProperties((Button)sender);
                }
                else
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = true;
                    SetButtonCheckedProperties((Button)sender);
                }
            }
            catch (Exception f_Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnCalendar_Click", f_Ex);
            }
        }

        /// <summary>
        ///  Button Event to occur butotn click
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnMails_Click(object sender, EventArgs e)
        {
            try
            {

                // Same toggle for mail. Load always sets m_bisEmailSelect to true, so the first
                // click deselects mail.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect)
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect = false;
                    SetButtonUnCheckedProperties((Button)sender);
                }
                else
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect = true;
                    SetButtonCheckedProperties((Button)sender);
                }

            }
            catch (Exception f_Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnMails_Click", f_Ex);
            }
        }

        /// <summary>
        /// Button Event to occur button click
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnContacts_Click(object sender, EventArgs e)
        {
            try
            {

                // Same toggle for contacts. Load starts them selected except for Yahoo, where the
                // first click would select them.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect)
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = false;
                    SetButtonUnCheckedProperties((Button)sender);
                }
                else
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = true;
                    SetButtonCheckedProperties((Button)sender);
                }
            }
            catch (Exception f_Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnContacts_Click", f_Ex);
            }
        }

        /// <summary>
        /// Button Event to occur on  button click
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDocument_Click(object sender, EventArgs e)
        {
            try
            {

                // Same toggle for documents. Load starts them selected only for products other
                // than Yahoo and Hotmail, so for those two the first click selects them.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect)
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = false;
                    SetButtonUnCheckedProperties((Button)sender);
                }
                else
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = true;
                    SetButtonCheckedProperties((Button)sender);
                }
            }
            catch (Exception f_Ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnDocument_Click", f_Ex);
            }
        }
        #endregion

        /// <summary>
        /// Button Event on  paint
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtnEML_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel white outline on the control's edge; sender must be a CheckBoxX.
            // Width - 1 and Height - 1 keep the outline inside: for a 100 by 24 control it runs
            // from (0, 0) to (99, 23), the last pixel column and row.
            DevComponents.DotNetBar.Controls.CheckBoxX f_rbtnEML = sender as DevComponents.DotNetBar.Controls.CheckBoxX;

            e.Graphics.DrawRectangle(new Pen(Brushes.White), 0, 0, f_rbtnEML.Width - 1, f_rbtnEML.Height - 1);
        }
        /// <summary>
        /// Button Event on  paint
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtnMbox_Paint(object sender, PaintEventArgs e)
        {
            // Same white edge as the EML check box, sized from the MBOX control.
            DevComponents.DotNetBar.Controls.CheckBoxX f_rbtnMBOX = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            e.Graphics.DrawRectangle(new Pen(Brushes.White), 0, 0, f_rbtnMBOX.Width - 1, f_rbtnMBOX.Height - 1);
        }

        /// <summary>
        ///  Button Event on  paint
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtnPst_Paint(object sender, PaintEventArgs e)
        {
            // Same white edge, sized from the PST control.
            DevComponents.DotNetBar.Controls.CheckBoxX f_rbtnPST = sender as DevComponents.DotNetBar.Controls.CheckBoxX;
            e.Graphics.DrawRectangle(new Pen(Brushes.White), 0, 0, f_rbtnPST.Width - 1, f_rbtnPST.Height - 1);
        }

        /// <summary>
        ///  Button Event on  paint
        /// </summary>
        /// <param name="e">event</param>
        ///  <param name="sender">object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtnICS_Paint(object sender, PaintEventArgs e)
        {
            // Same white edge, sized from the ICS control.
            DevComponents.DotNetBar.Controls.CheckBoxX f_rbtnICS = sender as DevComponents.DotNetBar.Controls.CheckBoxX;

            e.Graphics.DrawRectangle(new Pen(Brushes.White), 0, 0, f_rbtnICS.Width - 1, f_rbtnICS.Height - 1);
        }
    }
}
