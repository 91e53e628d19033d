using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using PrinoVex.Web.CustomerManagement.Client;
using PrinoVex.Web.CustomerManagement.Client.Models;

namespace LicenseModule.Classes
{
    /// <summary>
    /// The product's activation: the code stored in Activation.json beside the program, checked
    /// with the licence server client. A stored code counts only once the server confirms it.
    /// </summary>
    public class Activate
    {
        #region Data members
        [DataContract]
        private class ActivationInfo
        {
            [DataMember] public string ActivationCode;
            [DataMember] public string Status;
        }

        private static readonly string m_strActivationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Activation.json");
        private readonly CustomerManagementClient m_ObjClient = new CustomerManagementClient();
        private string m_strActivationCode = string.Empty;
        #endregion

        #region Methods
        /// <summary>
        /// Reads the stored activation code; returns it only if the licence server confirms it,
        /// otherwise marks the stored activation "Not Activated" and returns an empty string.
        /// </summary>
        public string ReadJsonFile()
        {
            m_strActivationCode = string.Empty;
            ActivationInfo l_Info = ReadInfo();
            if (l_Info == null || string.IsNullOrEmpty(l_Info.ActivationCode))
                return string.Empty;
            if (!CheckActivationKey(l_Info.ActivationCode))
            {
                ChangeActivationStatus("Not Activated");
                return string.Empty;
            }
            m_strActivationCode = l_Info.ActivationCode;
            return m_strActivationCode;
        }

        /// <summary>
        /// Asks the licence server whether p_strActivationCode is valid for this product.
        /// </summary>
        public bool CheckActivationKey(string p_strActivationCode)
        {
            return ActivateKey(p_strActivationCode).ActivationStatus;
        }

        /// <summary>
        /// Checks the key with the licence server and stores it when the server accepts it.
        /// </summary>
        public LicenseValidity ActivateKey(string p_strActivationCode)
        {
            if (string.IsNullOrWhiteSpace(p_strActivationCode))
                return new LicenseValidity { ActivationStatus = false, Message = "Please enter an activation key." };
            LicenseValidity l_Validity = m_ObjClient.ValidateActivation(p_strActivationCode.Trim(), ProductName());
            if (l_Validity.ActivationStatus)
            {
                m_strActivationCode = p_strActivationCode.Trim();
                WriteInfo(new ActivationInfo { ActivationCode = m_strActivationCode, Status = "Activated" });
            }
            return l_Validity;
        }

        /// <summary>
        /// Asks the licence server whether the activation's user quota has room left.
        /// </summary>
        public bool CheckQouta()
        {
            if (string.IsNullOrEmpty(m_strActivationCode))
                return false;
            return m_ObjClient.CheckQuota(m_strActivationCode);
        }

        /// <summary>
        /// Activates the code for a mail account with the licence server.
        /// </summary>
        public LicenseValidity ActivateUser(string p_strUserName)
        {
            return m_ObjClient.ActivateUser(m_strActivationCode, p_strUserName);
        }

        /// <summary>
        /// Writes p_strStatus into the stored activation, if there is one.
        /// </summary>
        public void ChangeActivationStatus(string p_strStatus)
        {
            ActivationInfo l_Info = ReadInfo();
            if (l_Info == null)
                return;
            l_Info.Status = p_strStatus;
            WriteInfo(l_Info);
        }

        private static string ProductName()
        {
            Assembly l_Entry = Assembly.GetEntryAssembly();
            return l_Entry == null ? string.Empty : l_Entry.GetName().Name;
        }

        private static ActivationInfo ReadInfo()
        {
            try
            {
                if (!File.Exists(m_strActivationFile))
                    return null;
                using (FileStream l_Stream = File.OpenRead(m_strActivationFile))
                    return (ActivationInfo)new DataContractJsonSerializer(typeof(ActivationInfo)).ReadObject(l_Stream);
            }
            catch (Exception)
            {
                // An unreadable file counts as no activation.
                return null;
            }
        }

        private static void WriteInfo(ActivationInfo p_Info)
        {
            try
            {
                using (FileStream l_Stream = File.Create(m_strActivationFile))
                    new DataContractJsonSerializer(typeof(ActivationInfo)).WriteObject(l_Stream, p_Info);
            }
            catch (Exception)
            {
                // Not being able to store the status leaves the product in demo mode.
            }
        }
        #endregion
    }
}
