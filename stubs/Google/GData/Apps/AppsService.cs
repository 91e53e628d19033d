// Stand-in for Google.GData.Apps.AppsService, the Google Apps provisioning service that lists the
// users of a domain. The administrator signs in to its account folder (LocalAccounts.SignIn); the
// domain's users are the account folders of the local account root named <user>@<domain>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Google.GData.Apps
{
    public class AppsService
    {
        private readonly string m_Domain;
        private readonly string m_AdminEmail;
        private readonly string m_AdminPassword;

        public AppsService(string p_Domain, string p_AdminEmail, string p_AdminPassword)
        {
            m_Domain = p_Domain;
            m_AdminEmail = p_AdminEmail;
            m_AdminPassword = p_AdminPassword;
        }

        /// <summary>Every user of the domain, by user name; throws as Google does for wrong credentials.</summary>
        public UserFeed RetrieveAllUsers()
        {
            if (string.IsNullOrEmpty(m_Domain) || !m_AdminEmail.EndsWith("@" + m_Domain, StringComparison.OrdinalIgnoreCase)
                || LocalAccounts.SignIn(m_AdminEmail, m_AdminPassword) == null)
                throw new GoogleApiException("apps", "Invalid credentials");
            UserFeed objFeed = new UserFeed();
            foreach (string strFolder in Directory.GetDirectories(LocalAccounts.Root).OrderBy(f => f, StringComparer.Ordinal))
            {
                string strEmail = Path.GetFileName(strFolder);
                if (strEmail.EndsWith("@" + m_Domain, StringComparison.OrdinalIgnoreCase))
                    objFeed.Entries.Add(new UserEntry { Login = new LoginElement { UserName = strEmail.Substring(0, strEmail.Length - m_Domain.Length - 1) } });
            }
            return objFeed;
        }
    }

    public class UserFeed
    {
        public List<UserEntry> Entries { get; } = new List<UserEntry>();
    }

    public class UserEntry
    {
        public LoginElement Login { get; set; }
    }

    public class LoginElement
    {
        /// <summary>The user's name without the domain.</summary>
        public string UserName { get; set; }
    }
}
