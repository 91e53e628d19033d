using System.Collections.Generic;
using System.Linq;
using TORTEZA;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader.Reader2.ICloudReader
{
    /// <summary>
    /// Supplies a list of email UIDs for the supplied folder path.
    /// The list is expected to only contain UIDs that can be downloaded
    /// and then re-connected to the extraction they were downloaded for.
    /// </summary>
    /// <param name="p_FolderPath">Folder path matching the pattern requests from od the 
    /// OnGetFolderListFromPath_Delegate delegate.  See @TORTEZA.Reader.Reader2.ICloudReader.ICloudReader2.OnGetFolderListFromPath_Delegate
    /// for a sample of what the folder path might look like.</param>
    public delegate Dictionary<string, List<string>> GetDownloadedUIDListForFolder(string p_FolderPath);
}
