/*
 * Builds each view on its first request and caches it in a hashtable keyed by the view name
 * string. Every view except AboutUs gets this navigator, one shared ViewDTO and the caller's
 * Manager. NavigateToView turns a backup option request into the progress view while an export
 * runs or after it completes, gets the view through CreateAndRegister and raises OnUpdateUI with
 * it. Events from views are relayed outward: folder lists from the login view, which are also kept
 * for GetFolderList, and percentages from the backup option view. ResetAllUserControls drops the
 * cache, the DTO and the folder list, so the next navigation builds fresh views.
 */
using MailBackup.Common;
using MailBackup.View;
using System;
using System.Collections;
using System.Resources;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Main Controller
    /// </summary>
    class Navigator
    {
        /// <summary>
        /// Update UI Delegates
        /// </summary>
        /// <param name="View"></param>
        /// <param name="Obj"></param>
        public delegate void updateUI(ViewNames View, object Obj);

        /// <summary>
        /// Last instance built of each view. ResetAllUserControls leaves these fields untouched,
        /// and StopBackgroundworker reads m_ObjBackupOption.
        /// </summary>
        private SysFrmLoginInfo m_ObjLoginInfo = null;
        private SysFrmBackupOption m_ObjBackupOption = null;
        private SysFrmThrottlingOption m_ObjThrottlingOption = null;
        private SysFrmBackupHistory m_ObjBackupHistory = null;
        private SysFrmBackupProgress m_ObjBackupProgress = null;
        private AboutUs m_ObjAboutUs = null;
        /// <summary>
        /// Cache keyed by ViewNames.ToString(). Hashtable.Add throws on a duplicate key, so entries
        /// are only added after a lookup miss or an explicit Contains check.
        /// </summary>
        private Hashtable m_HTObjStoreView = new Hashtable();
        /// <summary>
        /// One DTO shared by every view built here, so a later view reads what an earlier one
        /// stored, such as the login user name. ResetAllUserControls replaces it with a new
        /// instance.
        /// </summary>
        private ViewDTO m_ObjViewDTO = new ViewDTO();
        /// <summary>
        /// The folder list of the current login, kept for a backup option screen shown after it came.
        /// </summary>
        private Hashtable m_HTFolderList = null;

        /// <summary>
        /// Update UI Trigger
        /// </summary>
        public event updateUI OnUpdateUI;

        public delegate void FolderList(Hashtable p_ObjFolderList);
        /// <summary>
        /// Raised with each folder list the login view reports, after the list is stored in
        /// m_HTFolderList.
        /// </summary>
        public event FolderList OnFolderListFound;

        public delegate void UpdatePerc(float p_PercVal);
        /// <summary>
        /// Raised from BackupOption_OnUpdatePerc with the backup option view's value passed through
        /// unchanged.
        /// </summary>
        public event UpdatePerc OnUpdatePerc;

        public delegate void UpdateUserName(string p_UserName);
        public event UpdateUserName OnUpdateUserName;

        public delegate void ChangeResourceFile();
        /// <summary>
        /// Raised only by ChangeMainFormResources and carries no data.
        /// </summary>
        public event ChangeResourceFile OnChangeResourceFile;

        /// <summary>
        /// Any exception from a subscriber is logged here and not passed back to the backup option
        /// view.
        /// </summary>
        private void BackupOption_OnUpdatePerc(float p_PercVal)
        {
            try
            {
                if (OnUpdatePerc != null)
                    OnUpdatePerc(p_PercVal);
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "BackupOption_OnUpdatePerc", ep);
            }
        }



        /// <summary>
        /// The list is stored before subscribers run, so GetFolderList returns it even when there
        /// is no subscriber or a subscriber throws.
        /// </summary>
        private void p_ObjSysFrmLoginInfo_OnFolderListFound(Hashtable p_HTFolderList)
        {
            try
            {
                m_HTFolderList = p_HTFolderList;
                if (OnFolderListFound != null)
                    OnFolderListFound(p_HTFolderList);
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "p_ObjSysFrmLoginInfo_OnFolderListFound", ep);
            }
        }

        /// <summary>
        /// CreateAndRegister calls this once right after constructing each backup option view, so
        /// each instance gets this handler exactly once.
        /// </summary>
        private void RegisterBackupOptionEvents(SysFrmBackupOption p_ObjBackupOption)
        {
            try
            {
                p_ObjBackupOption.OnUpdatePerc += new SysFrmBackupOption.UpdatePerc(BackupOption_OnUpdatePerc);
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "RegisterBackupOptionEvents", ep);
            }
        }

        /// <summary>
        /// Called once per new login view, right after it is constructed in CreateAndRegister.
        /// </summary>
        private void RegisterLoginInfoEvents(SysFrmLoginInfo p_ObjSysFrmLoginInfo)
        {
            try
            {
                p_ObjSysFrmLoginInfo.OnFolderListFound += new SysFrmLoginInfo.FolderList(p_ObjSysFrmLoginInfo_OnFolderListFound);
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "RegisterLoginInfoEvents", ep);
            }
        }

        /// <summary>
        /// Method - Combined find/make the View Object
        /// </summary>
        /// <param name="p_ViewName"></param>
        /// <param name="p_ManagerObj"></param>
        /// <returns></returns>
        private object CreateAndRegister(ViewNames p_ViewName, Manager p_ManagerObj)
        {
            // Stays null unless the lookup finds a cached view; each case in the switch returns
            // its new view directly instead of setting this.
            object ReturnObj = null;
            try
            {
                // A cached view is returned as it is. The switch runs only on a miss.
                ReturnObj = LookUpInHashTable(p_ViewName);
                if (ReturnObj == null)
                {
                    // Each case constructs the view, adds it under its name string and returns it.
                    // A ViewNames value with no case here leaves the method returning null.
                    switch (p_ViewName)
                    {
                        case ViewNames.SysFrmLoginInfo:
                            m_ObjLoginInfo = new SysFrmLoginInfo(this, m_ObjViewDTO, p_ManagerObj);
                            RegisterLoginInfoEvents(m_ObjLoginInfo);
                            m_HTObjStoreView.Add(p_ViewName.ToString(), m_ObjLoginInfo);
                            return m_ObjLoginInfo;

                        case ViewNames.SysFrmBackupHistory:
                            m_ObjBackupHistory = new SysFrmBackupHistory(this, m_ObjViewDTO, p_ManagerObj);
                            // Publishes the user name from the login part of the shared DTO when
                            // the history view is first built.
                            if (OnUpdateUserName != null)
                                OnUpdateUserName(m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName);
                            m_HTObjStoreView.Add(p_ViewName.ToString(), m_ObjBackupHistory);

                            // The backup option view is built as well unless one is already
                            // cached. A later request for it is then a cache hit, and this check
                            // keeps Add from throwing on a duplicate key.
                            if (!m_HTObjStoreView.Contains(ViewNames.SysFrmBackupOption.ToString()))
                            {
                                m_ObjBackupOption = new SysFrmBackupOption(this, m_ObjViewDTO, p_ManagerObj);
                                RegisterBackupOptionEvents(m_ObjBackupOption);
                                m_HTObjStoreView.Add(ViewNames.SysFrmBackupOption.ToString(),m_ObjBackupOption);
                            }

                            return m_ObjBackupHistory;

                        // Built this way only when no history view was created earlier, since
                        // history creation caches a backup option view too.
                        case ViewNames.SysFrmBackupOption:
                            m_ObjBackupOption = new SysFrmBackupOption(this, m_ObjViewDTO, p_ManagerObj);
                            if (OnUpdateUserName != null)
                                OnUpdateUserName(m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName);
                            RegisterBackupOptionEvents(m_ObjBackupOption);
                            m_HTObjStoreView.Add(p_ViewName.ToString(), m_ObjBackupOption);
                            return m_ObjBackupOption;

                        case ViewNames.SysFrmThrottlingOption:
                            m_ObjThrottlingOption = new SysFrmThrottlingOption(this, m_ObjViewDTO, p_ManagerObj);
                            m_HTObjStoreView.Add(p_ViewName.ToString(), m_ObjThrottlingOption);
                            return m_ObjThrottlingOption;

                        case ViewNames.SysFrmBackupProgress:
                            m_ObjBackupProgress = new SysFrmBackupProgress(this, m_ObjViewDTO, p_ManagerObj);
                            m_HTObjStoreView.Add(p_ViewName.ToString(), m_ObjBackupProgress);
                            return m_ObjBackupProgress;

                        case ViewNames.SysFrmAboutUs:
                            // Unlike the other views, AboutUs gets no navigator, DTO or manager.
                            m_ObjAboutUs = new AboutUs();
                            m_HTObjStoreView.Add(p_ViewName.ToString(), m_ObjAboutUs);
                            return m_ObjAboutUs;
                    }
                }
            }
            catch (Exception ep)
            {
                // Failures are logged and swallowed. If a constructor throws, the caller receives
                // null.
                MessageConst.m_ExceptionLogger.LogError("Navigator", "CreateAndRegister", ep.Message);
                MessageConst.m_ExceptionLogger.LogError("Navigator", "CreateAndRegister", ep.StackTrace);
            }

            return ReturnObj;
        }

        /// <summary>
        /// Method - Lookup in HashTable
        /// </summary>
        /// <param name="p_ViewName"></param>
        /// <returns></returns>
        internal object LookUpInHashTable(ViewNames p_ViewName)
        {
            object ReturnObj = null;
            try
            {
                // An unknown name yields null, which CreateAndRegister treats as a cache miss.
                if (m_HTObjStoreView.ContainsKey(p_ViewName.ToString()))
                {
                    ReturnObj = m_HTObjStoreView[p_ViewName.ToString()];
                }
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "LookUpInHashTable", ep.Message);
                MessageConst.m_ExceptionLogger.LogError("Navigator", "LookUpInHashTable", ep.StackTrace);
            }

            return ReturnObj;
        }

        /// <summary>
        /// Method - UI Action
        /// </summary>
        /// <param name="p_SpecificView"></param>
        public void NavigateToView(ViewNames p_SpecificView,Manager p_MangObj)
        {
            object ReturnObject = null;
            try
            {
                // Example: with IsExporting true, a SysFrmBackupOption request becomes
                // SysFrmBackupProgress, and that name is what OnUpdateUI receives. Other view
                // names pass through unchanged.
                if (p_SpecificView == ViewNames.SysFrmBackupOption && Constants.IsExporting)
                {
                    p_SpecificView = ViewNames.SysFrmBackupProgress;
                }

                // The same redirect applies after the export has completed.
                if (p_SpecificView == ViewNames.SysFrmBackupOption && Constants.IsComplete)
                {
                    p_SpecificView = ViewNames.SysFrmBackupProgress;
                }
              
                ReturnObject = CreateAndRegister(p_SpecificView, p_MangObj);

                // Subscribers get the possibly redirected name and the view object. The object is
                // null if creation failed.
                if (OnUpdateUI != null)
                {
                    OnUpdateUI(p_SpecificView, ReturnObject);
                }
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "NavigateToView", ep.Message);
                MessageConst.m_ExceptionLogger.LogError("Navigator", "NavigateToView", ep.StackTrace);
            }
        }
        
        /// <summary>
        /// Before returning the shared DTO's current record, this sets the record's DateTime from
        /// the backup option DTO's start download time.
        /// </summary>
        internal History GetViewDtoHistoryObject()
        {
            m_ObjViewDTO.m_ObjCurrentRecord.DateTime = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime;
            return m_ObjViewDTO.m_ObjCurrentRecord;
        }

        /// <summary>
        /// Null before any login view has reported folders, and again after ResetAllUserControls.
        /// </summary>
        internal Hashtable GetFolderList()
        {
            return m_HTFolderList;
        }

        internal void ResetAllUserControls()
        {
            try
            {
                // Nulls each known entry; the Clear call below then removes every key, so each
                // view name becomes a cache miss.
                if (m_HTObjStoreView[ViewNames.SysFrmAboutUs.ToString()] != null)
                {
                    m_HTObjStoreView[ViewNames.SysFrmAboutUs.ToString()] = null;
                }
                if (m_HTObjStoreView[ViewNames.SysFrmBackupHistory.ToString()] != null)
                {
                    m_HTObjStoreView[ViewNames.SysFrmBackupHistory.ToString()] = null;
                }
                if (m_HTObjStoreView[ViewNames.SysFrmBackupOption.ToString()] != null)
                {
                    m_HTObjStoreView[ViewNames.SysFrmBackupOption.ToString()] = null;
                }
                if ( m_HTObjStoreView[ViewNames.SysFrmBackupProgress.ToString()] != null)
                {
                    m_HTObjStoreView[ViewNames.SysFrmBackupProgress.ToString()] = null;
                }
                if(m_HTObjStoreView[ViewNames.SysFrmLoginInfo.ToString()] != null)
                {
                    m_HTObjStoreView[ViewNames.SysFrmLoginInfo.ToString()] = null;
                }
                if(m_HTObjStoreView[ViewNames.SysFrmThrottlingOption.ToString()] != null)
                {
                    m_HTObjStoreView[ViewNames.SysFrmThrottlingOption.ToString()] = null;
                }

                // Views built after the reset bind to this new DTO and share no data with views
                // built before it.
                m_ObjViewDTO = new ViewDTO();
                m_HTFolderList = null;
                m_HTObjStoreView.Clear();
            }
            catch (Exception ep)
            {
                MessageConst.m_ExceptionLogger.LogError("Navigator", "ResetAllUserControls", ep.Message);
                MessageConst.m_ExceptionLogger.LogError("Navigator", "ResetAllUserControls", ep.StackTrace);
            }
        }


        /// <summary>
        /// Reads the same global flag that NavigateToView checks for its redirect.
        /// </summary>
        internal bool CheckIsExporting()
        {
            return Constants.IsExporting;
        }

        internal void ChangeMainFormResources()
        {
            if (this.OnChangeResourceFile != null)
            {
                OnChangeResourceFile();
            }
        }

        /// <summary>
        /// Requires a backup option view to have been built at least once, because
        /// m_ObjBackupOption starts null and is not checked here.
        /// </summary>
        internal void StopBackgroundworker()
        {
            m_ObjBackupOption.StopBackgroundworker();
        }
    }
}
