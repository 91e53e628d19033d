// Stands in for the vendor's licence server client (PrinoVex.Web.CustomerManagement.Client).
// The licence server can't be reached from this build, so every request is refused.
using PrinoVex.Web.CustomerManagement.Client.Models;

namespace PrinoVex.Web.CustomerManagement.Client
{
    public class CustomerManagementClient
    {
        public const string REFUSED_MESSAGE = "The licence server refused the request: the product stays in demo mode.";

        /// <summary>
        /// Asks the licence server whether the activation code is valid for the product: refused.
        /// </summary>
        public LicenseValidity ValidateActivation(string p_strActivationCode, string p_strProduct)
        {
            return Refuse();
        }

        /// <summary>
        /// Asks the licence server to activate the code for a user (mail account): refused.
        /// </summary>
        public LicenseValidity ActivateUser(string p_strActivationCode, string p_strUserName)
        {
            return Refuse();
        }

        /// <summary>
        /// Asks the licence server whether the code's user quota has room left: refused.
        /// </summary>
        public bool CheckQuota(string p_strActivationCode)
        {
            return false;
        }

        private static LicenseValidity Refuse()
        {
            return new LicenseValidity { ActivationStatus = false, Message = REFUSED_MESSAGE };
        }
    }
}
