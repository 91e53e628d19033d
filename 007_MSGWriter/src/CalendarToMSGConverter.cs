namespace MSGWriter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using TORTEZA.Properties;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;

    internal class CalendarToMSGConverter
    {
        public delegate void ExportDriveFullInfo();

        public event ExportDriveFullInfo eDriveFullInfo;

        public event ExportFileNameChanged eOnLongPathToExport;

        private bool m_DiskFullInfo;

        /// <summary>
        /// Object of MessagingHelper->Methods class.
        /// </summary>
        private Methods objMethods;

        /// <summary>
        /// All the related properties of appointment item will be stored in this dictionary object.
        /// </summary>
        Dictionary<string, PropertyDetails> m_dictPropertyDetails;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public CalendarToMSGConverter()
        {
            try
            {
                log4net.Config.XmlConfigurator.Configure(); //logger configuration
                objMethods = new Methods();
                // Subscribe for drive no space event.
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                m_dictPropertyDetails = new Dictionary<string, PropertyDetails>();
                // The dictionary created on the line above is replaced by the one read from the
                // XML file in the application's XML folder. If loading throws, the error is only
                // logged and the converter is still constructed.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(objMethods.getApplicationPath() + "\\XML\\" + MessageClass.CalendarPropertiesXmlFileName);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToMSGConverter->CalendarToMSGConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// This event will be triggered when to save the converted file if destination drive is low in space
        /// </summary>
        private void objMethods_eDriveFullInfo()
        {
            try
            {
                // The drive-full notification from Methods is forwarded only when this class has a
                // subscriber; otherwise it is dropped.
                if (eDriveFullInfo != null)
                {
                    eDriveFullInfo();
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToMSGConverter->objMethods_eDriveFullInfo :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// This method checks the free space at the destination (if requested) and converts the appointment item into MSG file.
        /// In case of error, it logs the details  and returns false.
        /// </summary>
        /// <returns>True or False</returns>
        internal bool SaveCalendar(CreateParams ObjParams, out string SavedFilePath, bool p_DiskFullInfo)
        {
            var isSuccess = false;
            m_DiskFullInfo = p_DiskFullInfo;
            SavedFilePath = null;
            try
            {
                // Free space is checked only when the caller asks for it. The appointment's Size
                // is passed as the amount that must fit at the destination.
                if (m_DiskFullInfo)
                {
                    // check if minimum space to save message file is available or not.
                    objMethods.checkIfMinimumSpaceAvailableAtDestination(ObjParams.DestinationFolderPath, ((AppointmentItem)ObjParams.objGenericMsgItem).Size);
                }
                // Conversion is skipped while the shared drive-full flag on MailToMSGConverter is
                // set. The space check above is the step that can trip it, but the flag is static,
                // so any converter sharing it can block this one.
                if (!MailToMSGConverter.m_ExportFaildDueToDriveFullError)
                    isSuccess = convertCalToMSG(ObjParams, out SavedFilePath);

                // The shared flag is cleared after every item, whether it converted or not, so one
                // drive-full result only skips the current appointment and the next call checks
                // again.
                MailToMSGConverter.m_ExportFaildDueToDriveFullError = false;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToMSGConverter->SaveCalendar :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                // Clearing the parameter affects only this method's copy of the reference, not the
                // caller's object.
                ObjParams = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// This method converts cal file to MSG file, in below 7 steps.
        /// 1. Validate all parameters(if null).
        /// 2. Extract Properties of appointment item in html format.
        /// 3. Create a folder to store eml files temporarily which will be further converted into MSG files.
        /// 4. Create the eml file with html body from html content.
        /// 5. Check whether Embeded Attachment is exist or not.
        /// 6. Convert the temporary eml file to MSG format.
        /// 7. Finally delete the temporary eml file.
        /// Any Exception in the above steps will be logged in the log file and will return 'false'. Otherwise it returns the conversion result.
        /// </summary>
        /// <returns>True or False</returns>
        private bool convertCalToMSG(CreateParams ObjParams, out string SavedFilePath)
        {
            var isSuccess = false;
            string htmlBodyContent = null;
            string tempEmlFolderPath = null;
            bool isTempEmlFolderCreated = false;
            string tempEmlFilePath = null;

            bool isTempEmlFileCreated = false;
            string convertedMSGFileHandle = null;

            SavedFilePath = null;

            bool isConverted = false;

            try
            {
                // 1. Validate parameters (Null and blank check)
                var isParameterValidated = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem, ObjParams.TempStorageFolderPath);
                // The destination path is stored on the shared static field before the validation
                // result is checked, so it is updated even for items that fail validation.
                MailToMSGConverter.m_CreateParam_DestPath = ObjParams.DestinationFolderPath;
                if (!isParameterValidated)
                    return isSuccess;

                // remove special characters from file name like:  \ / : * ? " < > |
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);

                // 2. Extract Properties of Mail Message item in html format. (To be used as Html body of the eml file)
                htmlBodyContent = GetPropertiesInHtmlFormat((AppointmentItem)ObjParams.objGenericMsgItem, ObjParams.CssStyleSheetFilePath);
                // An empty HTML result stops the conversion before any temporary folder or file is
                // created.
                if (string.IsNullOrEmpty(htmlBodyContent))
                {
                    MessageClass.ObjLogger.Error("CalendarToMSGConverter->convertCalToMSG :: " + MessageClass.ErrMsg_HtmlFormat_Is_Null);
                    return isSuccess;
                }

                // 3. Create a folder for saving temporary eml files.
                tempEmlFolderPath = objMethods.CreateFolderForTempStoringEmlFiles(ObjParams.TempStorageFolderPath, out isTempEmlFolderCreated);
                if (!isTempEmlFolderCreated)
                {
                    // The logged path is rebuilt from the temporary storage folder and the eml
                    // folder name, with trailing backslashes trimmed so exactly one separator
                    // appears.
                    MessageClass.ObjLogger.Error("CalendarToMSGConverter->convertCalToMSG :: " + MessageClass.ErrMsg_UnableToCreateEmlFolder + "Eml Folder Path: '" + ObjParams.TempStorageFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + MessageClass.TempEmlFolderName + "'");
                    return isSuccess;
                }

                // 4. Create a eml file with html Body
                try
                {
                    tempEmlFilePath = objMethods.CreateTemporaryEmlFileWithHtmlBody(htmlBodyContent, ((GenericMessageItem)(AppointmentItem)ObjParams.objGenericMsgItem).Attachments
                        , ObjParams.TempStorageFolderPath, tempEmlFolderPath, ObjParams.DestinationFileNameWithoutExtension, out isTempEmlFileCreated);
                }
                catch
                {
                    // The second attempt runs only if the first threw before marking the file
                    // created, and it passes an extra false argument to the helper. An exception
                    // from this retry is not caught here and goes to the outer handler.
                    if (!isTempEmlFileCreated)
                    {
                        tempEmlFilePath = objMethods.CreateTemporaryEmlFileWithHtmlBody(htmlBodyContent, ((GenericMessageItem)(AppointmentItem)ObjParams.objGenericMsgItem).Attachments
                       , ObjParams.TempStorageFolderPath, tempEmlFolderPath, ObjParams.DestinationFileNameWithoutExtension, out isTempEmlFileCreated, false);
                    }
                }
                if (!isTempEmlFileCreated)
                {
                    MessageClass.ObjLogger.Error("CalendarToMSGConverter->convertCalToMSG :: " + MessageClass.ErrMsg_UnableToCreateEmlFile + "Eml File Path: " + ObjParams.TempStorageFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + MessageClass.TempEmlFolderName + "\\" + ObjParams.DestinationFileNameWithoutExtension + ".eml");
                    return isSuccess;
                }

                // 5. Check whether Embeded Attachment is exist or not.
                isSuccess = objMethods.CheckEmbededAttachment(tempEmlFilePath, ObjParams.TempStorageFolderPath, convertedMSGFileHandle, m_DiskFullInfo);
                // Step 6 runs only when CheckEmbededAttachment returns false; a true result counts
                // as success and leaves SavedFilePath null.
                if (!isSuccess)
                {
                    // 6. Convert temporary eml file to MSG.
                    var isParameterValidated1 = objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem);
                    if (!isParameterValidated1)
                        return isSuccess;
                    ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                    isConverted = false;
                    // isConverted tells whether a shortened path was returned in place of the full
                    // destination path. Only that case is reported to listeners below.
                    convertedMSGFileHandle = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, false, out isConverted);
                    isSuccess = objMethods.ConvertEmlToMSG(tempEmlFilePath, ref convertedMSGFileHandle, m_DiskFullInfo);
                    SavedFilePath = convertedMSGFileHandle;
                }
                // Listeners hear about the changed name only when a shortened path was used and
                // the conversion succeeded. OriginalFileName is rebuilt from the cleaned file name
                // and ChangedFileName is the path actually written.
                if (isConverted & isSuccess)
                {
                    ExportFileInfo objFileInfo = new ExportFileInfo();
                    objFileInfo.OriginalFileName = ObjParams.DestinationFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension;
                    objFileInfo.ChangedFileName = convertedMSGFileHandle;
                    if (eOnLongPathToExport != null)
                        eOnLongPathToExport(objFileInfo);
                }
                // The temporary eml file is deleted only when no exception escaped the steps
                // above. Early returns and exceptions leave it in the temporary folder.
                objMethods.DeleteFile(tempEmlFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToMSGConverter->convertCalToMSG :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                htmlBodyContent = null;
                tempEmlFolderPath = null;
                tempEmlFilePath = null;
                convertedMSGFileHandle = null;
            }
            // False is returned for every early exit and for any exception; otherwise the result
            // of the attachment check or the conversion is returned.
            return isSuccess;
        }

        #region USER_DEFINED_METHODS

        /// <summary>
        /// This method extracts the properties of the appointement item object into string-builder in html format.
        /// Only the properties marked to be shown in MSG are included.
        /// In case of exception, it returns 'null' value.
        /// </summary>
        /// <param name="objAppointItem">Instance of appointement item object.</param>
        /// <param name="CSSFilePath">Path of the css style sheet used in the html header.</param>
        /// <returns>Html content</returns>
        private string GetPropertiesInHtmlFormat(AppointmentItem objAppointItem, string CSSFilePath)
        {
            StringBuilder sb = new StringBuilder();
            StringReader strReader = null;
            StringWriter strWriter = null;
            try
            {
                objMethods.AddHtmlHeaderDetails(CSSFilePath, ref sb);
                // The subject is HTML-encoded so markup characters in it show as text instead of
                // breaking the page.
                sb.Append("<h1 align=center>" + WebUtility.HtmlEncode(objAppointItem.Subject) + "</h1>");
                sb.Append("<table border=1 align=center>");
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    // Rows appear in the order the dictionary enumerates, and only properties
                    // flagged ShowInMSG are written.
                    foreach (KeyValuePair<string, PropertyDetails> item in m_dictPropertyDetails)
                    {
                        if (item.Value.ShowInMSG)
                        {
                            AppendPropertyNameAndValueInHtmlFormat(objAppointItem, item.Value, ref sb);
                        }
                    }
                }
                objMethods.AddHtmlFooterDetails(ref sb);

                strReader = new StringReader(sb.ToString());
                strWriter = new StringWriter();
                // ReadToEnd consumes the whole reader, so this loop runs at most once and adds a
                // single "<br>" after the whole document.
                while (strReader.Peek() > -1)
                {
                    string tmp = strReader.ReadToEnd();
                    strWriter.Write(tmp + "<br>");
                }

                // Any exception while building the HTML makes this method return null, which the
                // caller treats as a failed conversion.
                return strWriter.GetStringBuilder().ToString();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToMSGConverter->GetPropertiesInHtmlFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                sb = null;
                objAppointItem = null;
                if (strReader != null)
                {
                    strReader.Close(); strReader = null;
                }
                if (strWriter != null)
                {
                    strWriter.Close(); strWriter = null;
                }
            }
            return null;
        }

        /// <summary>
        /// all the fields with specified value will be appended to the sb.
        /// </summary>
        /// <param name="sb"></param>
        private void AppendPropertyNameAndValueInHtmlFormat(AppointmentItem objAppointmentItem, PropertyDetails objPropDetails, ref StringBuilder sb)
        {
            string propValue = null;
            bool isEmptyReturned = false;
            object propFieldValue = null;
            try
            {
                // Property names from the XML are compared in lower case, so their casing in the
                // file does not matter, but the case labels must stay all lower case.
                switch (objPropDetails.Name.ToLower())
                {
                    case "appoinmenttype":
                        propValue = objMethods.GetAppointmentString(objAppointmentItem.AppoinmentType);
                        isEmptyReturned = true;
                        break;
                    case "attachments":
                        propValue = objMethods.GetAttachmentNames(((GenericMessageItem)objAppointmentItem).Attachments);
                        isEmptyReturned = true;
                        break;
                    case "busystatus":
                        propValue = objMethods.GetBusyString(objAppointmentItem.BusyStatus);
                        isEmptyReturned = true;
                        break;
                    case "importance":
                        propValue = objMethods.GetImportanceString(objAppointmentItem.Importance);
                        isEmptyReturned = true;
                        break;
                    case "ipmclass":
                        propValue = objMethods.GetIPMClassString(objAppointmentItem.IPMClass);
                        isEmptyReturned = true;
                        break;
                    case "recurrencetype":
                        propValue = objMethods.GetRecurrenceTypeString(objAppointmentItem.RecurrenceType);
                        break;
                    case "recurrenceobject":
                        isEmptyReturned = false;
                        // Recurrence details are written directly into sb by the helper, so no row
                        // is added afterwards for this property.
                        objMethods.AppendRecurrenceProperties(objAppointmentItem.RecurrenceObject, ref sb, m_dictPropertyDetails);
                        break;
                    case "rtfscript":
                        isEmptyReturned = true;
                        propValue = objAppointmentItem.RTFBody;
                        break;
                    case "rtfbody":
                        isEmptyReturned = true;
                        // An empty HTML conversion of the RTF body falls back to the plain text
                        // taken from the same RTF.
                        propValue = objMethods.ConvertRtfToHtml(objAppointmentItem.RTFBody);
                        if (!string.IsNullOrEmpty(propValue))
                            break;
                        propValue = objMethods.GetPlainTextFromRtfScript(objAppointmentItem.RTFBody);
                        break;
                    default:
                        isEmptyReturned = false;
                        propFieldValue = objMethods.GetFieldValue(objAppointmentItem, objPropDetails.Name);
                        if (propFieldValue != null)
                        {
                            // Only the property whose display name is exactly "Is Recurring" and
                            // whose value is true also gets a RecurrenceString row, placed
                            // straight after it.
                            if (objPropDetails.DisplayName == "Is Recurring" && propFieldValue.Equals(true))
                            {
                                objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, propFieldValue, ref sb);
                                objMethods.AppendPropertyNameAndValue("RecurrenceString", objAppointmentItem.RecurrenceString, ref sb);
                            }
                            else
                            {
                                objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, propFieldValue, ref sb);
                            }
                        }
                        break;
                }
                // Cases that set isEmptyReturned always add a row, even when their value is null
                // or empty. The default branch adds rows itself, and only for non-null values.
                if (isEmptyReturned)
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, propValue, ref sb);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("CalendarToMSGConverter->AppendPropertyNameAndValueInHtmlFormat :: ", ex);
            }
            finally
            {
                objAppointmentItem = null;
                objPropDetails = null;
            }
        }

        #endregion
    }
}
