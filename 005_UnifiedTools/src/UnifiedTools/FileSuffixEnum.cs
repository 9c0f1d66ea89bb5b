/*
 * Members number from 0 in declared order, so All is 0 and is the default value. Reordering shifts
 * every later number.
 */
namespace UnifiedTools
{
    public enum FileSuffixEnum
    {
        All,
        Sound,
        Media,
        Picture,
        Document,
        Text,
        Handler,
        Trend,
        Scenario,
        Theme,
        ScenarioOrTheme,
        LegacyScenario,
        Xml,
        MonitorLayout,
        Icons,
        OfflinePackages,
        Phase,
        IAProfiles,
        WindowLayouts,
        CtgFile,
        SavedSessions,
        PatientFiles,
        PatientActionFiles,
        EncryptedScenario
    }
}
