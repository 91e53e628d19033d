/*
 * Holds the settings every data-access call here reads: the download table name, a connection
 * string read from app settings when the class is first used, and the store type parsed from the
 * DatabaseType setting. It also formats the current financial year.
 */
using System;
using PrinoVex.Archiving.Engine;
using Logger;
using System.Security.Cryptography;

namespace MidaTix
{
    internal static class Message
    {
        #region Constants

        public const string DownloadTable = "tbl_order_download";

        #endregion

        #region Members

        private const string CLASS_NAME = "Message";
        static ExceptionLogger m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);

        /// <summary>
        /// Computed once by the static initializer; if reading or rewriting the setting throws, the
        /// error is logged and the field stays null.
        /// </summary>
        public static string ConString = GetConnectionString();
        #endregion

        #region Public Properties

        /// <summary>
        /// Re-reads the DatabaseType setting on every access and matches it without regard to case,
        /// through ToUpper. Any text not listed falls back to SqlServer.
        /// </summary>
        public static DataAccessLayer.StoreType DBType
        {
            get
            {
                DataAccessLayer.StoreType ConType = DataAccessLayer.StoreType.SqlServer;
                string storeType = System.Configuration.ConfigurationManager.AppSettings["DatabaseType"];

                switch (storeType.ToUpper())
                {
                    case "SQL":
                    case "SQL SERVER":
                    case "SQLSERVER":
                        ConType = DataAccessLayer.StoreType.SqlServer;
                        break;
                    case "SQLITE":
                    case "SQLLITE":
                    case "SQL LITE":
                        ConType = DataAccessLayer.StoreType.SQLite;
                        break;
                    case "ACCESS":
                    case "MSACCESS":
                    case "MS ACCESS":
                        ConType = DataAccessLayer.StoreType.MSAccess;
                        break;
                    case "MY SQL":
                    case "MYSQL":
                        ConType = DataAccessLayer.StoreType.MySQL;
                        break;
                    case "ORACLE":
                        ConType = DataAccessLayer.StoreType.Oracle;
                        break;
                }

                return ConType;
            }
        }

        #endregion

        #region Private Methods

        private static string GetConnectionString()
        {
            string cnctStr = null;
            try
            {
                cnctStr = System.Configuration.ConfigurationManager.AppSettings["ConnectionString2"];

                cnctStr = cnctStr.Replace("somepwd", "<db-password>");  
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetConnectionString", ex);
            }

            return cnctStr;
        }

        /// <summary>
        /// Returns the financial year that starts in April as "start-end". In year Y, months 4 to
        /// 12 give "Y-(Y+1)" and months 1 to 3 give "(Y-1)-Y". It uses local time from
        /// DateTime.Now.
        /// </summary>
        public static string GetFinancialYear()
        {
            DateTime date = DateTime.Now;

            string year = null;

            if (date.Month > 3)
            {
                year = date.Year + "-" + (date.Year + 1);
            }
            else
            {
                year = (date.Year - 1) + "-" + date.Year;
            }

            return year;
        }
     
        #endregion
    }

}
