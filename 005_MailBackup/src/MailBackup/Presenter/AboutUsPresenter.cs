using MailBackup.Common;
using MailBackup.Controller.Helpers;
using MailBackup.View;
using SYSLocalLibrary;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MailBackup.Presenter
{
    class AboutUsPresenter
    {
        /// <summary>
        /// Target view for every assignment in this class; set once by the constructor.
        /// </summary>
        AboutUs MobjAboutUs;

        internal AboutUsPresenter(AboutUs p_ObjAboutUs)
        {
            MobjAboutUs = null;
            MobjAboutUs = p_ObjAboutUs;
        }

        /// <summary>
        /// Each GetString call pairs a resource key with AppSettings.AppLanguage, so the same key
        /// yields text in whichever language is configured.
        /// </summary>
        internal void ReadResources()
        {
            ClassResourceManager lobjRes = Common.Common.GetResourceManager();

            MobjAboutUs.LblAboutUsText = lobjRes.GetString("ABOUTUS_LABLEL_ABOUTUS", AppSettings.AppLanguage);
            // Title and version are joined by one space, e.g. "MyApp" and "5.0" give "MyApp 5.0".
            MobjAboutUs.LblAppNameText = AppSettings.ProductTitle + " " + AppSettings.VersionSequence;
            MobjAboutUs.LnkLblBlogText = lobjRes.GetString("ABOUTUS_BLOG_LINK", AppSettings.AppLanguage);
            MobjAboutUs.LblBlogText = lobjRes.GetString("ABOUTUS_BLOG_TEXT", AppSettings.AppLanguage);
            MobjAboutUs.LblCopyRightsText = "©" + " " + DateTime.Now.Year.ToString() + " " + lobjRes.GetString("ABOUTUS_COPYRIGHT", AppSettings.AppLanguage);
            MobjAboutUs.LblFaqsText = lobjRes.GetString("ABOUTUS_FAQ_TEXT", AppSettings.AppLanguage);
            MobjAboutUs.LblSupportText = lobjRes.GetString("ABOUTUS_LABLEL_CONTACT_SUPPORT", AppSettings.AppLanguage);
            MobjAboutUs.LblTicketText = lobjRes.GetString("ABOUTUS_LABLEL_SUBMIT_TICKET", AppSettings.AppLanguage);
            MobjAboutUs.LblWarningContentText = lobjRes.GetString("ABOUT_LABEL_WARNING", AppSettings.AppLanguage);
            MobjAboutUs.LnkLblFaqsText = lobjRes.GetString("ABOUTUS_FAQ_LINK", AppSettings.AppLanguage);
            MobjAboutUs.LnklblSupportText = lobjRes.GetString("ABOUTUS_LABLE_SUPPORT_MAIL_ID", AppSettings.AppLanguage);

            #region Copyright Year Change
            string CopyRights;

            CopyRights = lobjRes.GetString("ABOUTUS_COPYRIGHT", AppSettings.AppLanguage);

            // When the resource text contains the fixed year, the label becomes that resource text
            // with the current year written in; it then no longer gets the "© " prefix added
            // above.
            if (CopyRights.Contains("2020"))
            {
                StringBuilder RefineCopyRightText = new StringBuilder(CopyRights);

                // Four digits for any year from 1000 to 9999, so indices 0 to 3 exist.
                string Year = DateTime.Now.Year.ToString();
                // Only indices 1 to 4 are overwritten, wherever the matched year sits, so the
                // resource text is expected to put its year straight after one leading character,
                // e.g. a "©" followed by the four digits.
                RefineCopyRightText[1] = Year[0];
                RefineCopyRightText[2] = Year[1];
                RefineCopyRightText[3] = Year[2];
                RefineCopyRightText[4] = Year[3];


                MobjAboutUs.LblCopyRightsText = RefineCopyRightText.ToString();
            }
            #endregion

            // Products other than these four leave LnklblAppNameText unchanged.
            if (Constants.ProductName == Product.GmailBackup)
            {
                SetGmailProductWebsite();
            }
            else if (Constants.ProductName == Product.SingleUserGoogleApps)
            {
                SetSingleUserGAppsProductWebsite();
            }
            else if (Constants.ProductName == Product.YahooBackup)
            {
                SetYahooBackupProductLink();
            }
            else if (Constants.ProductName == Product.HotMailBackup)
            {
                SetHotmailBackupProductLink();
            }

            // These two links are set for every product, after the product-specific branch.
            MobjAboutUs.LnkLblCoreDataText = lobjRes.GetString("ABOUTUS_COREDATA_LINK", AppSettings.AppLanguage);
            MobjAboutUs.LnkLblPrinoVexText = lobjRes.GetString("ABOUTUS_PRINOVEX_LINK", AppSettings.AppLanguage);
        }

        /// <summary>
        /// Lower-casing makes the match case-insensitive, e.g. "DE-DE" matches "de-de", but a bare
        /// "de" falls to the default. A null AppLanguage throws in ToLower; the empty catch
        /// swallows it and leaves the link as it was.
        /// </summary>
        private void SetHotmailBackupProductLink()
        {
            try
            {
                switch (AppSettings.AppLanguage.ToLower())
                {

                    case "fr":
                        MobjAboutUs.LnklblAppNameText = "http://www.fr.vendor.example/hotmail-sauvegarde.html";
                        break;
                    case "de-de":
                        MobjAboutUs.LnklblAppNameText = "http://www.de.vendor.example/hotmail-backup.html";
                        break;
                    case "ja":
                        MobjAboutUs.LnklblAppNameText = "http://www.jp.vendor.example/hotmail-backup.html";
                        break;
                    case "pt-pt":
                        MobjAboutUs.LnklblAppNameText = "http://www.pt.vendor.example/backup-de-hotmail.html";
                        break;
                    case "es-es":
                        MobjAboutUs.LnklblAppNameText = "http://www.es.vendor.example/copia-de-seguridad-de-hotmail.html";
                        break;
                    default:
                        MobjAboutUs.LnklblAppNameText = AppSettings.ProductWebsite;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same language mapping and fallback as the Hotmail helper, pointing at the Yahoo pages.
        /// </summary>
        private void SetYahooBackupProductLink()
        {
            try
            {
                switch (AppSettings.AppLanguage.ToLower())
                {

                    case "fr":
                        MobjAboutUs.LnklblAppNameText = "http://www.fr.vendor.example/sauvegarde-yahoo.html";
                        break;
                    case "de-de":
                        MobjAboutUs.LnklblAppNameText = "http://www.de.vendor.example/yahoo-backup.html";
                        break;
                    case "ja":
                        MobjAboutUs.LnklblAppNameText = "http://www.jp.vendor.example/yahoo-backup.html";
                        break;
                    case "pt-pt":
                        MobjAboutUs.LnklblAppNameText = "http://www.pt.vendor.example/de-yahoo-backup.html";
                        break;
                    case "es-es":
                        MobjAboutUs.LnklblAppNameText = "http://www.es.vendor.example/copia-de-seguridad-yahoo.html";
                        break;
                    default:
                        MobjAboutUs.LnklblAppNameText = AppSettings.ProductWebsite;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same five language cases and fallback as the other non-Gmail helpers, pointing at the
        /// Google Apps pages.
        /// </summary>
        private void SetSingleUserGAppsProductWebsite()
        {
            try
            {
                switch (AppSettings.AppLanguage.ToLower())
                {

                    case "fr":
                        MobjAboutUs.LnklblAppNameText = "http://www.fr.vendor.example/google-apps-sauvegarde-mail.html";
                        break;
                    case "de-de":
                        MobjAboutUs.LnklblAppNameText = "http://www.de.vendor.example/google-app-mail-backup.html";
                        break;
                    case "ja":
                        MobjAboutUs.LnklblAppNameText = "http://www.jp.vendor.example/google-apps-email-backup.html";
                        break;
                    case "pt-pt":
                        MobjAboutUs.LnklblAppNameText = "http://www.pt.vendor.example/google-apps-de-backup-de-e-mail.html";
                        break;
                    case "es-es":
                        MobjAboutUs.LnklblAppNameText = "http://www.es.vendor.example/google-apps-backup-de-correo-electrónico.html";
                        break;
                    default:
                        MobjAboutUs.LnklblAppNameText = AppSettings.ProductWebsite;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ten language codes are mapped here, against five in the other helpers. Any code not
        /// listed gets AppSettings.ProductWebsite.
        /// </summary>
        private void SetGmailProductWebsite()
        {
            try
            {
                switch (AppSettings.AppLanguage.ToLower())
                {

                    case "fr":
                        MobjAboutUs.LnklblAppNameText = "http://www.vendor.example/fr/sauvegarde/gmail.html";
                        break;
                    case "de-de":
                        MobjAboutUs.LnklblAppNameText = "http://www.vendor.example/de/gmail/sicherung.html";
                        break;
                    case "ja":
                        MobjAboutUs.LnklblAppNameText = "http://www.vendor.example/jp/backup/gmail.html";
                        break;
                    case "pt-pt":
                        MobjAboutUs.LnklblAppNameText = "http://www.vendor.example/pt/copia-de-seguranca/gmail.html";
                        break;
                    case "es-es":
                        MobjAboutUs.LnklblAppNameText = "http://www.vendor.example/es/gmail/copia-de-seguridad.html";
                        break;
                    // The cases from here down exist only for this product; for the other products
                    // these languages reach the default branch.
                    case "zh-cn":
                        MobjAboutUs.LnklblAppNameText = "https://www.vendor.example/cn/backup/gmail.html";
                        break;
                    case "it":
                        MobjAboutUs.LnklblAppNameText = "https://www.vendor.example/it/archivio/gmail.html";
                        break;
                    case "ru":
                        MobjAboutUs.LnklblAppNameText = "https://vendor.example/ru/backup/gmail.html";
                        break;
                    case "nl":
                        MobjAboutUs.LnklblAppNameText = "https://www.vendor.example/nl/reservekopie/gmail-gereedschap.html";
                        break;
                    case "id":
                        MobjAboutUs.LnklblAppNameText = "https://www.vendor.example/id/cadangan/gmail.html";
                        break;
                    default:
                        MobjAboutUs.LnklblAppNameText = AppSettings.ProductWebsite;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
