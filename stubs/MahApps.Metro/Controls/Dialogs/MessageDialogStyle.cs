// Plain stand-in for MahApps.Metro.Controls.Dialogs (the MahApps.Metro UI library is not served here); not the
// library itself. The project's files only import this namespace; this enum makes the namespace exist.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        Affirmative = 0,
        AffirmativeAndNegative = 1
    }
}
