/*
 * DoNothing is 0, so an unset field of this type means DoNothing.
 */
using UnifiedTranslation;

namespace UnifiedTools_CS
{
    public enum PostInstallActionEnum
    {
        DoNothing,
        Maximize,
        Minimize,
        ExitLauncher,
        Reboot,
        RebootQuestion,
        Shutdown
    }
}
