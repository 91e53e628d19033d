// Strongly typed access to Properties/Resources.resx (the program's images).
namespace MailBackup.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("MailBackup.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Active_Checkbox2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Active_Checkbox2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap B
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("B", resourceCulture); }
        }

        internal static System.Drawing.Bitmap No_History
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("No_History", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Selected_Check_Button1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Selected_Check_Button1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Strip_3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Strip_3", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Unactive_Checkbox2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Unactive_Checkbox2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Unchecked_Button1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Unchecked_Button1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap hotmail_Active_Checkbox
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hotmail_Active_Checkbox", resourceCulture); }
        }

        internal static System.Drawing.Bitmap hotmail_B
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hotmail_B", resourceCulture); }
        }

        internal static System.Drawing.Bitmap hotmail_Strip_3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hotmail_Strip_3", resourceCulture); }
        }

        internal static System.Drawing.Bitmap hotmail_checked_button
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hotmail_checked_button", resourceCulture); }
        }

        internal static System.Drawing.Bitmap hotmail_uncheck_button
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hotmail_uncheck_button", resourceCulture); }
        }

        internal static System.Drawing.Bitmap yahoo_Active_Checkbox
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("yahoo_Active_Checkbox", resourceCulture); }
        }

        internal static System.Drawing.Bitmap yahoo_B
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("yahoo_B", resourceCulture); }
        }

        internal static System.Drawing.Bitmap yahoo_Strip_3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("yahoo_Strip_3", resourceCulture); }
        }

        internal static System.Drawing.Bitmap yahoo_checked_button
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("yahoo_checked_button", resourceCulture); }
        }

        internal static System.Drawing.Bitmap yahoo_uncheck_button
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("yahoo_uncheck_button", resourceCulture); }
        }
    }
}
