/*
 * Exports mails read from a mailbox as EML, PST, MBOX, MSG or PDF output, one mail per AddItem
 * call. IntializeWriter or CreateBackupFile must run first. It records the export type and, for
 * every type except EML, finds a writer assembly through an encrypted XML list, creates its
 * factory class by reflection and keeps the returned IWriter. AddItem names each mail by the
 * selected naming convention, keeps paths under length limits, then hands the mail to that writer
 * or, for EML, moves the saved .eml file into place itself. Outcomes come back through events, and
 * the running total lives in the static Constants.m_MailCount.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using MailBackup.Common;

namespace MailBackup.Model
{
    /// <summary>
    /// One instance holds one writer and one export type at a time. A second CreateBackupFile call
    /// overwrites m_objWriter and m_ExportType, so items added afterwards go to the new writer.
    /// </summary>
    class WritingManager
    {
        #region Private Member(s)

        /// <summary>
        /// Writer for the current export type. It is set only by CreateBackupFile and stays null
        /// for EML or when creation fails. AddItems and ReleaseWriter test it for null; AddItem and
        /// AddFolder rely on their catch blocks instead.
        /// </summary>
        private IWriter m_objWriter;
        // EML has no writer to initialise, so it is the type until CreateBackupFile sets another.
        private Common.ExportType m_ExportType = Common.ExportType.EML;
        /// <summary>
        /// Folders searched by id in GetFolderItem to find the Folder object a writer needs. The
        /// parameterless constructor leaves it null, and every lookup then returns null.
        /// </summary>
        private List<Folder> m_LstFolders;
        /// <summary>
        /// Read once, when CreateWriterObject builds the writer parameters: true asks the writer
        /// for APPEND mode, false for CREATE. Set it before IntializeWriter or CreateBackupFile;
        /// changing it later has no effect on an existing writer.
        /// </summary>
        public bool m_isResume;
        #endregion

        #region Event Declaration

        /// <summary>
        /// Carries the boxed int value of Constants.m_MailCount after each counted mail. For EML it
        /// is also raised when the move fails, with the count unchanged.
        /// </summary>
        internal delegate void ItemFound(object p_Obj);
        internal event ItemFound onItemFound;

        /// <summary>
        /// Raised when a file ends up under a different path than first planned. Sources are writer
        /// notices for MSG and PDF, GetShortFilePathIfExceedsLongPath, and the relocation branch in
        /// ConvertMailToEml.
        /// </summary>
        internal delegate void FileNameChanged(ExportFileInfo p_ObjExportInfo);
        internal event FileNameChanged eFileNameChanged;

        /// <summary>
        /// Raised once per mail this class counts as written, and also for every success the writer
        /// reports itself through OnExportSuccess.
        /// </summary>
        internal delegate void ItemExportSuccess(ItemInfo p_ObjItemInfo);
        internal event ItemExportSuccess onItemExportSuccess;

        /// <summary>
        /// Raised for writer-reported failures and for EML moves that throw. A PST, MBOX, MSG or
        /// PDF AddItem call that merely returns false raises nothing here.
        /// </summary>
        internal delegate void ItemExportFailure(ItemInfo p_ObjItemInfo);
        internal event ItemExportFailure onItemExportFailure;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Leaves the folder list null. GetFolderItem therefore finds no folder, and the shared
        /// mail counter keeps whatever value it already had.
        /// </summary>
        internal WritingManager()
        {
            this.m_objWriter = null;
            this.m_LstFolders = null;
            m_isResume = false;
        }

        /// <summary>
        /// Seeds the static Constants.m_MailCount with lastEmailCount, so a resumed run keeps
        /// counting from the earlier total. For example, 120 makes the first new success report
        /// 121. The folder list is kept by reference, not copied.
        /// </summary>
        internal WritingManager(List<Folder> p_LstFolders, int lastEmailCount)
        {
            this.m_objWriter = null;
            this.m_LstFolders = null;
            m_isResume = false;
            Constants.m_MailCount = lastEmailCount;
            m_LstFolders = p_LstFolders;
        }
        #endregion

        #region  Private Method(s)

        /// <summary>
        /// Forwards the writer's rename notice to this class's subscribers. A handler exception is
        /// logged here rather than thrown back into the writer.
        /// </summary>
        private void Writer_onExportFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            try
            {
                if (eFileNameChanged != null)
                    this.eFileNameChanged(p_objEptFileInfo);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "Writer_onExportFileNameChanged", ex);
            }
        }

        /// <summary>
        /// Picks and builds the writer for p_ExportType, writing to p_strDestPath. For PST, MSG,
        /// MBOX and PDF it looks up the assembly name with GetClassNameFromWriterXMLFile, resolves
        /// it beside the running assembly, creates the writer through CreateWriterObject and
        /// subscribes to its events. EML needs no writer. Any failure is logged, and m_objWriter is
        /// left unset.
        /// </summary>
        public bool CreateBackupFile(Common.ExportType p_ExportType, string p_strDestPath)
        {
            bool result = false;
            string strPath = string.Empty;
            string strWriterDllPath = string.Empty;
            // Reset on every call, so a true value left by an earlier PST setup does not carry
            // over to another format or to the REDEWriter branch.
            Constants.IsAspose = false;
            try
            {
                // Stored before any writer is built, so AddItem takes this format's branch even
                // when building the writer below fails.
                this.m_ExportType = p_ExportType;
                switch (p_ExportType)
                {
                    case Common.ExportType.PST:
                        XmlDocument doc = null;
                        XmlNode node = null;
                        try
                        {
                            // Without COM (Mono) the probe throws: there is no Outlook then.
                            Type officeType = null;
                            try { officeType = Type.GetTypeFromProgID("Outlook.Application"); } catch (NotImplementedException) { }
                            doc = new XmlDocument();
                            // The file at OutlookMustXMLFilePath must exist and contain an
                            // OutlookMustValue element with a Value attribute of "true" or "false"
                            // in any case. Otherwise an exception jumps to the inner catch: no PST
                            // writer is set and IsAspose stays false.
                            doc.Load(Constants.OutlookMustXMLFilePath);
                            node = doc.SelectSingleNode("//OutlookMustValue");
                            bool isbool = Convert.ToBoolean(node.Attributes["Value"].Value);
                            // REDEWriter is chosen only when the Outlook.Application ProgID
                            // resolves and the config value is true; either condition failing
                            // selects PSTWriter.
                            if ((officeType != null && isbool))
                            {
                                GetClassNameFromWriterXMLFile(Constants.WriterName.REDEWriter, out strPath, out strWriterDllPath);
                                MessageConst.m_ExceptionLogger.LogError("WritingManager", "CreateBackupFile", "**************** With Rede *************");
                            }
                            else
                            {
                                GetClassNameFromWriterXMLFile(Constants.WriterName.PSTWriter, out strPath, out strWriterDllPath);
                                MessageConst.m_ExceptionLogger.LogError("WritingManager", "CreateBackupFile", "**************** With Aspo *************");
                                // This is the only place the flag becomes true, marking that the
                                // PSTWriter branch was taken.
                                Constants.IsAspose = true;
                            }

                            // The XML supplies a file name relative to the folder of the running
                            // assembly. When no matching entry exists the name is empty, the path
                            // becomes just that folder plus a backslash, and loading returns null.
                            strWriterDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllPath;
                            IWriter objWriter_ = (IWriter)this.CreateWriterObject(p_ExportType, strWriterDllPath, p_strDestPath);
                            if (objWriter_ == null)
                            {
                                MessageConst.m_ExceptionLogger.LogError("WritingManager", "CreateBackupFile", "Writer Object Unable To Initialsise...\n" + strWriterDllPath);
                            }
                            else
                            {
                                this.m_objWriter = objWriter_;
                                // PST subscribes only to success and failure. Unlike MSG and PDF
                                // it does not forward file-name changes.
                                this.m_objWriter.OnExportFailure += new ExportFailure(M_objWriter_OnExportFailure);
                                this.m_objWriter.OnExportSuccess += new ExportSuccess(M_objWriter_OnExportSuccess);
                            }

                        }
                        catch (Exception ex)
                        {
                            MessageConst.m_ExceptionLogger.LogError("WritingManager", "CreateBackupFile", "====Selection of writer .dll ", ex);
                        }
                        finally
                        {
                            doc = null;
                            node = null;
                        }
                        break;

                    case Common.ExportType.MBOX:
                        // For MBOX, MSG and PDF the writer is not checked for null. If creation
                        // fails, the first event subscription throws, and the outer catch logs it
                        // and returns false with m_objWriter unset.
                        GetClassNameFromWriterXMLFile(Constants.WriterName.MBOXWriter, out strPath, out strWriterDllPath);
                        strWriterDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllPath;
                        IWriter objWriter = (IWriter)this.CreateWriterObject(p_ExportType, strWriterDllPath, p_strDestPath);
                        this.m_objWriter = objWriter;
                        this.m_objWriter.OnExportFailure += new ExportFailure(M_objWriter_OnExportFailure);
                        this.m_objWriter.OnExportSuccess += new ExportSuccess(M_objWriter_OnExportSuccess);
                        break;

                    // EML output needs no writer: AddItem moves each mail's saved .eml file itself
                    // through ConvertMailToEml.
                    case Common.ExportType.EML:
                        break;

                    case Common.ExportType.MSG:
                        // General MSG Writer.
                        GetClassNameFromWriterXMLFile(Constants.WriterName.MSGWriter, out strPath, out strWriterDllPath);
                        strWriterDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllPath;
                        IWriter objMSGWriter = (IWriter)this.CreateWriterObject(p_ExportType, strWriterDllPath, p_strDestPath);
                        this.m_objWriter = objMSGWriter;
                        // MSG writers may rename files, so their rename notices are relayed to
                        // eFileNameChanged subscribers.
                        this.m_objWriter.onExportFileNameChanged += new ExportFileNameChanged(Writer_onExportFileNameChanged);

                        this.m_objWriter.OnExportFailure += new ExportFailure(M_objWriter_OnExportFailure);
                        this.m_objWriter.OnExportSuccess += new ExportSuccess(M_objWriter_OnExportSuccess);
                        break;

                    case Common.ExportType.PDF:
                        // General PDF
                        GetClassNameFromWriterXMLFile(Constants.WriterName.PDFWriter, out strPath, out strWriterDllPath);
                        strWriterDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllPath;
                        IWriter objPDFWriter = (IWriter)this.CreateWriterObject(p_ExportType, strWriterDllPath, p_strDestPath);
                        // PDF uses the same wiring as MSG, including the rename relay.
                        this.m_objWriter = objPDFWriter;
                        this.m_objWriter.onExportFileNameChanged += new ExportFileNameChanged(Writer_onExportFileNameChanged);

                        this.m_objWriter.OnExportFailure += new ExportFailure(M_objWriter_OnExportFailure);
                        this.m_objWriter.OnExportSuccess += new ExportSuccess(M_objWriter_OnExportSuccess);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Covers failures outside the PST block, such as the null-writer subscription in
                // the MBOX, MSG and PDF cases.
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "CreateBackupFile", ex);
                return false;
            }
            finally
            {
                strWriterDllPath = null;
            }

            return result;
        }



        /// <summary>
        /// Routes a success reported by the writer itself to the same onItemExportSuccess event
        /// that AddSuccessCount uses.
        /// </summary>
        private void M_objWriter_OnExportSuccess(ItemInfo p_objItemInfo)
        {
            try
            {
                this.AddItemExportSuccess(p_objItemInfo);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", " M_objWriter_OnExportSuccess ", ex);

            }
        }

        /// <summary>
        /// Passes writer-reported failures straight through to onItemExportFailure, if anyone
        /// subscribed.
        /// </summary>
        private void M_objWriter_OnExportFailure(ItemInfo p_objItemInfo)
        {
            try
            {
                if (this.onItemExportFailure != null)
                {
                    onItemExportFailure(p_objItemInfo);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", " M_objWriter_OnExportFailure ", ex);
            }
        }

        /// <summary>
        /// Returns the PST size cap in gigabytes for the installed Outlook version: 2 for 2000 and
        /// 2002, 20 for 2003 and 2007, 45 for 2010, 2013 and 2016. CreateWriterObject turns this
        /// into a byte limit.
        /// </summary>
        public int GetMaxPstSize()
        {

            // 18 survives only when GetOutlookVersion returns a year that none of the cases below
            // lists.
            int MaxPSTFileSize = 18;
            try
            {
                int ol = GetOutlookVersion();
                switch (ol)
                {
                    case 2000:
                        MaxPSTFileSize = 2;
                        break;
                    case 2002:
                        MaxPSTFileSize = 2; ;
                        break;
                    case 2003:
                        MaxPSTFileSize = 20;
                        break;
                    case 2007:
                        MaxPSTFileSize = 20;
                        break;
                    case 2010:
                        MaxPSTFileSize = 45;
                        break;
                    case 2013:
                        MaxPSTFileSize = 45;
                        break;
                    case 2016:
                        MaxPSTFileSize = 45;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "GetMaxPstSize", ex);
            }
            finally
            {

            }
            return MaxPSTFileSize;
        }

        /// <summary>
        /// Maps the Outlook.Application CurVer registry entry to a release year. Version numbers 9,
        /// 10, 11, 12, 14, 15 and 16 give 2000, 2002, 2003, 2007, 2010, 2013 and 2016.
        /// </summary>
        internal int GetOutlookVersion()
        {
            Microsoft.Win32.RegistryKey subKey = null;
            try
            {
                // Opened read-only under HKEY_CLASSES_ROOT. A missing key gives null and falls
                // through to the 2000 result.
                subKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Outlook.Application\CurVer", false);
                if (subKey != null)
                {
                    // The empty name reads the key's default value. When that value is absent,
                    // "Outlook.Application.9" is used, which maps to 2000.
                    string Version = subKey.GetValue("", "Outlook.Application.9").ToString();
                    subKey.Close();
                    // Only the text after the last dot is compared. For example,
                    // "Outlook.Application.16" leaves "16", which returns 2016.
                    int index = Version.LastIndexOf(".");
                    if (index >= 0)
                    {
                        Version = Version.Remove(0, index + 1);
                        if (Version.Equals("9"))
                        {
                            return 2000;
                        }
                        else if (Version.Equals("10"))
                        {
                            return 2002;
                        }
                        else if (Version.Equals("11"))
                        {
                            return 2003;
                        }
                        else if (Version.Equals("12"))
                        {
                            return 2007;
                        }
                        else if (Version.Equals("14"))
                        {
                            return 2010;
                        }

                        else if (Version.Equals("15"))
                        {
                            return 2013;
                        }
                        else if (Version.Equals("16"))
                        {
                            return 2016;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Closes the key if the failure came after it was opened, then falls through to
                // the 2000 result.
                if (subKey != null)
                    subKey.Close();
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "GetOutlookVersion", ex);
            }
            // Reached for a missing key, a value with no dot, an unlisted number such as 13, or
            // any exception.
            return 2000;
        }

        /// <summary>
        /// Looks up the writer entry named p_WriterName in the encrypted writer XML and returns its
        /// ClassName and Dll attributes. Both outputs stay empty when the file is missing, decrypts
        /// to nothing, fails to parse or has no matching entry.
        /// </summary>
        private void GetClassNameFromWriterXMLFile(string p_WriterName, out string p_FactoryClassName, out string p_DllName)
        {
            p_FactoryClassName = string.Empty;
            p_DllName = string.Empty;
            FileProtection obFileInfo = null;
            XmlDocument doc = null;
            XmlNodeList nodes = null;
            try
            {
                if (System.IO.File.Exists(Constants.WriterXmlFilePath))
                {
                    obFileInfo = new FileProtection();
                    // The file on disk is encrypted, so FileProtection decrypts it to XML text
                    // first; an empty result skips parsing.
                    string strXmlFileData = obFileInfo.DecryptXMLFile(Constants.WriterXmlFilePath);

                    if (!string.IsNullOrEmpty(strXmlFileData))
                    {
                        doc = new XmlDocument();
                        doc.LoadXml(strXmlFileData);

                        nodes = doc.GetElementsByTagName(Constants.WriterXMLTagName);
                        foreach (XmlNode node in nodes)
                        {
                            // An element must carry the Name, Dll and ClassName attributes
                            // together; an element missing any one of them is skipped.
                            if (node != null
                                && node.Name.ToLower() == Constants.WriterXMLTagName.ToLower()
                                && node.Attributes[Constants.RdrWriXMlAttributes.Name] != null
                                && node.Attributes[Constants.RdrWriXMlAttributes.Dll] != null
                                && node.Attributes[Constants.RdrWriXMlAttributes.ClassName] != null)
                            {
                                // Names are compared case-insensitively, and the first matching
                                // element wins because of the break.
                                if (node.Attributes[Constants.RdrWriXMlAttributes.Name].Value.ToLower() == p_WriterName.ToLower())
                                {
                                    p_FactoryClassName = node.Attributes[Constants.RdrWriXMlAttributes.ClassName].Value;
                                    p_DllName = node.Attributes[Constants.RdrWriXMlAttributes.Dll].Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "GetClassNameFromWriterXMLFile", ex);
            }
            finally
            {
                obFileInfo = null;
                doc = null;
                nodes = null;
            }
        }

        /// <summary>
        /// Builds the CreateWriterParams for the writer factory, with mode, destination path and,
        /// for PST, a byte size limit. It then asks LoadDllFromPathUsingReflection to create the
        /// writer. Returns null on any failure.
        /// </summary>
        private object CreateWriterObject(Common.ExportType p_ExportType, string p_strDllFullPathToLoad, string p_strDestPath)
        {
            object[] objParams = null;
            object objReturnValue = null;
            try
            {
                objParams = new object[1];
                TORTEZA.Writer.SysWriterCommon.CreateWriterParams oCreateWriterParam = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();

                // Resume appends to existing output; otherwise the writer creates new output.
                if (m_isResume)
                    oCreateWriterParam.objMode = TORTEZA.Writer.SysWriterCommon.Mode.APPEND;
                else
                    oCreateWriterParam.objMode = TORTEZA.Writer.SysWriterCommon.Mode.CREATE;

                oCreateWriterParam.p_strPath = p_strDestPath;
                if (p_ExportType == Common.ExportType.PST)
                {
                    long MaxPSTFileSize = GetMaxPstSize();
                    oCreateWriterParam.SizeLimit = 19; //gb
                    long PSTFixedSize = 104857600;  //bytes 100 MB = 104857600
                    // Gigabytes become bytes minus a 100 MB reserve. For 45 GB: 45 × 1073741824 =
                    // 48318382080, minus 104857600 gives 48213524480. For 2 GB the limit is
                    // 2042626048. The long type keeps this product from overflowing.
                    oCreateWriterParam.SizeLimit = MaxPSTFileSize * 1024 * 1024 * 1024 - PSTFixedSize; ;
                }

                // One element only, so the factory's CreateInstance must take exactly one
                // CreateWriterParams argument to be found by process.
                objParams[0] = oCreateWriterParam;
                objReturnValue = this.LoadDllFromPathUsingReflection(p_strDllFullPathToLoad, objParams);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "CreateWriterObject", ex);
            }

            return objReturnValue;
        }

        /// <summary>
        /// Loads the assembly at the given path and creates the writer through the first class that
        /// qualifies as a writer factory. Returns null when the file is missing, no class
        /// qualifies, or loading or creation fails.
        /// </summary>
        private object LoadDllFromPathUsingReflection(string p_strDLLFullPathToLoad, object[] p_objParams)
        {
            Assembly objAssembly = null;
            string strFactoryClassName = string.Empty;
            object objReturnValue = null;
            try
            {

                // A missing file returns null without logging, so only the caller's null check
                // reveals it.
                if (!File.Exists(p_strDLLFullPathToLoad))
                {
                    return null;
                }
                objAssembly = Assembly.LoadFrom(p_strDLLFullPathToLoad);
                //Get the type of the class to create from this assembly(.dll)
                Type[] objAllTypes = objAssembly.GetTypes();
                foreach (Type obj in objAllTypes)
                {
                    if (obj.IsInterface == false)
                    {
                        //Make sure this is a class
                        if (obj.IsClass == true)
                        {
                            // A class qualifies when some ancestor is named IWriterFactory and its
                            // direct base class is abstract. Only the first such class in GetTypes
                            // order is used.
                            if (this.checkBaseType(obj) == true)
                            {
                                //makesure it is inherited from writer
                                if (null != obj.BaseType && obj.BaseType.IsAbstract)
                                {
                                    objReturnValue = this.process(obj, "CreateInstance", p_objParams);
                                    return objReturnValue;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "LoadDllFromPathUsingReflection", ex);
            }
            return objReturnValue;
        }

        /// <summary>
        /// Creates an instance of p_Type with its public parameterless constructor, then calls its
        /// public method p_MethodName, matched exactly by the runtime types of the arguments.
        /// Returns whatever that call returns, or null if any step fails.
        /// </summary>
        private object process(Type p_Type, string p_MethodName, object[] p_ParameterForMethod)
        {
            Type[] arrType = null;
            MethodInfo objMethodInfo = null;
            ConstructorInfo objConstructorInfo = null;

            Type objClassType = null;

            object objTempObject = null;
            object objReturnValue = null;
            int intCounter = 0; //to keep track of the type being added to array

            try
            {
                objClassType = p_Type;

                // GetUpperBound(0) + 1 is the array length: one slot per argument.
                arrType = new Type[p_ParameterForMethod.GetUpperBound(0) + 1];
                foreach (object obj in p_ParameterForMethod)
                {
                    try
                    {
                        // A null argument leaves its slot null. GetMethod then throws on the null
                        // type, and the outer catch returns null.
                        if (null != obj)
                            arrType[intCounter] = obj.GetType();
                        intCounter++;
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("WritingManager", "process", ex);
                    }

                }

                // The method must be public, and its parameter types must equal the arguments'
                // runtime types.
                objMethodInfo = objClassType.GetMethod(p_MethodName, arrType);

                objConstructorInfo = objClassType.GetConstructor(Type.EmptyTypes);

                // Without a public parameterless constructor objConstructorInfo is null, this line
                // throws, and null is returned.
                objTempObject = objConstructorInfo.Invoke(null);

                // Invoked on the fresh instance; a static method would ignore it.
                objReturnValue = objMethodInfo.Invoke(objTempObject, p_ParameterForMethod);

            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "process", ex);
            }
            finally
            {
                objMethodInfo = null;

                objConstructorInfo = null;

                objTempObject = null;

                objClassType = null;

                arrType = null;
            }
            return objReturnValue;
        }

        /// <summary>
        /// Walks up the base-class chain and returns true once a base class named exactly
        /// IWriterFactory is found; namespace is not checked. For example, with Writer : MidWriter
        /// : IWriterFactory, the check of Writer recurses into MidWriter and then succeeds.
        /// </summary>
        private bool checkBaseType(Type p_type)
        {

            try
            {
                if (null != p_type)
                {
                    if (null != p_type.BaseType)
                    {
                        // The walk ends with false at object, compared case-insensitively by name.
                        if (p_type.BaseType.Name.ToLower().CompareTo("object") != 0)
                        {
                            if (p_type.BaseType.Name.CompareTo("IWriterFactory") == 0)
                                return true;
                            else
                                return checkBaseType(p_type.BaseType);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "checkBaseType", ex);
            }
            return false;
        }



        /// <summary>
        /// Makes sure the Temp folder beside the running assembly exists, works out the writer's
        /// target path and calls CreateBackupFile for every type except EML. Errors are logged, not
        /// thrown.
        /// </summary>
        internal void IntializeWriter(string p_strDestPathWithUser, Common.ExportType p_ExportType, string p_strUserName, string p_strDestPath)
        {
            string p_strPath = string.Empty;
            try
            {
                // PDF export later passes this folder to the writer as TempStorageFolderPath, so
                // it must exist before any PDF item is added.
                string cp_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Temp\\";
                if (!System.IO.Directory.Exists(cp_path))
                    System.IO.Directory.CreateDirectory(cp_path);
                try
                {
                    if (p_ExportType.Equals(Common.ExportType.PST))
                    {
                        p_strPath = p_strDestPathWithUser + "\\" + p_strUserName + "." + p_ExportType.ToString().ToLower();
                    }
                    if (p_ExportType.Equals(Common.ExportType.MBOX))
                        p_strPath = p_strDestPathWithUser + "\\" + p_strUserName + "." + p_ExportType.ToString().ToLower();

                    if (p_ExportType.Equals(Common.ExportType.PDF))
                        p_strPath = p_strDestPathWithUser + "\\" + p_strUserName + "." + p_ExportType.ToString().ToLower();

                    // MSG gets the caller's p_strDestPath unchanged instead of a per-user file
                    // name.
                    if (p_ExportType.Equals(Common.ExportType.MSG))
                        p_strPath = p_strDestPath;
                    p_strDestPathWithUser = p_strPath;

                    if (p_ExportType != Common.ExportType.EML)
                        CreateBackupFile(p_ExportType, p_strPath);
                }
                catch (Exception ex)
                {
                    MessageConst.m_ExceptionLogger.LogError("WritingManager", "IntializeWriter", ex);
                }


            }

            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "IntializeWriter", ex);
            }


        }

        /// <summary>
        /// Returns DestinationFilePath unchanged unless it is longer than 242 characters. A longer
        /// path is rebuilt under ShortFolderPath\CDTPL, or under the file's own folder when
        /// ShortFolderPath is empty. The name is trimmed until the path fits, a free name is
        /// chosen, and eFileNameChanged is raised with the old and new paths.
        /// </summary>
        internal string GetShortFilePathIfExceedsLongPath(string ShortFolderPath, string DestinationFilePath)
        {
            bool FilePathExceedsLongestFilePathLength = false;
            string DestinationEMLFilePath = DestinationFilePath;
            string strFileName = null;
            string extension = null;

            int allowedlength = 242;
            try
            {
                if (!string.IsNullOrEmpty(DestinationEMLFilePath))
                {
                    strFileName = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('\\') + 1);
                    strFileName = strFileName.Substring(0, strFileName.LastIndexOf('.'));
                    // The name must contain a dot. Without one, the Substring call above throws
                    // and the original path is returned unchanged.
                    extension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                    if (DestinationFilePath.Length > allowedlength)
                    {
                        FilePathExceedsLongestFilePathLength = true;
                    }
                    if (FilePathExceedsLongestFilePathLength)
                    {
                        ExportFileInfo objExportInfo = new ExportFileInfo();
                        objExportInfo.OriginalFileName = DestinationFilePath;
                        if (string.IsNullOrEmpty(ShortFolderPath))
                        {
                            ShortFolderPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf('\\'));
                        }
                        else
                        {
                            // The CDTPL subfolder is created on first use; both branches end with
                            // ShortFolderPath pointing at it.
                            if (!Directory.Exists(ShortFolderPath.TrimEnd('\\') + "\\CDTPL"))
                            {
                                Directory.CreateDirectory(ShortFolderPath.TrimEnd('\\') + "\\CDTPL");
                                ShortFolderPath = ShortFolderPath.TrimEnd('\\') + "\\CDTPL";

                            }
                            else
                            {
                                ShortFolderPath = ShortFolderPath.TrimEnd('\\') + "\\CDTPL";
                            }
                        }

                        DestinationEMLFilePath = ShortFolderPath.TrimEnd('\\') + "\\" + strFileName;
                        int fileNameLength = strFileName.Length;

                        if (DestinationEMLFilePath.Length > allowedlength)
                        {
                            // Drops one character from the end of the name at a time. For a
                            // 300-character name under D:\Out\CDTPL\ (13 characters), the loop
                            // stops at 229 characters, when the path reaches 242. The name is
                            // never cut below one character.
                            while (DestinationEMLFilePath.Length > allowedlength)
                            {
                                if (fileNameLength == 1)
                                {
                                    break;
                                }

                                DestinationEMLFilePath = ShortFolderPath.TrimEnd('\\') + "\\" + strFileName.Substring(0, fileNameLength - 1);
                                fileNameLength--;
                            }
                        }
                        // The extension is added after trimming, so the result can exceed 242 by
                        // its length; the example above ends at 246.
                        DestinationEMLFilePath += extension;
                        // A name already taken by a file or folder gets a numbered suffix.
                        DestinationEMLFilePath = getNewFileSequence(DestinationEMLFilePath);
                        objExportInfo.ChangedFileName = DestinationEMLFilePath;

                        if (this.eFileNameChanged != null)
                            this.eFileNameChanged(objExportInfo);
                    }
                    else
                    {
                        DestinationEMLFilePath = DestinationFilePath;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "GetShortFilePathIfExceedsLongPath", ex);
            }
            return DestinationEMLFilePath;
        }
        /// <summary>
        /// Writes one mail to the current export type. p_ItemObj must be a Mail; any other type
        /// throws and is only logged. Names, folders and counters are handled per format. A mail
        /// counts as written only when the writer's AddItem returns true, or, for EML, when the
        /// file move succeeds.
        /// </summary>
        internal void AddItem(object p_ItemObj, string p_strDestPathWithUser)
        {
            string path = string.Empty;

            try
            {

                Mail objMail = (Mail)p_ItemObj;
                // Removes the \[Gmail] segment from the folder path, so mail from those folders
                // lands one level higher in the output tree.
                if (objMail.m_strFolderPath.Contains("[Gmail]"))
                {
                    string updatedPath = objMail.m_strFolderPath.Replace("\\[Gmail]", "");
                    updatedPath.Trim(' ');
                    objMail.m_strFolderPath = updatedPath;
                }
                // Replaces backslashes in the subject, so a subject used in a file name cannot add
                // folder levels.
                if (objMail.Subject.Contains("\\"))
                {
                    objMail.Subject = objMail.Subject.Replace("\\", "_");
                }
                // For PST, MBOX and PDF the stored .eml path is blanked before the mail goes to
                // the writer; EML and MSG keep it.
                if (!string.IsNullOrEmpty(objMail.m_strEMLFilePath))
                {
                    if (!m_ExportType.ToString().Equals("EML"))
                    {
                        if (!m_ExportType.ToString().Equals("MSG"))
                            objMail.m_strEMLFilePath = "";
                    }
                }

                
                CreateParams objCreateParam = null;
                switch (this.m_ExportType)
                {
                    case Common.ExportType.EML:
                        // EML bypasses the writer: ConvertMailToEml moves the file and raises the
                        // events itself.
                        ConvertMailToEml(objMail, p_strDestPathWithUser);
                        break;

                    case Common.ExportType.PST:
                        MessageConst.m_ExceptionLogger.LogError("WritingManager", "AddItem", "Inside if of success");
                        objCreateParam = new CreateParams();
                        objCreateParam.objGenericMsgItem = (GenericMessageItem)objMail;
                        objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject;
                        // The output folder mirrors the mail's folder path under the user
                        // destination, with its leading backslash removed.
                        objCreateParam.DestinationFolderPath = p_strDestPathWithUser + "\\" + objMail.m_strFolderPath.TrimStart('\\');
                        objCreateParam.ShortFolderPath = p_strDestPathWithUser;
                        // Tells the writer to keep going when the disk fills; the exact behaviour
                        // is up to the writer.
                        m_objWriter.DiskFullContinue = true;
                        // A folder id missing from m_LstFolders passes null as the folder to the
                        // writer.
                        if (this.m_objWriter.AddItem(GetFolderItem(objMail.m_objMailID.m_objFolderID), objCreateParam))
                        {
                            // Count, success event and progress event happen only when the writer
                            // returns true.
                            Constants.m_MailCount = Constants.m_MailCount + 1;
                            AddSuccessCount(objCreateParam.DestinationFolderPath, objMail);
                            if (this.onItemFound != null)
                                onItemFound(Constants.m_MailCount);
                        }
                        try
                        {
                            // Removes the temporary .eml copy; any exception from the delete is
                            // ignored.
                            File.Delete(objMail.m_strEMLFilePath);  // Deltion of saved emls to reduce system load
                        }
                        catch { }
                        break;

                    case Common.ExportType.MBOX:
                        objCreateParam = new CreateParams();
                        objCreateParam.objGenericMsgItem = (GenericMessageItem)objMail;
                        objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject;
                        objCreateParam.DestinationFolderPath = p_strDestPathWithUser + "\\" + objMail.m_strFolderPath.TrimStart('\\');
                        objCreateParam.ShortFolderPath = p_strDestPathWithUser;
                        Folder folderMbox = this.GetFolderItem(objMail.m_objMailID.m_objFolderID);
                        // The Folder object comes from the shared list, so this path change stays
                        // on it for later mails from the same folder. A null folder throws here,
                        // and the mail is skipped with only a log entry.
                        folderMbox.m_folderPath = objMail.m_strFolderPath;
                        if (m_objWriter.AddItem(folderMbox, objCreateParam))
                        {
                            Constants.m_MailCount = Constants.m_MailCount + 1;
                            AddSuccessCount(objCreateParam.DestinationFolderPath, objMail);
                            if (this.onItemFound != null)
                                onItemFound(Constants.m_MailCount);
                        }
                        try
                        {
                            File.Delete(objMail.m_strEMLFilePath);
                        }
                        catch { }

                        break;
                    case Common.ExportType.MSG:

                        objCreateParam = new CreateParams();
                        m_objWriter.DiskFullContinue = true;
                        // Fills an empty subject so the subject-based names below are never empty.
                        if (string.IsNullOrEmpty(objMail.Subject))
                            objMail.Subject = "no subject";
                        // The folder path is cleaned segment by segment before it becomes part of
                        // the MSG output path.
                        string strDestPath = RemoveInvalidChar(objMail.m_strFolderPath);
                        objCreateParam.objGenericMsgItem = (GenericMessageItem)objMail;


                        // Naming conventions 1 to 12 join subject, sender and parts of SentOn,
                        // without zero padding. For example, convention 1 with subject "Quarterly
                        // report" sent on 5 March 2021 gives "Quarterly report_5_3_2021".
                        if (Common.Common.Naming_Convention == 1)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            // The full MSG path is 245 characters or more. The subject is cut to
                            // its first 8 characters plus "...", giving "Quarterl..._5_3_2021" for
                            // the example above, while the other parts are kept.
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = sub + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 2)
                        {
                            // Convention 2 puts the sender first and orders the date as year,
                            // month, day.
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + objMail.Subject + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + sub + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 3)
                        {
                            // Conventions 3 and 4 join the year or day directly to the sender with
                            // no separator. For example, "5_3_2021<sender>_Hi".
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 4)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 5)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.Subject + "_" + objMail.SenderEmailAddress;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + sub + "_" + objMail.SenderEmailAddress;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 6)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 7)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = sub + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 8)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + objMail.Subject + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + sub + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 9)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + sub;
                            }

                        }
                        else if (Common.Common.Naming_Convention == 10)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 11)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.Subject + "_" + objMail.SenderEmailAddress;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + sub + "_" + objMail.SenderEmailAddress;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 12)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".msg";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 13)
                        {
                            // Convention 13 uses the mail's own MD5 when it is set. Otherwise it
                            // hashes the UTF-8 subject, and the 16 hash bytes become 32 lowercase
                            // hex characters. No length test follows, since that name has a fixed
                            // length.
                            if (objMail.MD5 == null || objMail.MD5 == "")
                            {
                                // md5 hash generation
                                byte[] hash;
                                using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                                {
                                    hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(objMail.Subject));
                                }
                                StringBuilder builder = new StringBuilder();
                                for (int i = 0; i < hash.Length; i++)
                                {
                                    builder.Append(hash[i].ToString("x2"));
                                }
                                objCreateParam.DestinationFileNameWithoutExtension = builder.ToString();
                            }
                            else
                            {
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.MD5;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 14)
                        {
                            // Convention 14 names the file from sender, To and CC. Colons and
                            // backslashes become underscores, then any other invalid characters
                            // are cleaned.
                            string toEmail = RemoveInvalidChar(objMail.To.Replace(':', '_').Replace('\\', '_'));
                            string ccEmail = RemoveInvalidChar(objMail.CC.Replace(':', '_').Replace('\\', '_'));
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + toEmail + "_" + ccEmail;
                            toEmail = null;
                            ccEmail = null;
                        }
                        else if (Common.Common.Naming_Convention == 15)
                        {
                            // Convention 15 uses the shared static counter, incremented first. So
                            // a counter at 0 names this file "1", and the numbering continues
                            // across all calls.
                            Common.Common.AutoIncrement++;
                            objCreateParam.DestinationFileNameWithoutExtension = Common.Common.AutoIncrement.ToString();
                        }
                        else
                        {
                            // Any other convention value, including 0, uses the subject alone.
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject;
                        }

                        objCreateParam.DestinationFolderPath = p_strDestPathWithUser + "\\" + strDestPath.TrimStart('\\');
                        objCreateParam.ShortFolderPath = p_strDestPathWithUser;
                        try
                        {
                            // Directory creation errors are ignored, and the writer's AddItem then
                            // faces the missing folder itself.
                            if (!Directory.Exists(objCreateParam.DestinationFolderPath))
                            {
                                Directory.CreateDirectory(objCreateParam.DestinationFolderPath);
                            }
                        }
                        catch
                        {

                        }
                        if (m_objWriter.AddItem(GetFolderItem(objMail.m_objMailID.m_objFolderID), objCreateParam))
                        {
                            Constants.m_MailCount = Constants.m_MailCount + 1;
                            AddSuccessCount(objCreateParam.DestinationFolderPath, objMail);
                            if (this.onItemFound != null)
                                onItemFound(Constants.m_MailCount);
                        }
                        try
                        {
                            File.Delete(objMail.m_strEMLFilePath); // Deltion of saved emls to reduce system load
                        }
                        catch { }
                        break;

                    case Common.ExportType.PDF:
                        objCreateParam = new CreateParams();
                        objCreateParam.objGenericMsgItem = (GenericMessageItem)objMail;
                        // fpath is the parent directory of the user destination. It is used only
                        // inside the 245-character tests below.
                        string fpath = Path.GetDirectoryName(p_strDestPathWithUser);

                        // PDF naming repeats the MSG conventions with a .pdf extension. The names
                        // must match those built again below for the attachment folder.
                        if (Common.Common.Naming_Convention == 1)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = sub + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 2)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + objMail.Subject + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + sub + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 3)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 4)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 5)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.Subject + "_" + objMail.SenderEmailAddress;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + sub + "_" + objMail.SenderEmailAddress;

                            }
                        }
                        else if (Common.Common.Naming_Convention == 6)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 7)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = sub + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 8)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + objMail.Subject + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + sub + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();
                            }
                        }
                        else if (Common.Common.Naming_Convention == 9)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 10)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 11)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.Subject + "_" + objMail.SenderEmailAddress;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";

                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + sub + "_" + objMail.SenderEmailAddress;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 12)
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.Subject;

                            string pathUpdated = p_strDestPathWithUser + "\\" + fpath.TrimStart('\\') + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                            if (pathUpdated.Length >= 245)
                            {
                                string sub = objMail.Subject.Substring(0, Math.Min(8, objMail.Subject.Length));
                                sub = sub + "...";
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + sub;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 13)
                        {
                            if (objMail.MD5 == null || objMail.MD5 == "")
                            {
                                // md5 hash generation
                                byte[] hash;
                                using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                                {
                                    hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(objMail.Subject));
                                }
                                StringBuilder builder = new StringBuilder();
                                for (int i = 0; i < hash.Length; i++)
                                {
                                    builder.Append(hash[i].ToString("x2"));
                                }
                                objCreateParam.DestinationFileNameWithoutExtension = builder.ToString();
                            }
                            else
                            {
                                objCreateParam.DestinationFileNameWithoutExtension = objMail.MD5;
                            }
                        }
                        else if (Common.Common.Naming_Convention == 14)
                        {
                            string toEmail = RemoveInvalidChar(objMail.To.Replace(':', '_').Replace('\\', '_'));
                            string ccEmail = RemoveInvalidChar(objMail.CC.Replace(':', '_').Replace('\\', '_'));
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.SenderEmailAddress + "_" + toEmail + "_" + ccEmail;
                            toEmail = null;
                            ccEmail = null;
                        }
                        else if (Common.Common.Naming_Convention == 15)
                        {
                            Common.Common.AutoIncrement++;
                            objCreateParam.DestinationFileNameWithoutExtension = Common.Common.AutoIncrement.ToString();
                        }
                        else
                        {
                            objCreateParam.DestinationFileNameWithoutExtension = objMail.Subject;
                        }
                        // Unlike MSG, the PDF folder uses the mail's folder path without cleaning
                        // invalid characters.
                        objCreateParam.DestinationFolderPath = p_strDestPathWithUser + "\\" + objMail.m_strFolderPath.TrimStart('\\');
                        objCreateParam.ShortFolderPath = p_strDestPathWithUser;

                        // This section is for pdf page settings, Do not make these default values empty
                        // If not set then it will consider default values like Byte() image = null etc.
                        objCreateParam.pdfPageDetails = new TORTEZA.Writer.SysWriterCommon.PDFSettings();
                        objCreateParam.pdfPageDetails.Paper_Size = "Letter";
                        objCreateParam.pdfPageDetails.Top_Margin = "2.0";
                        objCreateParam.pdfPageDetails.Bottom_Margin = "2.0";
                        objCreateParam.pdfPageDetails.Left_Margin = "2.0";
                        objCreateParam.pdfPageDetails.Right_Margin = "2.0";
                        objCreateParam.pdfPageDetails.Paper_Orientation = "Landscape";

                        Folder folderPDF = this.GetFolderItem(objMail.m_objMailID.m_objFolderID);
                        // As with MBOX, this changes the shared Folder object, and a missing
                        // folder throws and skips the mail.
                        folderPDF.m_folderPath = objMail.m_strFolderPath;
                        // This is the Temp folder that IntializeWriter creates.
                        objCreateParam.TempStorageFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Temp\\"; ;

                        string tempFilePath = objCreateParam.DestinationFolderPath + "\\" + objCreateParam.DestinationFileNameWithoutExtension + ".pdf";
                        // When enabled, attachments are written as separate files beside the PDF.
                        // Each mail gets a subfolder named by the same convention as its PDF.
                        if (Common.Common.SaveAttachmentOnDisk)
                        {
                            string attachmentPath = objCreateParam.DestinationFolderPath;
                            string attachmentSubPath;
                            string attachmentDestinationPath;

                            if (Common.Common.Naming_Convention == 1)
                            {
                                attachmentSubPath = objMail.Subject + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString();
                            }
                            else if (Common.Common.Naming_Convention == 2)
                            {
                                attachmentSubPath = objMail.SenderEmailAddress + "_" + objMail.Subject + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString();
                            }
                            else if (Common.Common.Naming_Convention == 3)
                            {
                                attachmentSubPath = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + objMail.SenderEmailAddress + "_" + objMail.Subject;
                            }
                            else if (Common.Common.Naming_Convention == 4)
                            {
                                attachmentSubPath = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + objMail.SenderEmailAddress + "_" + objMail.Subject;
                            }
                            else if (Common.Common.Naming_Convention == 5)
                            {
                                attachmentSubPath = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.Subject + "_" + objMail.SenderEmailAddress;
                            }
                            else if (Common.Common.Naming_Convention == 6)
                            {
                                attachmentSubPath = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.Subject;
                            }
                            else if (Common.Common.Naming_Convention == 7)
                            {
                                attachmentSubPath = objMail.Subject + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();
                            }
                            else if (Common.Common.Naming_Convention == 8)
                            {
                                attachmentSubPath = objMail.SenderEmailAddress + "_" + objMail.Subject + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString();
                            }
                            else if (Common.Common.Naming_Convention == 9)
                            {
                                attachmentSubPath = objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + objMail.Subject;
                            }
                            else if (Common.Common.Naming_Convention == 10)
                            {
                                attachmentSubPath = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.SenderEmailAddress + "_" + objMail.Subject;
                            }
                            else if (Common.Common.Naming_Convention == 11)
                            {
                                attachmentSubPath = objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.Subject + "_" + objMail.SenderEmailAddress;
                            }
                            else if (Common.Common.Naming_Convention == 12)
                            {
                                attachmentSubPath = objMail.SentOn.Year.ToString() + "_" + objMail.SentOn.Month.ToString() + "_" + objMail.SentOn.Day.ToString() + "_" + objMail.SentOn.Hour.ToString() + "_" + objMail.SentOn.Minute.ToString() + "_" + objMail.SentOn.Second.ToString() + "_" + objMail.Subject;
                            }
                            else if (Common.Common.Naming_Convention == 13)
                            {
                                if (objMail.MD5 == null || objMail.MD5 == "")
                                {
                                    // md5 hash generation
                                    byte[] hash;
                                    using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                                    {
                                        hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(objMail.Subject));
                                    }
                                    StringBuilder builder = new StringBuilder();
                                    for (int i = 0; i < hash.Length; i++)
                                    {
                                        builder.Append(hash[i].ToString("x2"));
                                    }
                                    attachmentSubPath = builder.ToString();
                                }
                                else
                                {
                                    attachmentSubPath = objMail.MD5;
                                }
                            }
                            else if (Common.Common.Naming_Convention == 14)
                            {
                                string toEmail = RemoveInvalidChar(objMail.To.Replace(':', '_').Replace('\\', '_'));
                                string ccEmail = RemoveInvalidChar(objMail.CC.Replace(':', '_').Replace('\\', '_'));
                                attachmentSubPath = objMail.SenderEmailAddress + "_" + toEmail + "_" + ccEmail;
                                toEmail = null;
                                ccEmail = null;
                            }
                            else if (Common.Common.Naming_Convention == 15)
                            {
                                // No increment here: the subfolder reuses the number just given to
                                // this mail's PDF name above.
                                attachmentSubPath = Common.Common.AutoIncrement.ToString();
                            }
                            else
                            {
                                attachmentSubPath = objMail.Subject;
                            }
                            // Colons, backslashes and other invalid file-name characters become
                            // underscores. Unlike the PDF name, this subfolder name gets no
                            // 245-character shortening.
                            attachmentSubPath = GetAttachmentFileName(attachmentSubPath.Replace(":", "_").Replace('\\', '_'));
                            attachmentDestinationPath = attachmentPath + "\\" + attachmentSubPath;
                            string attachmentPathLocation = "";
                            if (objMail.Attachments != null)
                            {
                                // Folders are created only when there is at least one attachment.
                                // An attachment whose cleaned name matches an earlier one
                                // overwrites it.
                                foreach (Attachment attachment in objMail.Attachments)
                                {
                                    if (!Directory.Exists(attachmentPath))
                                    {
                                        Directory.CreateDirectory(attachmentPath);
                                    }
                                    if (!Directory.Exists(attachmentDestinationPath))
                                    {
                                        Directory.CreateDirectory(attachmentDestinationPath);
                                    }
                                    attachmentPathLocation = attachmentDestinationPath + "\\" + GetAttachmentFileName(attachment.FileName);
                                    File.WriteAllBytes(attachmentPathLocation, attachment.AsArray);
                                }
                                // Clearing the list after saving keeps the writer from handling
                                // the attachments a second time. It happens even when the list was
                                // empty.
                                objMail.Attachments = null;
                            }
                        }

                        // Only a true result from the writer counts the mail and raises the
                        // success and progress events.
                        if (this.m_objWriter.AddItem(folderPDF, objCreateParam))
                        {
                            Constants.m_MailCount = Constants.m_MailCount + 1;
                            AddSuccessCount(objCreateParam.DestinationFolderPath, objMail);
                            if (this.onItemFound != null)
                                onItemFound(Constants.m_MailCount);
                        }

                        break;
                }
                objCreateParam = null;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "AddItem", ex);
            }


        }

        /// <summary>
        /// Makes a name safe for a single path segment. Null becomes empty, and each invalid
        /// file-name character becomes '_'. A name made only of dots and spaces has its dots
        /// replaced, so ".." becomes "__" and cannot point to a parent folder.
        /// </summary>
        private static string GetAttachmentFileName(string p_strFileName)
        {
            string name = p_strFileName ?? string.Empty;
            foreach (char item in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(item, '_');
            }
            if (name.Trim('.', ' ').Length == 0)
            {
                name = name.Replace('.', '_');
            }
            return name;
        }

        /// <summary>
        /// Appends every folder segment except the first to path. For example, D:\Out with folder
        /// \Mailbox\Inbox\Work gives D:\Out\Inbox\Work. Empty segments from doubled backslashes are
        /// skipped.
        /// </summary>
        private static string GetMailFolderPath(string path, Mail f_ObjMail)
        {
            string[] arrPath = f_ObjMail.m_strFolderPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < arrPath.Length; i++)
            {
                path = path + "\\" + arrPath[i];
            }
            return path;
        }

        /// <summary>
        /// Linear search of m_LstFolders for the folder whose id string equals the mail's. Returns
        /// null when the list is null, nothing matches, or the id is null, which throws and is
        /// logged.
        /// </summary>
        private Folder GetFolderItem(FolderID f_ObjFolderId)
        {
            try
            {
                if (m_LstFolders == null)
                    MessageConst.m_ExceptionLogger.LogInformation("WritingManager::GetFolderItemm_LstFolders is null");
                else
                {
                    for (int i = 0; i < m_LstFolders.Count; i++)
                    {
                        // Exact, case-sensitive string comparison of folder ids.
                        if (f_ObjFolderId.m_strFolderID.Equals(m_LstFolders[i].m_objFolderID.m_strFolderID))
                        {
                            return m_LstFolders[i];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "GetFolderItem", ex);
            }
            return null;
        }

        /// <summary>
        /// Returns the path unchanged if it is free. Otherwise it tries name(1), name(2) and so on
        /// in the same folder, always starting from the original name. So a.eml, with a.eml and
        /// a(1).eml taken, becomes a(2).eml.
        /// </summary>
        private string getNewFileSequence(string f_strSrcFilepath)
        {
            int seq = 1;
            string dirpath = Path.GetDirectoryName(f_strSrcFilepath);
            string destFilepath = f_strSrcFilepath;
            string fileName = Path.GetFileName(f_strSrcFilepath);
            string extension = Path.GetExtension(f_strSrcFilepath);

            try
            {
                // A folder with the candidate name also counts as taken.
                while (Directory.Exists(destFilepath) || File.Exists(destFilepath))
                {
                    destFilepath = Path.GetFileNameWithoutExtension(f_strSrcFilepath);
                    destFilepath = destFilepath + "(" + seq.ToString() + ")";
                    destFilepath = dirpath + "\\" + destFilepath + extension;
                    seq++;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "getNewFileSequence", ex);
            }
            finally
            {
                f_strSrcFilepath = null;
                extension = null;
                fileName = null;
            }
            return destFilepath;
        }

        /// <summary>
        /// Moves a mail's saved .eml file to its export location. It cleans the folder path, builds
        /// a name by the naming convention, keeps the path within 248 characters, avoids
        /// collisions, then moves the file. Success and failure are reported through the count and
        /// the events. The mail's folder path and subject may be rewritten.
        /// </summary>
        private void ConvertMailToEml(Mail p_ObjMail, string p_strDestPath)
        {
            try
            {
                // Rewrites the mail's own folder path, so later readers of m_strFolderPath see the
                // cleaned form.
                p_ObjMail.m_strFolderPath = RemoveInvalidChar(p_ObjMail.m_strFolderPath.Trim('\\').Replace(':', '_'));

                string exportfp = p_strDestPath + "\\" + p_ObjMail.m_strFolderPath.Trim('\\');
                // When even the folder is too long, every such mail goes flat into the CDTPL
                // folder under the destination.
                if (exportfp.Length > 248)
                {
                    exportfp = p_strDestPath + "\\" + "CDTPL";
                }
                if (!Directory.Exists(exportfp))
                    Directory.CreateDirectory(exportfp);

                // The temporary file that is moved; after a successful move it no longer exists at
                // this path.
                string p_strSourcePath = p_ObjMail.m_strEMLFilePath;

                // The subject must be non-empty, because the convention names and the MD5 hash
                // below use it.
                if (string.IsNullOrEmpty(p_ObjMail.Subject) || p_ObjMail.Subject.Length == 0)
                    p_ObjMail.Subject = "no subject";

                string p_strDestFileName = RemoveInvalidChar(p_ObjMail.Subject.Replace(':', '_').Replace('\\', '_'));
                string subname = RemoveInvalidChar(p_ObjMail.Subject.Replace(':', '_').Replace('\\', '_'));



                // Same conventions as MSG, with an .eml extension. The full name uses the cleaned
                // subject, the shortened one the first 8 characters of the raw subject, and the
                // limit here is more than 248 characters.
                if (Common.Common.Naming_Convention == 1)
                {
                    p_strDestFileName = subname + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString();
                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = sub + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString();
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 2)
                {
                    p_strDestFileName = p_ObjMail.SenderEmailAddress + "_" + subname + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString();

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = p_ObjMail.SenderEmailAddress + "_" + sub + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString();
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 3)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + p_ObjMail.SenderEmailAddress + "_" + subname;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + p_ObjMail.SenderEmailAddress + "_" + sub;
                    }

                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 4)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + p_ObjMail.SenderEmailAddress + "_" + subname;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + p_ObjMail.SenderEmailAddress + "_" + sub;
                    }

                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 5)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + subname + "_" + p_ObjMail.SenderEmailAddress;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + sub + "_" + p_ObjMail.SenderEmailAddress;
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 6)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + subname;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + sub;
                    }

                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 7)
                {
                    p_strDestFileName = subname + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString();

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = sub + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString();
                    }

                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 8)
                {
                    p_strDestFileName = p_ObjMail.SenderEmailAddress + "_" + subname + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString();

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";
                        p_strDestFileName = p_ObjMail.SenderEmailAddress + "_" + sub + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString(); ;
                    }

                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 9)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + p_ObjMail.SenderEmailAddress + "_" + subname;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";

                        p_strDestFileName = p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + p_ObjMail.SenderEmailAddress + "_" + sub;
                    }

                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";

                }
                else if (Common.Common.Naming_Convention == 10)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + p_ObjMail.SenderEmailAddress + "_" + subname;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";

                        p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + p_ObjMail.SenderEmailAddress + "_" + sub;
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 11)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + subname + "_" + p_ObjMail.SenderEmailAddress;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";

                        p_strDestFileName = p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + sub + "_" + p_ObjMail.SenderEmailAddress;
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 12)
                {
                    p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + subname;

                    string pathUpdated = exportfp + "\\" + p_strDestFileName + ".eml";
                    if (pathUpdated.Length > 248)
                    {
                        string sub = p_ObjMail.Subject.Substring(0, Math.Min(8, p_ObjMail.Subject.Length));
                        sub = sub + "...";

                        p_strDestFileName = p_ObjMail.SentOn.Year.ToString() + "_" + p_ObjMail.SentOn.Month.ToString() + "_" + p_ObjMail.SentOn.Day.ToString() + "_" + p_ObjMail.SentOn.Hour.ToString() + "_" + p_ObjMail.SentOn.Minute.ToString() + "_" + p_ObjMail.SentOn.Second.ToString() + "_" + sub;
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 13)
                {
                    // Same MD5 rule as for MSG: the mail's own value if present, else the hex hash
                    // of the subject.
                    if (p_ObjMail.MD5 == null || p_ObjMail.MD5 == "")
                    {
                        // md5 hash generation
                        byte[] hash;
                        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                        {
                            hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(p_ObjMail.Subject));
                        }
                        StringBuilder builder = new StringBuilder();
                        for (int i = 0; i < hash.Length; i++)
                        {
                            builder.Append(hash[i].ToString("x2"));
                        }
                        p_strDestFileName = builder.ToString();
                    }
                    else
                    {
                        p_strDestFileName = p_ObjMail.MD5;
                    }
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 14)
                {
                    string toEmail = RemoveInvalidChar(p_ObjMail.To.Replace(':', '_').Replace('\\', '_'));
                    string ccEmail = RemoveInvalidChar(p_ObjMail.CC.Replace(':', '_').Replace('\\', '_'));
                    p_strDestFileName = p_ObjMail.SenderEmailAddress + "_" + toEmail + "_" + ccEmail;
                    toEmail = null;
                    ccEmail = null;
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else if (Common.Common.Naming_Convention == 15)
                {
                    // Shares the same static counter as the MSG and PDF branches, so numbers keep
                    // rising across formats within one run.
                    Common.Common.AutoIncrement++;
                    p_strDestFileName = Common.Common.AutoIncrement.ToString();
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }
                else
                {
                    p_strDestFileName = subname;
                    exportfp = exportfp + "\\" + p_strDestFileName + ".eml";
                }

                // Final length fix. If the name is longer than the excess over 248, that many
                // characters are cut. For example, a 260-character path with a 55-character name
                // loses 12 characters, giving a 43-character name and a 248-character path.
                // Otherwise the file goes to the destination root instead.
                if (exportfp.Length > 248)
                {
                    if (p_strDestFileName.Length > exportfp.Length - 248)
                    {
                        p_strDestFileName = p_strDestFileName.Substring(0, p_strDestFileName.Length - (exportfp.Length - 248));
                        exportfp = p_strDestPath + "\\" + p_ObjMail.m_strFolderPath.Trim('\\') + "\\" + p_strDestFileName + ".eml";
                    }
                    else
                    {
                        // Here the name alone cannot absorb the excess. A rename event is raised
                        // only when the destination itself is under 248 characters.
                        if (p_strDestPath.Length < 248)
                        {
                            ExportFileInfo objExportInfo = new ExportFileInfo();
                            objExportInfo.OriginalFileName = exportfp;
                            exportfp = p_strDestPath + "\\" + p_strDestFileName + ".eml";
                            objExportInfo.ChangedFileName = exportfp;

                            if (this.eFileNameChanged != null)
                                this.eFileNameChanged(objExportInfo);
                        }
                        else
                        {
                            exportfp = p_strDestPath + "\\" + p_strDestFileName + ".eml";
                        }
                    }
                }

                try
                {
                    // A taken name gets a numbered suffix before the shorter path check, and again
                    // after it, since shortening can produce a new clash.
                    if (File.Exists(exportfp))
                        exportfp = getNewFileSequence(exportfp);
                }
                catch (Exception ex)
                {
                    MessageConst.m_ExceptionLogger.LogError("WritingManager", "ConvertMailToEml", ex);
                }
                try
                {
                    // Paths of 243 to 248 characters pass the checks above but are still moved
                    // here into the CDTPL folder, with a rename event.
                    exportfp = GetShortFilePathIfExceedsLongPath(p_strDestPath, exportfp);
                    if (File.Exists(exportfp))
                    {
                        exportfp = getNewFileSequence(exportfp);
                    }
                    // The count and success event follow only a completed move. Any exception in
                    // this block reports a failure with the intended path instead.
                    File.Move(p_strSourcePath, exportfp);
                    Constants.m_MailCount = Constants.m_MailCount + 1;
                    AddSuccessCount(exportfp, p_ObjMail);
                }
                catch (Exception ex)
                {
                    MessageConst.m_ExceptionLogger.LogError("WritingManager", "ConvertMailToEml", ex);
                    AddFailureCount(exportfp, p_ObjMail);
                }

                // Progress is raised whether the move worked or not, carrying the possibly
                // unchanged count.
                if (this.onItemFound != null)
                    onItemFound(Constants.m_MailCount);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "ConvertMailToEml", ex);
            }
        }

        /// <summary>
        /// Packs path, folder, subject and mailbox ids into an ItemInfo and raises
        /// onItemExportFailure.
        /// </summary>
        private void AddFailureCount(string f_strDestPath, Mail p_ObjMail)
        {
            try
            {
                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.EmlPath = f_strDestPath;
                objItemInfo.FolderPath = p_ObjMail.FolderPath;
                objItemInfo.Subject = p_ObjMail.Subject;
                // If any link in the mail id chain is null, ReaderID and ExportedEntryID stay
                // unset, but the event is still raised.
                try
                {
                    //mailbox item
                    objItemInfo.ReaderID = p_ObjMail.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    objItemInfo.ExportedEntryID = p_ObjMail.m_objMailID.GetUniqueID();
                }
                catch (Exception) { }
                objItemInfo.Type = ItemType.MAIL;
                this.onItemExportFailure(objItemInfo);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", " AddFailureCount", ex);
            }
        }

        /// <summary>
        /// Builds the same ItemInfo as AddFailureCount and sends it to the success event. For
        /// writer formats the path is the destination folder; for EML it is the final file path.
        /// </summary>
        private void AddSuccessCount(string f_strDestPath, Mail p_ObjMail)
        {
            try
            {
                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.EmlPath = f_strDestPath;
                objItemInfo.FolderPath = p_ObjMail.FolderPath;
                objItemInfo.Subject = p_ObjMail.Subject;
                try
                {
                    //mailbox item
                    objItemInfo.ReaderID = p_ObjMail.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
                    objItemInfo.ExportedEntryID = p_ObjMail.m_objMailID.GetUniqueID();
                }
                catch (Exception) { }
                objItemInfo.Type = ItemType.MAIL;
                this.AddItemExportSuccess(objItemInfo);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", " AddSuccessCount", ex);
            }
        }
        /// <summary>
        /// Single place that raises onItemExportSuccess, for both this class's counts and
        /// writer-reported successes.
        /// </summary>
        private void AddItemExportSuccess(ItemInfo p_ObjItemInfo)
        {
            try
            {
                if (this.onItemExportSuccess != null)
                {
                    this.onItemExportSuccess(p_ObjItemInfo);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", " AddItemExportSuccess", ex);
            }
        }

        /// <summary>
        /// Passes a prepared item straight to the writer without naming, counting or events.
        /// Returns false when there is no writer or the call throws.
        /// </summary>
        internal bool AddItems(CreateParams p_CreateParams, Folder p_ObjFolder)
        {
            try
            {
                if (this.m_objWriter != null)
                {
                    return this.m_objWriter.AddItem(p_ObjFolder, p_CreateParams);
                }
                else
                    MessageConst.m_ExceptionLogger.LogError("WritingManager", "AddItems", "Writer object is null...");
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "AddItems", ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Forwards folder creation to the writer. With no writer, as for EML, the call throws and
        /// is only logged.
        /// </summary>
        internal void AddFolder(Folder p_ObjFolder)
        {
            try
            {
                this.m_objWriter.AddFolder(p_ObjFolder);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", "AddFolder", ex);
            }
        }

        /// <summary>
        /// Cleans a backslash-separated path segment by segment. Empty segments are dropped and
        /// each invalid file-name character becomes '_'. For example, \Inbox\\A:B\ becomes
        /// Inbox\A_B on Windows. A null input is logged and gives an empty string.
        /// </summary>
        public static string RemoveInvalidChar(string strString)
        {
            string methodName = "RemoveInvalidChar";
            string output = "";
            try
            {
                var splitPaths = strString.Split('\\');

                for (int i = 0; i < splitPaths.Length; i++)
                {
                    if (!string.IsNullOrEmpty(splitPaths[i]))
                    {
                        foreach (char item in Path.GetInvalidFileNameChars())
                        {
                            splitPaths[i] = splitPaths[i].Replace(item, '_');
                        }
                        output = output + "\\" + splitPaths[i];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("WritingManager", methodName, ex);
            }
            // Joining adds a backslash before every segment, so the leading one is trimmed off the
            // result.
            return output.TrimStart('\\');
        }

        /// <summary>
        /// Lets the writer finish and release its output. Does nothing for EML, where no writer
        /// exists; the field keeps its reference afterwards.
        /// </summary>
        internal void ReleaseWriter()
        {
            if (this.m_objWriter != null)
                m_objWriter.Release();
        }
        #endregion
    }
}
