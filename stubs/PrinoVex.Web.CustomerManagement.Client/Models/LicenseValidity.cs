// Stands in for the licence server client's result type
// (PrinoVex.Web.CustomerManagement.Client.Models.LicenseValidity).
namespace PrinoVex.Web.CustomerManagement.Client.Models
{
    public class LicenseValidity
    {
        public bool ActivationStatus { get; set; }

        public string Message { get; set; }
    }
}
