/*
 * Three categories, numbered 0 to 2 in declared order.
 */
namespace UnifiedTools_CS
{
    public enum InstallationStepCategory
    {
        MDTConfig,
        Config,
        MainInstaller
    }
}
