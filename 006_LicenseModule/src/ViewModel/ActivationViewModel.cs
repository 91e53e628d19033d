using LicenseModule.Classes;

namespace LicenseModule.ViewModel
{
    /// <summary>
    /// State of the activation window: the key typed in and the licence server's answer.
    /// </summary>
    public class ActivationViewModel
    {
        public string ActivationKey { get; set; }

        public string Message { get; private set; }

        /// <summary>
        /// Sends the key to the licence server through Activate; true when it is accepted.
        /// </summary>
        public bool ActivateProduct()
        {
            var l_Validity = new Activate().ActivateKey(ActivationKey);
            Message = l_Validity.Message;
            return l_Validity.ActivationStatus;
        }
    }
}
