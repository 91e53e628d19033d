/*
 * Constructing MainClass runs a registration check, then opens the activation window modally.
 */
using LicenseModule.ViewModel;
using SysCode;
using PrinoVex;
using System.Windows.Forms;
using LicenseModule.View;
namespace LicenseModule
{
    public class MainClass
    {       
       // Main entry point of library======

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MainClass()
        {
            // This runs before the window is created, so if it throws, no window opens.
            Install_Software_Attri.Verify_Register();
            ActivationWindow _ActivationWindow = new ActivationWindow();            
            // ShowDialog blocks, so the constructor returns only after the window closes.
            _ActivationWindow.ShowDialog();
         }
    }
}
