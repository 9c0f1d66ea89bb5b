namespace Dramevan.Poco {
  /// <summary>
  /// Define list of files that are used in DramevanFodler.
  /// </summary>
  public static class Filenames {
    /// <summary>
    /// Xml file file with CPR card reader information.
    /// </summary>
    public const string CPR_READER_FILE = "CPRCardData.xml";


    /// <summary>
    /// Xml file file with current session information.
    /// </summary>
    public const string EVENT_LOG = "EventLog.xml";

    /// <summary>
    /// Xml file with session original file.
    /// </summary>
    public const string ORIGINAL_EVENT_LOG = "OriginalEventLog.xml";

    /// <summary>
    /// Xml file with legacy event log file.
    /// </summary>
    public const string LEGACY_EVENT_LOG = "LegacyEventLog.xml";

    /// <summary>
    /// Xml file that contains scenario data on simulation.
    /// </summary>
    public const string SCENARIO = "Scenario.xml";

    /// <summary>
    /// Xml file that contains scenario data and encrypted on simulation. 
    /// </summary>
    public const string SIMSTORE_SCENARIO = "Scenario.xml.cy8";

    /// <summary>
    /// Xml file that keeps track of simulation usage in session.
    /// </summary>
    public const string SIMULATION_ACTIVITY = "SimulationActivity.xml";

    /// <summary>
    /// Xml file that contains scenario information on simulation.
    /// </summary>
    public const string SCENARIO_INFO = "ScenarioInfo.xml";

    /// <summary>
    /// Xml file that contains patient data on simulation.
    /// </summary>
    public const string SCENARIO_PATIENT = "ScenarioPatient.xml";
    /// <summary>
    /// Xml file on CPR Events generated from the RFID card device.
    /// </summary>
    public const string BLS_RESULT_EVENTS = "CPREvents.xml";

    /// <summary>
    /// Xml file on CPR Guideline To report correct/wrong.
    /// </summary>
    public const string BLS_RESULT_GUIDELINES = "CPRGuidelines.xml";

    /// <summary>
    /// Xml file on EKG CPR Waves from the EKG analyser.
    /// </summary>
    public const string BLS_RESULT_CPRWAVES = "CPRWaves.xml";

    /// <summary>
    /// Session SnapShot JPEG file format.
    /// </summary>
    public const string SNAP_SHOT = "Snapshot.jpeg";

    /// <summary>
    /// Session XML file with vital signs log data.
    /// </summary>
    public const string VITALSIGNS = "VitalSignsLog.xml";

    /// <summary>
    /// Picture that is shown on the standard BLS Patient monitor.
    /// </summary>
    public const string PATIENT_IMAGE_WITHOUT_EXTENSION = "PatientImage";
  }
}
