using System;
using System.IO;
using LicenseModule.Classes;
using LicenseModule.ViewModel;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The Activate button's job: a key typed into the activation window goes to the licence
    /// server, which refuses it, so nothing is stored and the program stays in demo mode.
    /// </summary>
    public class ActivationTests
    {
        [Fact]
        public void ActivateProduct_WithAKey_IsRefused_AndStoresNoActivation()
        {
            ActivationViewModel l_ViewModel = new ActivationViewModel { ActivationKey = "ABCD-EFGH-IJKL-MNOP" };
            Assert.False(l_ViewModel.ActivateProduct());
            Assert.False(string.IsNullOrEmpty(l_ViewModel.Message));
            Assert.False(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Activation.json")));
            Assert.Equal(string.Empty, new Activate().ReadJsonFile());
        }
    }
}
