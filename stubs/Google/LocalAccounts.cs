// Part of the stand-in for Google's sign-in and data servers, which can't be had here: an account is the
// folder <root>/<email> (calendars/*.ics, contacts/*.vcf, drive/**), where <root> is the program's
// appSettings "GoogleAccountRoot" or else the environment variable GOOGLE_ACCOUNT_ROOT.
// It also keeps which access token was issued for which account folder. Nothing contacts a server.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace Google
{
    internal static class LocalAccounts
    {
        private static readonly Dictionary<string, string> s_Tokens = new Dictionary<string, string>();

        internal static string Root
        {
            get
            {
                string strRoot = ConfigurationManager.AppSettings["GoogleAccountRoot"];
                return string.IsNullOrEmpty(strRoot) ? Environment.GetEnvironmentVariable("GOOGLE_ACCOUNT_ROOT") : strRoot;
            }
        }

        /// <summary>The account's folder, or null when there is none.</summary>
        internal static string FolderOf(string p_Email)
        {
            string strRoot = Root;
            if (string.IsNullOrEmpty(strRoot) || string.IsNullOrEmpty(p_Email))
                return null;
            string strFolder = Path.Combine(strRoot, p_Email.Trim().ToLowerInvariant());
            return Directory.Exists(strFolder) ? strFolder : null;
        }

        /// <summary>
        /// The folder of the account that a user name and password sign in to (GData's ClientLogin), or
        /// null: the folder must exist and, when it holds a "password" file, the password match it.
        /// </summary>
        internal static string SignIn(string p_Email, string p_Password)
        {
            string strFolder = FolderOf(p_Email);
            string strPasswordFile = strFolder == null ? null : Path.Combine(strFolder, "password");
            return strFolder != null && (!File.Exists(strPasswordFile) || File.ReadAllText(strPasswordFile).Trim() == p_Password) ? strFolder : null;
        }

        /// <summary>Issues a new access token for the account folder.</summary>
        internal static string Issue(string p_Folder)
        {
            string strToken = Guid.NewGuid().ToString("N");
            lock (s_Tokens)
                s_Tokens[strToken] = p_Folder;
            return strToken;
        }

        /// <summary>The folder of the account the token was issued for; throws as Google does for a bad token.</summary>
        internal static string FolderOfToken(string p_Token)
        {
            string strFolder = null;
            lock (s_Tokens)
            {
                if (p_Token != null)
                    s_Tokens.TryGetValue(p_Token, out strFolder);
            }
            if (strFolder == null || !Directory.Exists(strFolder))
                throw new GoogleApiException("auth", "Invalid Credentials");
            return strFolder;
        }
    }
}
