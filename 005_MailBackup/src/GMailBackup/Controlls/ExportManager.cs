using System;
using System.Data;
using GMailBackup.Common;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's export of a profile's mails: Export holds the profile in ObjectHolder and
    /// DisplayProgress asks the main form for its progress screen, which runs the export.
    /// </summary>
    public class ExportManager
    {
        internal delegate void OnDisplayProgress();
        internal static event OnDisplayProgress DisplayProgress;

        /// <summary>Backs up the profile (a row with allProfileDetail's columns) into a new run.</summary>
        internal static void Export(DataRow p_objProfile)
        {
            Hold(p_objProfile);
            ObjectHolder.ISRESUME = false;
            ObjectHolder.BACKUPID = 0;
            DisplayProgress?.Invoke();
        }

        /// <summary>Holds the profile's account, password in clear, SSL and folder in ObjectHolder.</summary>
        internal static void Hold(DataRow p_objProfile)
        {
            ObjectHolder.PROFILEID = Convert.ToInt32(p_objProfile["PROFILEID"]);
            ObjectHolder.PROFILENAME = Convert.ToString(p_objProfile["PROFILENAME"]);
            ObjectHolder.USERNAME = Convert.ToString(p_objProfile["USERNAME"]);
            ObjectHolder.PASSWORD = new BusinessAccessLayer().decryptPassword(Convert.ToString(p_objProfile["PASSWORD"]));
            ObjectHolder.PORT = Convert.ToInt32(p_objProfile["PORT"]);
            ObjectHolder.ENABLESSL = "True".Equals(Convert.ToString(p_objProfile["ENABLESSL"]));
            ObjectHolder.DESTINATION_FOLDER = Convert.ToString(p_objProfile["DESTINATIONFOLDER"]);
        }
    }
}
