// Strongly typed access to Properties/Resources.resx (the program's images).
namespace GMailBackup.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GMailBackup.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        private static System.Drawing.Bitmap Get(string p_strName)
        {
            return (System.Drawing.Bitmap)ResourceManager.GetObject(p_strName);
        }

        internal static System.Drawing.Bitmap Abouts { get { return Get("Abouts"); } }

        internal static System.Drawing.Bitmap Buy_Now { get { return Get("Buy_Now"); } }

        internal static System.Drawing.Bitmap Header_Image_For_SingleUser_BackUP { get { return Get("Header_Image_For_SingleUser_BackUP"); } }

        internal static System.Drawing.Bitmap back1 { get { return Get("back1"); } }

        internal static System.Drawing.Bitmap back3 { get { return Get("back3"); } }

        internal static System.Drawing.Bitmap backgroundforGmailBackup { get { return Get("backgroundforGmailBackup"); } }

        internal static System.Drawing.Bitmap backup { get { return Get("backup"); } }

        internal static System.Drawing.Bitmap backup4 { get { return Get("backup4"); } }

        internal static System.Drawing.Bitmap create_profile1 { get { return Get("create_profile1"); } }

        internal static System.Drawing.Bitmap exit_icon { get { return Get("exit_icon"); } }

        internal static System.Drawing.Bitmap google_apps_backup { get { return Get("google_apps_backup"); } }

        internal static System.Drawing.Bitmap header_google_apps_backup { get { return Get("header_google_apps_backup"); } }

        internal static System.Drawing.Bitmap help_2 { get { return Get("help_2"); } }

        internal static System.Drawing.Bitmap history { get { return Get("history"); } }

        internal static System.Drawing.Bitmap sectionheader { get { return Get("sectionheader"); } }

        internal static System.Drawing.Bitmap support2 { get { return Get("support2"); } }

        internal static System.Drawing.Bitmap view_profile11 { get { return Get("view_profile11"); } }
    }
}
