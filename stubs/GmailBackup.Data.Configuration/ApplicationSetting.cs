// Stands in for the maker's GmailBackup.Data.Configuration library: the "ApplicationSetting"
// section of the program's .config file, a list of <add key="..." value="..." /> entries
// under <ConnectionManager>.
using System.Configuration;

namespace GmailBackup.Data.Configuration
{
    public class ApplicationSetting : ConfigurationSection
    {
        [ConfigurationProperty("ConnectionManager", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(ApplicationSettingCollection))]
        public ApplicationSettingCollection ConnectionManager
        {
            get { return (ApplicationSettingCollection)base["ConnectionManager"]; }
        }

        /// <summary>
        /// Always writes every entry: Mono's Configuration.Save otherwise drops a section that was
        /// read but not changed.
        /// </summary>
        protected override string SerializeSection(ConfigurationElement p_ParentElement, string p_strName, ConfigurationSaveMode p_SaveMode)
        {
            return base.SerializeSection(p_ParentElement, p_strName, ConfigurationSaveMode.Full);
        }
    }

    public class ApplicationSettingCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ApplicationSettingElement();
        }

        protected override object GetElementKey(ConfigurationElement p_Element)
        {
            return ((ApplicationSettingElement)p_Element).Key;
        }
    }

    public class ApplicationSettingElement : ConfigurationElement
    {
        [ConfigurationProperty("key", IsRequired = true, IsKey = true)]
        public string Key
        {
            get { return (string)this["key"]; }
            set { this["key"] = value; }
        }

        [ConfigurationProperty("value", IsRequired = false)]
        public string Value
        {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }
    }
}
