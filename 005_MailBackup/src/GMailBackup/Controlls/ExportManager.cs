namespace GMailBackup.Controlls
{
    /// <summary>The older flow's export of a profile's mails; DisplayProgress asks the main form for its progress screen.</summary>
    public class ExportManager
    {
        internal delegate void OnDisplayProgress();
        internal static event OnDisplayProgress DisplayProgress;
    }
}
