/*
 * Keeps application settings in an in-memory KeyValueConfigurationCollection mirrored from the
 * executable's config file, whose ApplicationSetting and appSettings sections are kept encrypted
 * on disk with the DPAPI-based DataProtectionConfigurationProvider. The static constructor runs
 * before the class is first used: it fills the collection while encrypting ApplicationSetting,
 * encrypts appSettings, and then unprotects ApplicationSetting in memory only, adding AppLanguage
 * and any keys not yet loaded. Reads are served from the collection, not from the file; writes
 * update the collection and the matching config elements, then save and re-encrypt. Each method
 * reopens the configuration from the assembly location, and failures are caught and turned into
 * null or false results.
 */
using System;
using System.Configuration;

namespace MailBackup.Common
{
    /// <summary>
    /// Class Settings
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// KeyValueCollection
        /// </summary>
        public static KeyValueConfigurationCollection m_keyValueCollection = null;

        /// <summary>
        /// Constructor of Class Settings
        /// </summary>
        static Settings()
        {
            // initialize m_keyValueCollection
            m_keyValueCollection = new KeyValueConfigurationCollection();
            // encrypt all settings
            EncryptConfigSection("ApplicationSetting");
            //Encrypt All app settings
            EncryptConfigSectionApp("appSettings");
            // decrypt the encrypted settings
            DecryptConfigSection("ApplicationSetting");
        }

        /// <summary>
        /// GetSettingValue
        /// </summary>
        /// <param name="keyName">keyName</param>
        /// <returns>Key Value</returns>
        public static string GetSettingValue(string keyName)
        {
            // Returns null when the collection is empty, when the key is absent, or when anything
            // throws.
            string strKey = null;
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                ConfigurationSection configSection = config.GetSection("ApplicationSetting");
                // An empty collection means the static constructor loaded nothing, so the lookup
                // is skipped and null is returned.
                if (m_keyValueCollection.Count != 0)
                {
                    // Unprotecting changes only this Configuration object, which is never saved
                    // here, so the file stays encrypted; the value itself comes from the
                    // collection.
                    if (configSection.SectionInformation.IsProtected)
                        configSection.SectionInformation.UnprotectSection();
                    // The indexer returns null for an absent key instead of throwing, which is why
                    // it is checked before reading Value.
                    if (m_keyValueCollection[keyName] != null)
                    {
                        strKey = m_keyValueCollection[keyName].Value;
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {

            }
            return strKey;
        }

        /// <summary>
        /// EncryptConfigSectionApp
        /// </summary>
        /// <param name="p_strSectName">strSectName</param>
        /// <returns></returns>
        public static bool EncryptConfigSectionApp(string p_strSectName)
        {
            // Protects the named section only when it is not already protected. It returns false
            // on any failure, including a missing section, because GetSection then returns null
            // and the property access throws.
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                ConfigurationSection configSection = config.GetSection(p_strSectName);
                if (!configSection.SectionInformation.IsProtected)
                {
                    configSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    // ForceSave makes the section be written even though none of its values
                    // changed, and Full mode rewrites the whole configuration.
                    configSection.SectionInformation.ForceSave = true;
                    config.Save(ConfigurationSaveMode.Full);
                }
            }
            catch (Exception )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// SetSettingValue
        /// </summary>
        /// <param name="keyName">keyName</param>
        /// <param name="value">value</param>
        /// <returns>Key Value</returns>
        public static string SetSettingValue(string keyName, string value)
        {
            string strKeyValue = null;
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The cast throws if the section has another type; the catch swallows that, so the
                // call makes no change.
                GmailBackup.Data.Configuration.ApplicationSetting appSettingSet = (GmailBackup.Data.Configuration.ApplicationSetting)config.GetSection("ApplicationSetting");
                // Nothing is changed, in memory or on disk, while the collection is empty.
                if (m_keyValueCollection.Count != 0)
                {
                    if (appSettingSet.SectionInformation.IsProtected)
                        appSettingSet.SectionInformation.UnprotectSection();

                    // The in-memory copy is updated first, adding the key when it is absent, so
                    // later GetSettingValue calls see the new value even if saving fails.
                    if (m_keyValueCollection[keyName] == null)
                        m_keyValueCollection.Add(keyName, value);
                    else
                        m_keyValueCollection[keyName].Value = value;

                    //AppSetting Username Section (when appSettings has no Username), and every key but AppLanguage
                    if ((keyName == "Username" && config.AppSettings.Settings["Username"] == null) || (keyName != "Username" && keyName != "AppLanguage"))
                        foreach (GmailBackup.Data.Configuration.ApplicationSettingElement element in appSettingSet.ConnectionManager)
                            if (element.Key == keyName)
                                element.Value = value;

                    // AppLanguage is written to appSettings instead of ApplicationSetting; this
                    // relies on that key already existing there.
                    if (keyName == "AppLanguage")
                        config.AppSettings.Settings["AppLanguage"].Value = value;

                    // Modified mode writes only changed sections; RefreshSection then makes
                    // ConfigurationManager reread the section from disk on its next access.
                    config.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("ApplicationSetting");
                    // Reopens the file and protects ApplicationSetting again if the save above
                    // left it unprotected; it also adds any keys still missing to the collection.
                    EncryptConfigSection("ApplicationSetting");
                }
            }
            catch (Exception)
            {
            }
            finally
            {

            }
            return strKeyValue;
        }


        /// <summary>
        /// EncryptConfigSection
        /// </summary>
        /// <param name="p_strSectName"></param>
        /// <returns></returns>
        public static bool EncryptConfigSection(string p_strSectName)
        {
            // Acts only while the section is still unprotected: it copies each element's key and
            // value into the collection, protects the section, and saves. An already-protected
            // section returns true with nothing done, and any exception returns false.
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                GmailBackup.Data.Configuration.ApplicationSetting settings = (GmailBackup.Data.Configuration.ApplicationSetting)config.GetSection(p_strSectName);
                if (!settings.SectionInformation.IsProtected)
                {
                    foreach (GmailBackup.Data.Configuration.ApplicationSettingElement element in settings.ConnectionManager)
                    {
                        // The first value wins: a key already in the collection keeps its value,
                        // so if Username is loaded as "a" and the file holds "b", the collection
                        // keeps "a".
                        if (m_keyValueCollection[element.Key] == null)
                        {
                            m_keyValueCollection.Add(element.Key, element.Value);
                        }
                    }
                    settings.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    ConfigurationManager.RefreshSection("ApplicationSetting");
                    settings.SectionInformation.ForceSave = true;
                    config.Save();
                }
            }
            catch (Exception )
            {
                return false;
            }
            finally
            {
                GC.Collect();
            }

            return true;
        }

