/*
 * Each member's number is its declared position, so PictureFiles is 0 and is the default of an
 * unset field, not the member named Default. Inserting or reordering members shifts the numbers of
 * all later ones.
 */
namespace UnifiedTools
{
    public enum FileLocationEnum
    {
        PictureFiles,
        RadiologyFiles,
        LabFiles,
        MediaFiles,
        ScenarioFiles,
        ThemeFiles,
        VocalFiles,
        HandlerFiles,
        TrendFiles,
        LearningObjectivesFiles,
        EquipmentCheckListFiles,
        EventsFiles,
        CustomEventsFiles,
        StandardEventsFiles,
        SoundPresetsFiles,
        MonitorLayoutFiles,
        CategoryIconFiles,
        Resources,
        Default,
        Base,
        OfflinePackages,
        PhaseFiles,
        IAProfiles,
        Patients,
        SavedSessions,
        WindowLayout,
        CtgFiles,
        EncryptedScenarios,
        HttpPath,
        ScenarioPath,
        External,
        ZALREVEL_SESSION_FILES,
        MISC
    }
}
