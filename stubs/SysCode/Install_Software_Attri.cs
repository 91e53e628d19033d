// Stands in for the maker's SysCode library (Install_Software_Attri), which checks the
// product's registration before the activation window opens. This build holds no
// registration, so the check always answers "not registered".
namespace SysCode
{
    public static class Install_Software_Attri
    {
        /// <summary>
        /// True when the installed product is registered; never, in this build.
        /// </summary>
        public static bool Verify_Register()
        {
            return false;
        }
    }
}