        /// <summary>
        /// DecryptConfigSection
        /// </summary>
        /// <param name="p_strSectName"></param>
        /// <returns></returns>
        public static bool DecryptConfigSection(string p_strSectName)
        {
            // Unprotects only the in-memory Configuration and never saves, so the file stays
            // encrypted while the values are read into the collection.
            try
            {

                Configuration config = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                ConfigurationSection configSection = config.GetSection(p_strSectName);
                if (configSection.SectionInformation.IsProtected)
                    configSection.SectionInformation.UnprotectSection();

                // AppLanguage comes from appSettings, not from this section; if that key is
                // absent, reading its Value throws and the method returns false before any of the
                // section's elements are loaded.
                if (m_keyValueCollection["AppLanguage"] == null)
                {
                    m_keyValueCollection.Add("AppLanguage", config.AppSettings.Settings["AppLanguage"].Value.ToString());
                }

                // The section is fetched again and cast; its elements fill only keys not yet
                // present, so values loaded earlier, for example by EncryptConfigSection, are
                // kept.
                GmailBackup.Data.Configuration.ApplicationSetting settings = (GmailBackup.Data.Configuration.ApplicationSetting)config.GetSection(p_strSectName);
                foreach (GmailBackup.Data.Configuration.ApplicationSettingElement element in settings.ConnectionManager)
                {
                    if (m_keyValueCollection[element.Key] == null)
                    {
                        m_keyValueCollection.Add(element.Key, element.Value);
                    }
                }
            }
            catch (Exception )
            {
                return false;
            }

            return true;
        }
    }
}
