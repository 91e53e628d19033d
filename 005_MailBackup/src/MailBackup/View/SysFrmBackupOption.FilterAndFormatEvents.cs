/*
 * Event handlers for the backup options user control turn its toggle buttons, format checkboxes,
 * folder selectors and folder tree into stored settings. Most settings go into the shared options
 * object m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO. Incremental backup and saving attachments on
 * disk are kept in the static flags Constants.IsIncremental and Common.SaveAttachmentOnDisk
 * instead. Each toggle handler reads its stored flag, flips it, and restyles the clicked button
 * with SetButtonCheckedProperties or SetButtonUnCheckedProperties. The folder buttons in
 * pnlFolder, the Apply Filter toggle and the tree's check events all add to or remove from
 * m_LstSelectedFolders, and m_AllFolderSelected records which way the next select-folders click
 * goes. The remaining handlers draw borders, hover frames and a radio dot over standard and
 * DevComponents controls.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using LicenseModule.Classes;
using MailBackup.Common;
using MailBackup.Controller.Helpers;
using MailBackup.Presenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace MailBackup.View
{
    public partial class SysFrmBackupOption : System.Windows.Forms.UserControl
    {
        #region "Custom Paint"

        /// <summary>
        /// used for painting check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnMsg_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The cast assumes the painted control is a CheckBoxX. A white one-pixel rectangle is
            // drawn along its edge, and Width - 1 and Height - 1 keep the right and bottom lines
            // inside the control: a 100×20 box gets its lines at x = 99 and y = 19.
            var vCheckBox = sender as DevComponents.DotNetBar.Controls.CheckBoxX;

            e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Brushes.White), 0, 0, vCheckBox.Width - 1, vCheckBox.Height - 1);
        }

        #endregion

        #region "User Interface Event"

        /// <summary>
        /// to enable/disable deletion after download email
        /// if button is disabled after download will not delete from provider
        /// if button is enabled after download will delete from provider
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnDeleteAfterDownload_Click(object sender, EventArgs e)
        {
            try
            {
                // The DTO flag, not the button's appearance, decides which way this click goes.
                // The button styling is only updated to match the new value.
                if (this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsDeleteAfterDownload)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsDeleteAfterDownload = false;
                    SetButtonUnCheckedProperties((System.Windows.Forms.Button)sender);
                }
                else
                {
                    // Only switching on needs confirmation. If the user answers anything but Yes,
                    // the flag stays false and the button keeps its unchecked look. Switching off
                    // happens at once with no prompt.
                    if (DialogResult.Yes == Messages.ShowAlert(AppSettings.ProductTitle, MailBackup.Common.Common.MESSAGE_DELETE_AFTER_DOWNLOAD_CONFIRMATION, Messages.Choice.YESNO, Messages.IconType.QUESTION))
                    {
                        this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsDeleteAfterDownload = true;
                        SetButtonCheckedProperties((System.Windows.Forms.Button)sender);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so any state changed before the exception
                // stays changed.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnDeleteAfterDownload_Click", ex);
            }
        }

        /// <summary>
        /// to enable/disable apply filter
        /// if enable will show other options in left aswell asw enable search and maching rules filters in tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnApplyFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // Turning the filter off restores an all-folders selection. Turning it on only
                // enables the filter tab and moves to the next tab, and the folder list stays as
                // it is.
                if (this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter = false;
                    SetButtonUnCheckedProperties((System.Windows.Forms.Button)sender);
                    // Disabling the filter tab item keeps its search and matching-rule controls
                    // out of reach while no filter applies.
                    stiFilters.Enabled = false;
                    // Setting this flag here means the next SelectFolders_Click treats the folders
                    // as all selected and clears them.
                    m_AllFolderSelected = true;
                    // Any exception while checking the first tree node is ignored by the empty
                    // catch, so the folder buttons below are still added to the selection.
                    try
                    {
                        Node vNode = this.advTreeView.Nodes[0];
                        vNode.Checked = true;
                    }
                    catch (Exception)
                    {

                    }

                    // Every button in pnlFolder whose Tag is a Folder is added to the selected
                    // list, and the Contains check prevents duplicates. With folders A and B
                    // already listed and buttons for A, B and C present, only C is appended.
                    foreach (Control btn in this.pnlFolder.Controls)
                    {
                        if (btn is System.Windows.Forms.Button && btn.Tag is TORTEZA.SysMessagingItems.Folder)
                        {
                            if (!this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((TORTEZA.SysMessagingItems.Folder)btn.Tag))
                            {
                                this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((TORTEZA.SysMessagingItems.Folder)btn.Tag);
                            }
                        }
                    }
                }
                else
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsApplyFilter = true;
                    SetButtonCheckedProperties((System.Windows.Forms.Button)sender);
                    stiFilters.Enabled = true;
                    // Moves stcOptionFilter on to its next tab, so enabling filters also switches
                    // the user to another page of options.
                    this.stcOptionFilter.SelectNextTab();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnApplyFilter_Click", ex);
            }
        }

        /// <summary>
        /// Enable/disable time interval filter
        /// if enable get date time from date time picker of from to to and uses
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnTimeInterval_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag and the enabled state of the From and To labels and pickers flip
                // together. The picked dates themselves are not read or stored by this handler.
                if (this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals)
                {
                    this.EnableOrDisableDateSelectField(false);
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals = false;
                    SetButtonUnCheckedProperties((System.Windows.Forms.Button)sender);

                }
                else
                {
                    this.EnableOrDisableDateSelectField(true);
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals = true;
                    SetButtonCheckedProperties((System.Windows.Forms.Button)sender);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btnTimeInterval_Click", ex);
            }

        }

        /// <summary>
        /// to enable/disable date select filter
        /// </summary>
        /// <param name="pEnable"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnableOrDisableDateSelectField(bool pEnable)
        {
            try
            {
                // All four controls take the same value, so the labels and pickers are never left
                // in a mixed state by this method.
                this.lblFrom.Enabled = pEnable;
                this.dateTimeFrom.Enabled = pEnable;
                this.lblTo.Enabled = pEnable;
                this.dateTimeTo.Enabled = pEnable;
            }
            catch (Exception ex)
            {
                // The message and the stack trace are logged as two separate entries under the
                // same method name.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "EnableOrDisableDateSelectField", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "EnableOrDisableDateSelectField", ex.StackTrace);
            }
        }
        #endregion

        #region "Panel Painting"
        /// <summary>
        /// Paints the panel border
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void pnlMainFilters_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            //-------------------define start and end points of the border rectangle----------------
            int _x1, _x2, _y1, _y2;
            // The corners run from (0,0) to (Width-1, Height-1). With a 200×100 panel the right
            // line is at x = 199 and the bottom line at y = 99, the last visible pixel column and
            // row.
            _x1 = 0;
            _y1 = 0;
            _x2 = this.pnlMainFilters.Width - 1;
            _y2 = this.pnlMainFilters.Height - 1;
            // FromHtml parses the hex string into a Color, and this happens again on every paint.
            System.Drawing.Color lineColor = System.Drawing.ColorTranslator.FromHtml("#5c5c5c");
            //-------------------draw overwrite the border-----------------------------------------
            e.Graphics.DrawLine(new System.Drawing.Pen(lineColor, 1), _x1, _y1, _x1, _y2);
            // Together with the left line above and the bottom line below, this gives three sides.
            // No line is drawn along the top edge.
            e.Graphics.DrawLine(new System.Drawing.Pen(lineColor, 1), _x2, _y1, _x2, _y2);
            e.Graphics.DrawLine(new System.Drawing.Pen(lineColor, 1), _x1, _y2, _x2, _y2);
            //-------------------end drawing-------------------------------------------------------
        }

        /// <summary>
        /// Paints the panel border
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void pnlMainOptions_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            //-------------------define start and end points of the border rectangle----------------
            int _x1, _x2, _y1, _y2;            
            _x1 = 0;
            _y1 = 0;
            // Same three-sided border as pnlMainFilters_Paint, measured from pnlMainOptions.
            _x2 = this.pnlMainOptions.Width - 1;
            _y2 = this.pnlMainOptions.Height - 1;
            System.Drawing.Color lineColor = System.Drawing.ColorTranslator.FromHtml("#5c5c5c");
            //-------------------draw overwrite the border-----------------------------------------
            e.Graphics.DrawLine(new System.Drawing.Pen(lineColor, 1), _x1, _y1, _x1, _y2);
            e.Graphics.DrawLine(new System.Drawing.Pen(lineColor, 1), _x2, _y1, _x2, _y2);
            e.Graphics.DrawLine(new System.Drawing.Pen(lineColor, 1), _x1, _y2, _x2, _y2);
            //-------------------end drawing-------------------------------------------------------
        }

        #endregion

        /// <summary>
        /// check which format is select
        /// if EML format is selected set backup type to EML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnEML_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Checking EML clears PDF and hides the save-attachments-on-disk option.
                // Unchecking only clears this format's DTO flag and does not turn any other format
                // on; rbtnPdf_CheckedChanged handles the case where nothing is left checked.
                if (rbtnEML.Checked == true)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBEML = true;
                    rbtnPdf.Checked = false;
                    checkBox1_SaveAttachmentOnDisk.Visible = false;
                } 
                else 
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBEML = false;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "rbtnEML_CheckedChanged", ex);
            }

        }

        /// <summary>
        /// check which format is select
        /// if MBOX format is selected set backup type to MBOX
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnMbox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as EML: checking MBOX sets its flag, clears PDF and hides the
                // attachment option, while unchecking only clears the flag.
                if (rbtnMbox.Checked == true)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMBOX = true;
                    rbtnPdf.Checked = false;
                    checkBox1_SaveAttachmentOnDisk.Visible = false;
                } 
                else 
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMBOX = false;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "rbtnMbox_CheckedChanged", ex);
            }

        }

        /// <summary>
        /// check which format is select
        /// if MSG format is selected set backup type to MSG
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnMsg_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern for MSG. Each format handler touches only its own DTO flag, so the
                // flags of the other non-PDF formats are left to their own handlers.
                if (rbtnMsg.Checked == true)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMSG = true;
                    rbtnPdf.Checked = false;
                    checkBox1_SaveAttachmentOnDisk.Visible = false;
                }
                else
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMSG = false;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "rbtnMsg_CheckedChanged", ex);
            }

        }

        /// <summary>
        /// check which format is select
        /// if PST format is selected set backup type to PST
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnPst_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // PST also shows the Outlook-requirement checkbox and its label. It then calls
                // checkBox_outlookmust_CheckedChanged directly, so the XML setting is rewritten
                // from the checkbox's current state as soon as PST is picked.
                if (rbtnPst.Checked == true)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPST = true;
                    this.checkBox_outlookmust.Visible = true;
                    this.rbtnPdf.Checked = false;
                    this.checkBox1_SaveAttachmentOnDisk.Visible = false;
                    this.lbl_OutlookMust.Visible = true;
                    this.checkBox_outlookmust_CheckedChanged(null, null);
                }
                else
                {
                    // Leaving PST hides the Outlook controls but leaves both the checkbox's value
                    // and the XML file as they were.
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPST = false;
                    this.checkBox_outlookmust.Visible = false;
                    this.lbl_OutlookMust.Visible = false;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "rbtnMsg_CheckedChanged", ex);
            }
        }

        /// <summary>
        /// if user checked all folders then selecting select folders button will uncheck all folders
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectFolders_Click(object sender, EventArgs e)
        {
            try
            {
                // The sender is the select-folders button. m_AllFolderSelected decides whether
                // this click clears the selection or fills it, and the flag is flipped first in
                // each branch.
                var btn = sender as System.Windows.Forms.Button;

                if (m_AllFolderSelected)
                {
                    m_AllFolderSelected = false;
                    btn.Image = Constants.ActiveCheckBoxImage;
                    // The selected list is emptied before restyling. The tree is not touched here,
                    // so its check marks can differ from the now empty list.
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Clear();
                    foreach (Control c in this.pnlFolder.Controls)
                    {
                        if (c is System.Windows.Forms.Button)
                        {
                            // Every button in pnlFolder is unchecked, including buttons whose Tag
                            // is not a Folder.
                            SetButtonUnCheckedProperties((System.Windows.Forms.Button)c);
                        }
                    }

                }
                else
                {
                    m_AllFolderSelected = true;
                    btn.Image = Constants.ActiveCheckBoxImage;
                    foreach (Control c in this.pnlFolder.Controls)
                    {
                        // When filling the selection, only Folder-tagged buttons are checked and
                        // added, and Contains keeps the list free of duplicates.
                        if (c is System.Windows.Forms.Button && c.Tag is TORTEZA.SysMessagingItems.Folder)
                        {
                            SetButtonCheckedProperties((System.Windows.Forms.Button)c);
                            if (!this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((TORTEZA.SysMessagingItems.Folder)c.Tag))
                            {
                                this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((TORTEZA.SysMessagingItems.Folder)c.Tag);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "lblSelectFolders_Click", ex);
            }
        }

        /// <summary>
        /// to change date select button color while user hovers on button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dateTimeFrom_MouseHover(object sender, EventArgs e)
        {
            // Draws a ThemeColor frame directly on the picker through CreateGraphics rather than
            // in a paint event. The frame is not redrawn by the control, so its next repaint
            // removes it.
            System.Drawing.Graphics graph = dateTimeFrom.CreateGraphics();
            System.Drawing.Color borderColor = Constants.ThemeColor;
            graph.DrawRectangle(new System.Drawing.Pen(borderColor), 0, 0, dateTimeFrom.Width - 1, dateTimeFrom.Height - 1);
            // DoEvents processes pending window messages immediately after the frame is drawn.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// to change date select button color while user hovers on button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dateTimeTo_MouseHover(object sender, EventArgs e)
        {
            // Same hover frame as dateTimeFrom_MouseHover, drawn on the To picker.
            System.Drawing.Graphics graph = dateTimeTo.CreateGraphics();
            System.Drawing.Color borderColor = Constants.ThemeColor;
            graph.DrawRectangle(new System.Drawing.Pen(borderColor), 0, 0, dateTimeTo.Width-1, dateTimeTo.Height-1);
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// used to paint Circular progress indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Processing_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The type check makes the handler skip any sender that is not a CircularProgress
            // instead of failing on the cast. A white one-pixel border is then drawn inside its
            // bounds.
            if (sender is DevComponents.DotNetBar.Controls.CircularProgress)
            {
                DevComponents.DotNetBar.Controls.CircularProgress progressIndicator = sender as DevComponents.DotNetBar.Controls.CircularProgress;
                e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Brushes.White), 0, 0, progressIndicator.Width - 1, progressIndicator.Height - 1);
            }
        }

        /// <summary>
        /// No drawing; pnlMain keeps its default appearance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void pnlMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        #region "Click event of advance tree"
        /// <summary>
        /// Node clicks do nothing here. Folder selection follows check changes in
        /// advTreeView_AfterCheck.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void advTreeView_NodeClick(object sender, TreeNodeMouseEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// adds or removes the checked folder and its sub folders from the selected folders
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void advTreeView_AfterCheck(object sender, AdvTreeCellEventArgs e)
        {
            try
            {
                //possible sequence of events:
                //Node click-when clicked at the checkbox
                //after check -add or remove node from my List
                if (e.Cell.Checked == false)
                {
                    // The cell's Parent is the node that owns it. That node's folder and the
                    // folders of its direct children are removed from the selection. Only one
                    // level of children is visited.
                    Node vparentNode = null;
                    vparentNode = e.Cell.Parent;
                    // Nodes with no Tag are skipped. A non-null Tag is cast to Folder, so a Tag of
                    // any other type throws and is only logged.
                    if (vparentNode.Tag != null)
                    {
                        if (this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((TORTEZA.SysMessagingItems.Folder)vparentNode.Tag))
                            this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Remove((TORTEZA.SysMessagingItems.Folder)vparentNode.Tag);
                    }
                    if (vparentNode.Nodes.Count > 0)
                    {
                        foreach (Node subNode in vparentNode.Nodes)
                        {
                            // Each child is unchecked to match its parent before its folder is
                            // removed.
                            subNode.Checked = false;
                            if (subNode.Tag != null)
                            {
                                if (this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((TORTEZA.SysMessagingItems.Folder)subNode.Tag))
                                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Remove((TORTEZA.SysMessagingItems.Folder)subNode.Tag);
                            }
                        }

                    }
                }
                else
                {
                    Node vparentNode = null;
                    vparentNode = e.Cell.Parent;
                    // Checking mirrors the branch above: the node's folder and each direct child's
                    // folder are added if they are missing. For a node with children X and Y where
                    // X is already listed, only the node's folder and Y are appended.
                    if (vparentNode.Tag != null)
                    {
                        if (!this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((TORTEZA.SysMessagingItems.Folder)vparentNode.Tag))
                            this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((TORTEZA.SysMessagingItems.Folder)vparentNode.Tag);
                    }
                    if (vparentNode.Nodes.Count > 0)
                    {
                        foreach (Node subNode in vparentNode.Nodes)
                        {
                            // Children are checked to match their parent, so the tree shows the
                            // whole branch as selected.
                            subNode.Checked = true;
                            if (subNode.Tag != null)
                            {
                                if (!this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Contains((TORTEZA.SysMessagingItems.Folder)subNode.Tag))
                                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders.Add((TORTEZA.SysMessagingItems.Folder)subNode.Tag);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "advTreeView_AfterCheck()::" , ex);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "advTreeView_AfterCheck()::STACK TRACE :::", ex);
            }
            finally
            {
                // Refresh runs in the finally block, so the tree redraws its check marks even when
                // the update above fails partway.
                this.advTreeView.Refresh();
            }
        }

        /// <summary>
        /// to paint incre backup button on mouse enter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btn_IncreBackup_MouseEnter(object sender, EventArgs e)
        {
            // Hover styling is delegated to SetButtonColorOnEnterMouse, and
            // SetButtonColorOnLeaveMouse below handles the mouse leaving.
            SetButtonColorOnEnterMouse((System.Windows.Forms.Button)sender);

        }

        /// <summary>
        /// to paint incre backup button on mouse leave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btn_IncreBackup_MouseLeave(object sender, EventArgs e)
        {
            SetButtonColorOnLeaveMouse((System.Windows.Forms.Button)sender);
        }

        /// <summary>
        /// to incremental backup when it is selected by user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btn_IncreBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // The activation code is read again on every click, and the demo flag is
                // recomputed from it. A null or empty code means demo mode.
                LicenseModule.Classes.Activate actiObj = new LicenseModule.Classes.Activate();
                ConfigConstant.ActivationCode = actiObj.ReadJsonFile();
                if(String.IsNullOrEmpty(ConfigConstant.ActivationCode))
                    Constants.IsDemoVersion = true;
                else
                    Constants.IsDemoVersion = false;
                if (Constants.IsDemoVersion)
                {
                    // In demo mode the purchase alert is shown and the handler returns whatever
                    // the user picks. Incremental backup therefore cannot be toggled without an
                    // activation code.
                    if (DialogResult.OK == Messages.ShowAlert(AppSettings.ProductTitle, MailBackup.Common.Common.MESSAGE_PURCHASE_TO_USE_FEATURE, AppSettings.BuyWebsite, MailBackup.Common.Common.BUY_NOW, Messages.Choice.OK, Messages.IconType.INFORMATION))
                    {
                        return;
                    }
                    return;
                }
                // The button's Tag holds the current on/off state as a bool. A Tag of any other
                // type makes the cast throw, and the click is then only logged.
                bool isEnabled = (bool)((System.Windows.Forms.Button)sender).Tag;
                if (isEnabled)
                {
                    this.SetButtonUnCheckedProperties((System.Windows.Forms.Button)sender);
                    lbl_IncreBackup.Visible = false;
                    Constants.IsIncremental = false;
                }
                else
                {
                    this.SetButtonCheckedProperties((System.Windows.Forms.Button)sender);
                    lbl_IncreBackup.Visible = true;
                    Constants.IsIncremental = true;
                }
                // Tag is flipped last so the next click reads the new state.
                // Constants.IsIncremental and the label's visibility follow the same value.
                btn_IncreBackup.Tag = !isEnabled;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btn_IncreBackup_Click()::" , ex);
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "btn_IncreBackup_Click()::STACK TRACE :::", ex);
            }

        }

        /// <summary>
        /// used for stopping only backgroud worker not the main thread
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void StopBackgroundworker()
        {
            // Delegates to the presenter, which owns the background worker; this control only
            // forwards the request.
            this.m_ObjBackupOptionPresenter.stopBackgroundworker();
        }

        /// <summary>
        /// check which format is select
        /// if PDF format is selected set backup type to PDF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnPdf_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // PDF excludes the four other formats. Checking it clears MSG, MBOX, EML and PST
                // and shows the save-attachments-on-disk option, which each of the other format
                // handlers hides.
                if (rbtnPdf.Checked == true)
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPDF = true;
                    rbtnMsg.Checked = false;
                    rbtnMbox.Checked = false;
                    rbtnEML.Checked = false;
                    rbtnPst.Checked = false;
                    checkBox1_SaveAttachmentOnDisk.Visible = true;
                }
                else
                {
                    this.m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPDF = false;
                    // When PDF is unchecked and no other format is checked, it is checked again,
                    // so at least one format stays selected. Unchecking PDF while EML is checked
                    // leaves it off, but unchecking it when it is the only selection puts it back.
                    if (!rbtnMbox.Checked && !rbtnEML.Checked && !rbtnMsg.Checked && !rbtnPst.Checked)
                    {
                        rbtnPdf.Checked = true;//can not deselect PDF checkbox and should be checked on form loading forcibly
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "rbtnPdf_CheckedChanged", ex);
            }

        }

        /// <summary>
        /// painting radio button controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnPdf_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Same white edge rectangle as rbtnMsg_Paint. The cast again assumes a CheckBoxX
            // sender.
            var vCheckBox = sender as DevComponents.DotNetBar.Controls.CheckBoxX;

            e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Brushes.White), 0, 0, vCheckBox.Width - 1, vCheckBox.Height - 1);
        }

        /// <summary>
        /// enable and disable outlook must
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void checkBox_outlookmust_CheckedChanged(object sender, EventArgs e)
        {
            XmlDocument xdoc = null;
            XmlNode xnode = null;
            try
            {
                // Checking needs Outlook to be registered for COM. GetTypeFromProgID returns null
                // when the ProgID is not registered, and then the user is warned and the box is
                // unchecked instead of writing the file.
                if (checkBox_outlookmust.Checked)
                {
                    Type officeType = Type.GetTypeFromProgID("Outlook.Application");
                    if(officeType != null)
                    {
                        xdoc = new XmlDocument();
                        // The setting is saved by loading the XML file, setting the Value
                        // attribute of the first OutlookMustValue element to "true", and saving
                        // the file. A missing file, element or attribute throws and is logged, and
                        // nothing is saved.
                        xdoc.Load(Constants.OutlookMustXMLFilePath);
                        xnode = xdoc.SelectSingleNode("//OutlookMustValue");
                        xnode.Attributes["Value"].Value="true";
                        xdoc.Save(Constants.OutlookMustXMLFilePath);
                    }
                    else
                    {
                        Messages.ShowAlert(AppSettings.ProductTitle, MailBackup.Common.Common.m_ResourcesManager.GetString("OUTLOOK_MUST", AppSettings.AppLanguage), Messages.Choice.OK, Messages.IconType.WARNING);
                        checkBox_outlookmust.Checked = false;
                        // The early return still runs the finally block.
                        return;
                    }
                }
                else
                {
                    // Unchecking writes "false" the same way, with no Outlook check, so the file
                    // is rewritten even when the value is already false.
                    xdoc = new XmlDocument();
                    xdoc.Load(Constants.OutlookMustXMLFilePath);
                    xnode = xdoc.SelectSingleNode("//OutlookMustValue");
                    xnode.Attributes["Value"].Value = "false";
                    xdoc.Save(Constants.OutlookMustXMLFilePath);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupOption", "checkBox_outlookmust_CheckedChanged" , ex);
            }
            finally
            {
                // Both locals are cleared whatever happened in the try block.
                xdoc = null;
                xnode = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void panelEmailFormat1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        /// <summary>
        /// enable and disable save attachment separatly 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
           // Reads checkBox_SaveAttachmentOnDisk, which is a different control from
           // checkBox1_SaveAttachmentOnDisk. Both handlers write the same static
           // Common.SaveAttachmentOnDisk, so the most recent change from either one wins.
           if( checkBox_SaveAttachmentOnDisk.Checked == true)
            {
                MailBackup.Common.Common.SaveAttachmentOnDisk = true;
            }
           else
            {
                MailBackup.Common.Common.SaveAttachmentOnDisk = false;
            }
        }

        /// <summary>
        /// it enables and disable save attacchment as separate file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void checkBox1_SaveAttachmentOnDisk_CheckedChanged(object sender, EventArgs e)
        {
            // Copies this checkbox's state into the static flag. This is the checkbox that
            // rbtnPdf_CheckedChanged shows and the other format handlers hide.
            if (checkBox1_SaveAttachmentOnDisk.Checked == true)
            {
                MailBackup.Common.Common.SaveAttachmentOnDisk = true;
            }
            else
            {
                MailBackup.Common.Common.SaveAttachmentOnDisk = false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void checkBox1_CheckedChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unlike the other format handlers, this one stores no DTO flag when the option changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnICS_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// paints the dot of the radio button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbtnICS_Paint_1(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Fills a 7×7 gray circle whose bounding box starts at (2,4), so it covers x 2 to 9
            // and y 4 to 11 inside the control. The circle is drawn on every paint, whatever the
            // checked state.
            int _x = 2;
            int _y = 4;
            int _width = 7;
            int _height = 7;
            e.Graphics.FillEllipse(System.Drawing.Brushes.Gray, _x, _y, _width, _height);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void pnlSelectCategory_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tableLayoutPanel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }
    }
}
