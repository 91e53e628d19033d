// Stands in for the maker's SYSLocalLibrary (ClassResourceManager): a ResourceManager whose
// GetString takes the language name that the program keeps as a setting.
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
    public class ClassResourceManager : ResourceManager
    {
        public ClassResourceManager(string p_strBaseName, Assembly p_Assembly)
            : base(p_strBaseName, p_Assembly)
        {
        }

        /// <summary>
        /// Text of p_strKey for the language p_strLanguage (e.g. "en-US", "de-De"); an empty or
        /// unknown language falls back to the neutral (English) table.
        /// </summary>
        public string GetString(string p_strKey, string p_strLanguage)
        {
            CultureInfo l_Culture = CultureInfo.InvariantCulture;
            try
            {
                if (!string.IsNullOrEmpty(p_strLanguage))
                    l_Culture = CultureInfo.GetCultureInfo(p_strLanguage);
            }
            catch (ArgumentException)
            {
            }
            return base.GetString(p_strKey, l_Culture);
        }
    }
}
