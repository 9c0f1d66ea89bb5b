/*
 * Built-in installation actions, numbered from 0 in declared order.
 */
using UnifiedTools;

namespace UnifiedTools_CS
{
    public enum InstallationActionsBuiltIn
    {
        LSH_Reboot,
        LSH_Abort,
        LSH_Relaunch_GUI,
        LSH_SetReg,
    }
}
