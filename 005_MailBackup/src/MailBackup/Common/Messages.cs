/*
 * Shows modal alert dialogs. Each ShowAlert overload packs its arguments into an AlertParams
 * object, passes it to an AlertMessage form through SetFeilds, sets the window title to the
 * caption, and blocks in ShowDialog until the user closes the form. The form's DialogResult is
 * then returned, so callers can tell which button was pressed. The second overload adds a link and
 * its display text to the same flow.
 */
using MailBackup.View;
using System;
using System.Windows.Forms;

namespace MailBackup.Common
{
    class Messages
    {
        #region Enumerators
        public enum Choice { YESNO, OK, OKCANCEL };
        public enum IconType { ERROR, WARNING, INFORMATION, QUESTION };
        #endregion
        /// <summary>
        /// Bundle of dialog settings whose fields default to empty strings, a single OK button and
        /// an information icon, so callers set only what differs; neither overload sets
        /// CompanyName.
        /// </summary>
        public class AlertParams
        {
            public string CompanyName = string.Empty;
            public string ProductName = string.Empty;
            public string Message = string.Empty;
            public Choice ChoiceButton = Choice.OK;
            public IconType ObjIconType = IconType.INFORMATION;
            public string BrowseLink = string.Empty;
            public string BrowseLinkText = string.Empty;
        }

        public static DialogResult ShowAlert(string p_strCaption, string p_strMessage, Choice p_EType, IconType p_EIconType)
        {
            AlertMessage objAlert = null;
            AlertParams AlertParams = null;

            try
            {
                objAlert = new AlertMessage();
                AlertParams = new AlertParams();

                // The caption is used twice, as the product name inside the dialog and as the
                // form's Text below.
                AlertParams.ProductName = p_strCaption;
                AlertParams.Message = p_strMessage;
                AlertParams.ChoiceButton = p_EType;
                AlertParams.ObjIconType = p_EIconType;

                // The fields must be set before ShowDialog, because ShowDialog does not return
                // until the form closes.
                objAlert.SetFeilds(AlertParams);
                objAlert.Text = p_strCaption;
                objAlert.ShowDialog();

          }
            catch (Exception Exception)
            {
                // Errors while building or showing the dialog are logged under the name
                // MessagesSettings and not rethrown.
                MessageConst.m_ExceptionLogger.LogError("MessagesSettings", "ShowAlert", Exception);
            }
            // Read after ShowDialog returns, so it holds the result the closed form ended with.
            return objAlert.DialogResult;
        }

        public static DialogResult ShowAlert(string p_strCaption, string p_strMessage, string p_BrowseLink, string p_browseLinkText, Choice p_EType, IconType p_EIconType)
        {
            AlertMessage objAlert = null;
            AlertParams AlertParams = null;

            try
            {
                objAlert = new AlertMessage();
                AlertParams = new AlertParams();

                AlertParams.ProductName = p_strCaption;
                AlertParams.Message = p_strMessage;
                // The link and its text are passed on as given; when callers pass empty strings
                // they match the AlertParams defaults.
                AlertParams.BrowseLink = p_BrowseLink;
                AlertParams.BrowseLinkText = p_browseLinkText;
                AlertParams.ChoiceButton = p_EType;
                AlertParams.ObjIconType = p_EIconType;

                objAlert.SetFeilds(AlertParams);
                objAlert.Text = p_strCaption;
                objAlert.ShowDialog();
            }
            catch (Exception Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("MessagesSettings", "ShowAlert", Exception);
            }
            return objAlert.DialogResult;
        }
    }
}
