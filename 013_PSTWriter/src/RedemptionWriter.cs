/*
 * Writes an attachment's bytes into a "Temp" folder beside the executing assembly and returns the
 * path it used. Failures are logged, not thrown.
 */
using TORTEZA.SysMessagingItems;
using TORTEZA.SysWriterCommon;
using Logger;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PSTWriter
{
    public partial class RedemptionWriter:PSTWriter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string SaveAttachToFile(string attachSavePath , Attachment attach)
        {
            string strTempFolderPath = string.Empty;
            string strAttachFileName = string.Empty;
            try
            {

                //Save the Attachment file temporarily
                strTempFolderPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strTempFolderPath = Path.Combine(strTempFolderPath, "Temp");
                if (!Directory.Exists(strTempFolderPath))
                    Directory.CreateDirectory(strTempFolderPath);
                // The file name comes from FileName first and falls back to DisplayName.
                if (!string.IsNullOrEmpty(attach.FileName))
                    strAttachFileName = attach.FileName;
                else if (!string.IsNullOrEmpty(attach.DisplayName))
                    strAttachFileName = attach.DisplayName;
                // Only the part after the last separator is kept, so a name like "docs\a.pdf"
                // becomes "a.pdf" inside the temp folder.
                strAttachFileName = Path.GetFileName(strAttachFileName);
                attachSavePath = Path.Combine(strTempFolderPath, strAttachFileName);
                // WriteAllBytes replaces any earlier file of the same name in that folder.
                File.WriteAllBytes(attachSavePath, attach.AsArray);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            // If an exception happened before the path was combined, the caller's own
            // attachSavePath comes back unchanged.
            return attachSavePath;
        }
    }
}
