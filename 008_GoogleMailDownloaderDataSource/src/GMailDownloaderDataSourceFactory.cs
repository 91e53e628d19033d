/*
 * Builds GMailDownloaderDataSource objects from source credentials through the CreateInstance
 * override of IDataSourceFactory, handing callers a plain IDataSource reference.
 */
using DataSource;
using DataSourceCommon;
using GoogleMailDownloaderDataSource;
using System;

namespace GoogleMailDownloaderDataSource
{
    public class GMailDownloaderDataSourceFactory : IDataSourceFactory
    {
        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GMailDownloaderDataSourceFactory()
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Creates new instance.
        /// </summary>
        /// <param name="p_strDestFolderPath">Destination folder path.</param>
        /// <param name="p_objClsSourceCredentials">Source credentials.</param>
        /// <returns>Instance of GMailDownloaderDataSource.</returns>
        public override IDataSource CreateInstance(string p_strDestFolderPath, ClsSourceCredentials p_objClsSourceCredentials)
        {
            // Starts as null so that a failure inside the constructor leaves null to be returned.
            IDataSource instance = null;
            // Any exception from constructing the source is swallowed, so callers must check the
            // result for null instead of catching errors.
            try
            {
                instance = new GMailDownloaderDataSource(p_objClsSourceCredentials);
            }
            catch (Exception)
            {
            }
            return instance;
        }

        #endregion

      
    }
}
