/*
 * Builds the backup options panel, a user control whose set-only text properties let captions be
 * pushed in from outside, and whose folder tree shows the mailbox folders reported by the
 * Navigator. The constructor creates the presenter, builds the controls, then subscribes to the
 * Navigator's folder-list event. When a folder list arrives and no export is running, the handler
 * moves to the UI thread and styles the AdvTree. FillupTreeView then splits each folder path on
 * backslashes into a chain of nodes, reusing nodes that already exist. A node whose full path
 * equals a folder's path carries that Folder in its Tag and is added once to the selected-folder
 * list in the shared ViewDTO, so every listed folder starts out selected.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using log4net;
using MailBackup.Common;
using MailBackup.View.SysControls;
using MailBackup.Presenter;
using MailBackup.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using TORTEZA.Reader;

namespace MailBackup.View
{
    public partial class SysFrmBackupOption : UserControl
    {
        #region User_defined_datamember
        /// <summary>
        /// Collaborators handed in by the constructor. The same Navigator, ViewDTO and Manager are
        /// also passed to the presenter, so this control and the presenter share one ViewDTO,
        /// including its selected-folder list.
        /// </summary>
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager = null;
        private SysFrmBackupOptionPresenter m_ObjBackupOptionPresenter = null;
        private bool m_AllFolderSelected = true;
        /// <summary>
        /// Declared with this class's own FolderList delegate. That delegate is a different type
        /// from Presenter.Navigator.FolderList, which the Navigator subscription below uses.
        /// </summary>
        internal event FolderList OnFolderListFound;
        /// <summary>
        /// Static event, so its handlers belong to the type rather than to one control instance,
        /// and every instance shares the same subscriber list.
        /// </summary>
        public static event StartBtnClick EStartBtnClick;
        internal event UpdatePerc OnUpdatePerc;
        #endregion

        #region Controls
        /// <summary>
        /// Designer-declared controls. They stay null until InitializeComponent runs in the
        /// constructor, so no code may touch them before that call.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlMainOptions;
        private System.Windows.Forms.Panel pnlTable;
        private System.Windows.Forms.Panel panelEmailFormat1;
        private System.Windows.Forms.Panel pnlDestinationPath;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.Panel pnlExportType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlDateFilter;
        private System.Windows.Forms.TableLayoutPanel tlpDateFilter;
        private System.Windows.Forms.Panel pnlTimeIntervals;
        private System.Windows.Forms.Panel pnlDateControls;
        private System.Windows.Forms.DateTimePicker dateTimeTo;
        private System.Windows.Forms.DateTimePicker dateTimeFrom;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Panel pnlMain;
        internal System.Windows.Forms.Button btnApplyFilter;
        internal System.Windows.Forms.Button btnDeleteAfterDownload;
        internal System.Windows.Forms.Button btnMails;
        internal System.Windows.Forms.Button btnDocument;
        internal System.Windows.Forms.Button btnContacts;
        internal System.Windows.Forms.Button btnCalendar;
        internal System.Windows.Forms.Button btnTimeInterval;
        internal System.Windows.Forms.Label lblTo;
        internal System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.Panel pnlStart;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.TableLayoutPanel tlpFilters;
        private System.Windows.Forms.TableLayoutPanel tlpDestinationPath;
        private System.Windows.Forms.Panel panel8;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbtnPst;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbtnMbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbtnMsg;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbtnEML;
        private System.Windows.Forms.Panel pnlBrowse;
        private DevComponents.DotNetBar.SuperTabControl stcOptionFilter;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanelFilters;
        private DevComponents.DotNetBar.SuperTabItem stiFilters;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanelOptions;
        private DevComponents.DotNetBar.SuperTabItem stiOptions;
        private System.Windows.Forms.Panel pnlMainFilters;
        private System.Windows.Forms.Panel pnlSelectCategory;
        private System.Windows.Forms.Label lblNoteSelectCategory;
        internal MailBackup.View.SysControls.SysButton btnBrowse;
        internal MailBackup.View.SysControls.SysButton btnStart;
        private System.Windows.Forms.Panel pnlFilters;
        private System.Windows.Forms.Panel pnlFolder;
        /// <summary>
        /// Circular progress indicator. FillupTreeView hides it only after the tree has been built
        /// and sorted, so an exception before that point leaves it showing.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CircularProgress Processing;
        private DevComponents.DotNetBar.LabelX lblSelectCategory;
        private DevComponents.DotNetBar.LabelX lblSelectDestination;
        private DevComponents.DotNetBar.Controls.TextBoxX txtDestinationPath;
        private DevComponents.DotNetBar.LabelX btnDateFilters;
        private DevComponents.DotNetBar.LabelX lblSelectFormat;
        private DevComponents.DotNetBar.LabelX lblSelectFolders;
        private System.Windows.Forms.ImageList ImgList;
        /// <summary>
        /// Folder tree filled by FillupTreeView. Only nodes whose full path matches a reported
        /// folder hold that Folder in Tag; intermediate nodes keep a null Tag.
        /// </summary>
        private DevComponents.AdvTree.AdvTree advTreeView;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private System.Windows.Forms.Label lbl_OutlookMust;
        private System.Windows.Forms.Panel panel_Incremental;
        internal System.Windows.Forms.Button btn_IncreBackup;
        private System.Windows.Forms.Label lbl_IncreBackup;
        private DevComponents.DotNetBar.Controls.CheckBoxX rbtnPdf;
        public System.Windows.Forms.CheckBox checkBox_outlookmust;
        public System.Windows.Forms.CheckBox checkBox_SaveAttachmentOnDisk;
        public System.Windows.Forms.CheckBox checkBox1_SaveAttachmentOnDisk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbSelect_EmailFormat;
        private System.Windows.Forms.ComboBox cmb_NamingConvention;
        private System.Windows.Forms.Label lbl_NamingConvention;
        private System.Windows.Forms.Label lblNoteContactselect;
        private System.Windows.Forms.Label lblNoteCalendarSelect;
        #endregion

        #region  Updated Variables to Hold value
        /// <summary>
        /// Set-only properties through which the control's captions are assigned from outside. None
        /// can be read back, and each writes straight into the matching control's Text.
        /// </summary>
        internal string BtnApplyFilterText
        {
            set
            {
                btnApplyFilter.Text = value;
            }
        }
        internal string BtnIncrementalBKPText
        {
            set
            {
                btn_IncreBackup.Text = value;
            }
        }
        internal string BtnBrowseText
        {
            set
            {
                btnBrowse.Text = value;
            }
        }
        internal string Lbl_IncreBackup
        {
            set
            {
                lbl_IncreBackup.Text = value;
            }
        }
        internal string BtnContactsText
        {
            set
            {
                btnContacts.Text = value;
            }
        }
        internal string BtnCalendarsText
        {
            set
            {
                btnCalendar.Text = value;
            }
        }
        /// <summary>
        /// This setter and several below prefix five spaces to the caption, while the plain button
        /// setters assign the value unchanged. For example, "Dates" is stored as "     Dates".
        /// </summary>
        internal string BtnDateFiltersText
        {
            set
            {
                btnDateFilters.Text = "     " + value;
            }
        }
        internal string CheckBox_outlookmust
        {
            set
            {
                checkBox_outlookmust.Text = "     " + value;
            }
        }

        internal string BtnDeleteAfterDownloadText
        {
            set
            {
                btnDeleteAfterDownload.Text = value;
            }
        }
        internal string BtnDocumentText
        {
            set
            {
                btnDocument.Text = value;
            }
        }
        internal string BtnMailsText
        {
            set
            {
                btnMails.Text = value;
            }
        }
        internal string BtnEMLText
        {
            set
            {
                rbtnEML.Text = "     " + value;
            }
        }
        internal string BtnMboxText
        {
            set
            {
                rbtnMbox.Text = "     " + value;
            }
        }
        internal string BtnMSGText
        {
            set
            {
                rbtnMsg.Text = "     " + value;
            }
        }
        internal string BtnPstText
        {
            set
            {
                rbtnPst.Text = "     " + value;
            }
        }
        internal string BtnStartText
        {
            set
            {
                btnStart.Text = value;
            }
        }
        internal string BtnTimeIntervalText
        {
            set
            {
                btnTimeInterval.Text = value;
            }
        }
        internal string LblFromText
        {
            set
            {
                lblFrom.Text = value;
            }
        }
        internal string LblToText
        {
            set
            {
                lblTo.Text = value;
            }
        }
        internal string LblSelectDestinationText
        {
            set
            {
                lblSelectDestination.Text = "     " + value;
            }
        }

        internal string LblSlectCategoryText
        {
            set
            {
                lblSelectCategory.Text = "     " + value;
            }
        }
        /// <summary>
        /// Assigns the combo box's Text with the same five-space prefix, instead of choosing an
        /// item by index.
        /// </summary>
        internal string cmbSelectEmail
        {
            set
            {
                cmbSelect_EmailFormat.Text = "     " + value;
            }
        }
        internal string LblSelectFormatText
        {
            set
            {
                lblSelectFormat.Text = "     " + value;
            }
        }
        internal string LblSelectFoldersText
        {
            set
            {
                lblSelectFolders.Text = "     " + value;
            }
        }
        internal string TabItemFilterText
        {
            set
            {
                stiFilters.Text = value;
            }
        }
        internal string TabItemOptionsText
        {
            set
            {
                stiOptions.Text = value;
            }
        }
        internal string LblNoteSelectCategoryText
        {
            set
            {
                lblNoteSelectCategory.Text = value;
            }
        }
        /// <summary>
        /// Writes to checkBox1_SaveAttachmentOnDisk, not to the checkBox_SaveAttachmentOnDisk field
        /// declared beside it.
        /// </summary>
        internal string CheckboxSaveAttachmentonDisk
        {
            set
            {
                checkBox1_SaveAttachmentOnDisk.Text = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The presenter is created before InitializeComponent, so the controls are still null when
        /// it receives this instance. The Navigator subscription comes last, so no folder list can
        /// reach the handler before the tree and panels exist.
        /// </summary>
        internal SysFrmBackupOption(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
            m_ObjBackupOptionPresenter = new SysFrmBackupOptionPresenter(this, p_ObjNavigator, p_ObjViewDTO, p_ObjManager);
            InitializeComponent();
            RegisterNavigatorEvents();
        }

        #endregion

        #region User_defined_function       

        /// <summary>
        /// This function registers the Navigator events
        /// </summary>
        private void RegisterNavigatorEvents()
        {
            try
            {
                // AddFoldersInListView checks InvokeRequired, so the Navigator may raise this
                // event from any thread. A failure here is only logged and construction continues,
                // in which case the tree never receives folders.
                m_ObjNavigator.OnFolderListFound += new Presenter.Navigator.FolderList(Navigator_OnFolderListFound);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "RegisterNavigatorEvents", ex);
            }
        }

        /// <summary>
        /// This function sets the colour of the control to Blue on mouse Entry
        /// </summary>
        /// <param name="p_btnControl"></param>
        private void SetButtonColorOnEnterMouse(Button p_btnControl)
        {
            try
            {
                // Hover uses the shared theme colour, the same colour checked category buttons use
                // for their border.
                p_btnControl.ForeColor = Constants.ThemeColor;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "SetButtonColorOnEnterMouse", ex.Message);
            }
        }

        /// <summary>
        /// This function sets the colour of the control to grey on mouse leave
        /// </summary>
        /// <param name="p_btnControl"></param>
        private void SetButtonColorOnLeaveMouse(Button p_btnControl)
        {
            try
            {
                // Mouse leave restores a fixed grey, the same colour SetButtonUnCheckedProperties
                // gives unchecked borders, so hover-off text and unchecked borders match.
                p_btnControl.ForeColor = ColorTranslator.FromHtml("#5c5c5c");
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "SetButtonColorOnLeaveMouse", ex.Message);
            }
        }

        /// <summary>
        /// Sets the category button to checked
        /// </summary>
        /// <param name="p_BtnControl"></param>
        private void SetButtonCheckedProperties(Button p_BtnControl)
        {
            try
            {
                // A plain Button has no checked state. Here "checked" means only the
                // theme-coloured border plus the active checkbox image.
                p_BtnControl.FlatAppearance.BorderColor = Constants.ThemeColor;
                p_BtnControl.Image = Constants.ActiveCheckBoxImage;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "SetButtonCheckedProperties", ex);
            }
        }

        /// <summary>
        /// Sets the category button to unchecked
        /// </summary>
        /// <param name="p_BtnControl"></param>
        private void SetButtonUnCheckedProperties(Button p_BtnControl)
        {
            try
            {
                // Reverses SetButtonCheckedProperties, using the grey from mouse leave and the
                // unchecked product image.
                p_BtnControl.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#5c5c5c");
                p_BtnControl.Image = Constants.ProductBtnUncheckedImage;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "SetButtonCheckedProperties", ex);
            }
        }

        #endregion

        #region Events

        internal delegate void FolderList(Hashtable p_ObjFolderList);
        private void Navigator_OnFolderListFound(Hashtable p_ObjFolderList) // add folder and get folder event
        {
            // Folder lists that arrive while Constants.IsExporting is set are dropped, so the tree
            // and the selected-folder list stay as they are during an export. Dropped lists are
            // not queued or replayed later.
            if (!Constants.IsExporting)
            {
                AddFoldersInListView(p_ObjFolderList);
            }
        }

        /// <summary>
        /// This function appends the folder oif the email in the list view
        /// </summary>
        /// <param name="p_ObjFolderList">list of folders</param>
        private delegate void AddFoldersListView(Hashtable p_ObjFolderList);
        private void AddFoldersInListView(Hashtable p_ObjFolderList)
        {
            try
            {
                // When called off the UI thread, this re-enters the same method on pnlFolder's
                // thread through Invoke. Invoke blocks the caller until the tree is filled, and
                // the else branch does the actual work.
                if (pnlFolder.InvokeRequired)
                {
                    pnlFolder.Invoke(new AddFoldersListView(AddFoldersInListView), new object[] { p_ObjFolderList });
                }
                else
                {
                    // Layout is suspended while styles and nodes change and resumed after
                    // FillupTreeView, so the panel lays out once.
                    pnlFolder.SuspendLayout();

                    advTreeView.Dock = DockStyle.Fill;
                    advTreeView.Visible = true;
                    // Checkbox images come from ImgList positions 3 and 4, so ImgList must hold at
                    // least five images. Otherwise the indexer throws and the catch below logs it
                    // and skips the whole fill.
                    advTreeView.CheckBoxImageChecked = ImgList.Images[3];
                    advTreeView.CheckBoxImageUnChecked = ImgList.Images[4];

                    // Fresh ElementStyle objects are assigned on every call, so each new folder
                    // list resets the node styling rather than building on the previous one.
                    advTreeView.NodeStyle = new DevComponents.DotNetBar.ElementStyle();
                    advTreeView.NodeStyle.BackColor = Color.White;
                    advTreeView.NodeStyle.BorderColor = Constants.ThemeColor;
                    advTreeView.NodeStyle.TextColor = Constants.ThemeColor;
                    advTreeView.NodeStyle.Border = DevComponents.DotNetBar.eStyleBorderType.Solid;
                    advTreeView.NodeStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                    advTreeView.NodeStyle.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

                    // Selected nodes keep a transparent background and border, so selection shows
                    // only through the theme text colour.
                    advTreeView.NodeStyleSelected = new DevComponents.DotNetBar.ElementStyle();
                    advTreeView.NodeStyleSelected.BackColor = Color.Transparent;
                    advTreeView.NodeStyleSelected.Border = DevComponents.DotNetBar.eStyleBorderType.Solid;
                    advTreeView.NodeStyleSelected.BorderColor = Color.Transparent;
                    advTreeView.NodeStyleSelected.TextColor = Constants.ThemeColor;

                    // FillupTreeView calls Contains and Add on this list, so it is created here
                    // when missing. An existing list keeps its entries, and new folders are
                    // appended to it.
                    if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders == null)
                        m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders = new List<Folder>();

                    FillupTreeView(p_ObjFolderList);

                    pnlFolder.ResumeLayout();
                }
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                // The message and the stack trace are logged as two separate entries under the
                // same method name.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "AddFoldersInListView", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "AddFoldersInListView", ex.StackTrace);
            }
        }
        /// <summary>
        /// Walks every Folder in the hashtable, splits its path into segments and descends the tree
        /// one segment at a time, finding or creating a node for each segment. Hashtable order is
        /// not defined, so nodes arrive in arbitrary order and are sorted only at the end. The tree
        /// is never cleared here, so a later call merges into the existing nodes instead of
        /// duplicating them.
        /// </summary>
        private void FillupTreeView(Hashtable p_ObjFolderList)
        {
            try
            {
                Node root = null;
                Node lastnode = null;
                string outLookFolderPath = null;

                foreach (Folder objFolder in p_ObjFolderList.Values)
                {
                    // Per-folder try block. A folder whose path throws is logged and skipped,
                    // nodes already added for its earlier segments stay in the tree, and later
                    // folders still load.
                    try
                    {
                        // count numbers the non-empty segments handled so far for this folder.
                        // While it is 0, the segment is top level and is looked up by text; after
                        // that, only lastnode's children are searched.
                        int count = 0;

                        string strFolderPath = objFolder.m_folderPath;
                        // Leading and trailing backslashes are removed so the path can be compared
                        // with a node's FullPath once its separators are converted. For example,
                        // "\Inbox\Work\" becomes "Inbox\Work".
                        strFolderPath = strFolderPath.Trim(new char[] { '\\' });
                        if (strFolderPath.StartsWith(@"\"))
                        {
                            while (strFolderPath.StartsWith(@"\"))
                            {
                                strFolderPath = strFolderPath.Trim();
                            }
                        }
                        char chrSeperator = '\\';

                        outLookFolderPath = string.Empty;

                        // Reset for each folder, so the first segment starts from the top of the
                        // tree rather than under the previous folder's last node.
                        lastnode = null;

                        // Each segment from this split contains no backslash, so the Trim calls
                        // and the Substring after LastIndexOf below leave it unchanged. Empty
                        // segments, such as those from doubled backslashes, are skipped without
                        // advancing count.
                        string[] str = strFolderPath.Split(new char[] { '\\' });
                        foreach (string temp in str)
                        {
                            advTreeView.Refresh();
                            if (string.IsNullOrEmpty(temp))
                            {
                                continue;
                            }

                            outLookFolderPath = outLookFolderPath + temp + chrSeperator.ToString();

                            if (count == 0)  // if 0 then first path of message path when we get email from account
                            {
                                // Looks for an existing node with the first segment's text. A hit
                                // becomes the parent for the next segment; a miss leaves lastnode
                                // null, so a new top-level node is created further down.
                                lastnode = advTreeView.FindNodeByText((temp).Trim(new char[] { '\\' }));
                                if (lastnode != null)
                                {
                                    // Matches only when the folder's whole path is this single
                                    // segment. The Replace treats ';' as FullPath's separator, so
                                    // "Inbox;Work" would compare as "Inbox\Work".
                                    if (strFolderPath == lastnode.FullPath.Replace(';', '\\').Trim(new char[] { '\\' }))
                                    {
                                        lastnode.Tag = objFolder;
                                        lastnode.Checked = true;
                                        lastnode.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.CheckBox;
                                        lastnode.Tooltip = objFolder.m_folderPath;
                                        // The Contains check keeps a Folder that is already in the
                                        // list, for example from an earlier folder list, from
                                        // being added again.
                                        if (!m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((Folder)lastnode.Tag))
                                            m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((Folder)lastnode.Tag);
                                    }
                                    count++;
                                    continue;
                                }
                            }
                            else
                            {
                                // Later segments search only lastnode's direct children by exact
                                // text, so the same name under different parents produces separate
                                // nodes.
                                root = GetNodeIfExist(lastnode, temp.Trim(new char[] { '\\' }));

                                if (root != null)
                                {
                                    lastnode = root;
                                    if (strFolderPath == lastnode.FullPath.Replace(';', '\\').Trim(new char[] { '\\' }))
                                    {
                                        lastnode.Tag = objFolder;
                                        lastnode.Checked = true;
                                        lastnode.Tooltip = objFolder.m_folderPath;
                                        if (!m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((Folder)lastnode.Tag))
                                            m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((Folder)lastnode.Tag);
                                    }
                                    count++;
                                    continue;
                                }
                            }

                            // Reached when no existing node matched. If lastnode is null, the
                            // segment becomes a new top-level node; otherwise it becomes a new
                            // child of lastnode.
                            if (lastnode == null)
                            {
                                lastnode = new Node();
                                lastnode.AccessibleName = temp;
                                lastnode.Text = temp.Substring(temp.LastIndexOf('\\') + 1);
                                lastnode.CheckBoxVisible = true;
                                // New nodes start checked, in line with every reported folder
                                // starting selected. Intermediate nodes are checked too, but they
                                // get no Tag.
                                lastnode.CheckState = CheckState.Checked;
                                lastnode.Checked = true;
                                advTreeView.Nodes.Add(lastnode);
                                advTreeView.Refresh();
                                // Only the node whose full path equals the folder's whole path is
                                // tied to the Folder. For "Inbox\Work", the "Inbox" node compares
                                // as "Inbox" and is passed over, while the "Work" child compares
                                // as "Inbox\Work" and gets the Tag.
                                if (strFolderPath == lastnode.FullPath.Replace(';', '\\').Trim(new char[] { '\\' }))
                                {
                                    lastnode.Tag = objFolder;
                                    lastnode.Checked = true;
                                    lastnode.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.CheckBox;
                                    lastnode.Tooltip = objFolder.m_folderPath;
                                    if (!m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((Folder)lastnode.Tag))
                                        m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((Folder)lastnode.Tag);
                                }
                            }
                            else
                            {
                                root = new Node();
                                root.CheckBoxVisible = true;
                                root.CheckState = CheckState.Checked;
                                root.Text = temp;
                                root.AccessibleName = temp;
                                // Add returns the new child's index, and the node at that index
                                // becomes the parent for the next segment.
                                int index = lastnode.Nodes.Add(root);
                                lastnode = lastnode.Nodes[index];
                                // Same full-path test as for top-level nodes. Unlike that branch,
                                // child nodes keep their default CheckBoxStyle.
                                if (strFolderPath == lastnode.FullPath.Replace(';', '\\').Trim(new char[] { '\\' }))
                                {
                                    lastnode.Tag = objFolder;
                                    lastnode.Checked = true;
                                    lastnode.Tooltip = objFolder.m_folderPath;
                                    if (!m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((Folder)lastnode.Tag))
                                        m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((Folder)lastnode.Tag);
                                }
                            }
                            count++;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "[FILLUP_TREEVIEW]::Foreach::", ex);
                        MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "[FILLUP_TREEVIEW]::Foreach:: ", ex.StackTrace);
                    }
                }

                // Expanding and sorting happen once, after all folders are added. With DeepSort
                // set, the sort reaches nested levels as well, so the final order does not depend
                // on hashtable enumeration.
                advTreeView.ExpandAll();

                advTreeView.DeepSort = true;
                advTreeView.Nodes.Sort();

                Processing.Visible = false;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "[FILLUP_TREEVIEW]::", ex);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "[FILLUP_TREEVIEW]::", ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the first direct child of lastNode whose Text equals p_strPath exactly, using
        /// case-sensitive string equality. It returns null when nothing matches, and also when
        /// lastNode is null, in which case the exception is logged and the method still returns
        /// null.
        /// </summary>
        private Node GetNodeIfExist(Node lastNode, string p_strPath)
        {
            try
            {
                foreach (Node n in lastNode.Nodes)
                {

                    if (n.Text == p_strPath)
                    {
                        return n;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "[GetNodeIfExist]::", ex);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "[GetNodeIfExist]::", ex.StackTrace);
            }
            return null;
        }
        #endregion
    }
}
