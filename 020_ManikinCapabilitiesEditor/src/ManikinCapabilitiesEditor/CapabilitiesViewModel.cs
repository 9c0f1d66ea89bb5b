/*
 * Backs a WPF viewer of manikin capabilities. A capabilities file picked by the user is parsed
 * into a model, and bindable lists are derived from it: manikins, groups, group members, and
 * per-manikin response or sensor rows. Most setters store their value, often switch ShowMode, and
 * rebuild the lists; the ShowMode setter runs UpdateShowMode, which calls UpdateMembersGroupsList
 * and UpdateResponseList for the current mode. UpdateResponseList picks the manikins to show and
 * passes them to LoadResponses or LoadSensors. Those filter by selection or search, FilterText and
 * Filter, and add one Response row per item and manikin. Copy turns the current rows into
 * tab-separated clipboard text.
 */
namespace ManikinCapabilitiesEditor
{
  using Zalrevel;
  using Zalrevel.ManikinCapabilitiesHelper;
  using Zalrevel.ManikinCapabilitiesLib;
  using Zalrevel.ScenarioFileLib;
  using LiquidTechnologies.Runtime.Silverlight50;
  using ManikinCapabilitiesHelperCsNet;
  using Microsoft.Win32;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Windows;
  using AllResponsesEnum = Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum;
  using Enumerations = Zalrevel.ManikinCapabilitiesLib.Enumerations;
  using ManikinNameEnum = Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum;
  using PlatformNameEnum = Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum;

  /// <summary>
  /// The ViewModel of the UI.
  /// </summary>
  internal class CapabilitiesViewModel : INotifyPropertyChanged
  {
    #region Constants
    /// <summary>
    /// Full response ids carry this prefix; getShortId strips it for display and SelectedResponse
    /// adds it back before comparing against model ids.
    /// </summary>
    private const string RESPONSE_PREFIX = "Zalrevel.Response.";
    /// <summary>
    /// Same role as RESPONSE_PREFIX but for sensor ids, used by getShortSensorId and the
    /// SelectedSensor setter.
    /// </summary>
    private const string SENSOR_PREFIX = "Zalrevel.Sensor.";
    /// <summary>
    /// Passed as the platform argument to every model lookup in this class, so results are never
    /// narrowed to one named platform value.
    /// </summary>
    private const PlatformNameEnum ANY_PLATFORM = (PlatformNameEnum)(-1);
    /// <summary>
    /// GetDependency results are compared against this value in LoadResponses to decide whether a
    /// response gets the per-dependency-choice columns.
    /// </summary>
    private const AllResponsesEnum NO_DEPENDENCY = (AllResponsesEnum)(-1);
    #endregion Constants

    #region Private fields
    /// <summary>
    /// Holds a manikin enum name or the extra entry "All"; UpdateMembersGroupsList and
    /// UpdateResponseList treat "All" and null or empty specially.
    /// </summary>
    private string manikin;
    private string group;
    private ShowModeEnum showMode = ShowModeEnum.Manikin;
    private FilterEnum filter;
    private string filterText;
    /// <summary>
    /// Stored with RESPONSE_PREFIX so it can be compared directly with ResponseType.Id in
    /// LoadResponses.
    /// </summary>
    private string selectedResponse;
    private string responseSearchText;
    /// <summary>
    /// Stored with SENSOR_PREFIX so it matches SensorType.Id in LoadSensors.
    /// </summary>
    private string selectedSensor;
    private string sensorSearchText;
    /// <summary>
    /// Chooses whether UpdateResponseList fills rows from sensors or from responses, and whether
    /// Copy writes the sensor or the response column layout.
    /// </summary>
    private bool showSensors = false;
    /// <summary>
    /// Read by getSupportedValuesString when rows are built, so changing it only shows after the
    /// list is rebuilt, which the OneLine setter does.
    /// </summary>
    private bool oneLine = false;
    private ManikinCapabilitiesModel manikinCapabilities;
    /// <summary>
    /// Lazily created by FindEventTriggeredBySensor and kept for later calls.
    /// </summary>
    private ManikinCapabilities manikinEventCapabilities;
    #endregion Private fields

    #region Public properties
    /// <summary>Gets the version of the loaded data.</summary>
    public string DataVersion { get { return manikinCapabilities.Capabilities.DataVersion; } }

    /// <summary>Gets or sets the selected manikin.</summary>
    public string Manikin
    {
      get { return manikin; }
      set
      {
        // The ShowMode assignment below already rebuilds both lists through UpdateShowMode, and
        // they are rebuilt again on the next lines.
        manikin = value;
        ShowMode = ShowModeEnum.Manikin;
        UpdateMembersGroupsList();
        UpdateResponseList();
        OnPropertyChanged("Manikin");
      }
    }

    /// <summary>Gets the list of supported manikins.</summary>
    public ObservableCollection<string> ManikinList { get; set; }

    /// <summary>Gets or sets the selected group.</summary>
    public string Group
    {
      get { return group; } set
      {
        group = value;
        ShowMode = ShowModeEnum.Group;
        UpdateMembersGroupsList();
        UpdateResponseList();
        OnPropertyChanged("Group");
      }
    }

    /// <summary>Gets the list of the available manikin groups.</summary>
    public ObservableCollection<string> GroupList { get; set; }

    /// <summary>Gets the members/groups belonging to the selected manikin/group.</summary>
    public ObservableCollection<string> MembersGroupsList { get; set; }

    /// <summary>Gets the list of the responses belonging to some filters set.</summary>
    public ObservableCollection<Response> ResponseList { get; set; }

    /// <summary>Gets or sets the list showmode.</summary>
    public ShowModeEnum ShowMode
    {
      get { return showMode; }
      set
      {
        // Only Response and Sensor modes force the sensor flag; Manikin and Group modes keep
        // whatever ShowSensors was last set to.
        showMode = value;

        if (showMode == ShowModeEnum.Response)
        {
          // Assigned to the field, not the property, so the ShowSensors setter does not rebuild
          // the list before UpdateShowMode does it once below.
          showSensors = false;
        }
        else if (showMode == ShowModeEnum.Sensor)
        {
          showSensors = true;
        }

        UpdateShowMode();
        OnPropertyChanged("ShowMode");
        OnPropertyChanged("ShowManikin");
        OnPropertyChanged("ShowSensors");
        // ShowSensorsValid and ShowManikin depend on the mode, so their bindings must be told as
        // well.
        OnPropertyChanged("ShowSensorsValid");
      }
    }

    /// <summary>Gets if the uiw should show the manikin selection field.</summary>
    public bool ShowManikin
    {
      get
      {
        // The manikin selector is shown in every mode except Manikin, and in Manikin mode only
        // while "All" is selected.
        return ShowMode != ShowModeEnum.Manikin ||
          (Manikin != null && Manikin.Equals("All"));
      }
    }

    /// <summary>Gets or sets the support filter.</summary>
    public FilterEnum Filter
    {
      get { return filter; }
      set
      {
        filter = value;
        UpdateResponseList();
        OnPropertyChanged("Filter");
        OnPropertyChanged("IsSupportedRelevant");
      }
    }

    /// <summary>Gets if the UI should display the supported column.</summary>
    public bool IsSupportedRelevant
    {
      get
      {
        // The supported column only varies when both supported and unsupported rows are listed;
        // with Supported or Unsupported every row has the same value.
        return Filter == FilterEnum.All;
      }
    }

    /// <summary>Gets or sets the text filter.</summary>
    public string FilterText
    {
      get { return filterText; }
      set
      {
        filterText = value;
        UpdateResponseList();
        OnPropertyChanged("FilterText");
      }
    }

    /// <summary>Gets or sets the response selection mode.</summary>
    public ResponseShowModeEnum ResponseShowMode { get; set; }

    /// <summary>Gets or sets the selected response.</summary>
    public string SelectedResponse
    {
      // Strips the prefix added by the setter; setting "X" stores "Zalrevel.Response.X" and this
      // getter returns "X" again.
      get { return getShortId(selectedResponse); }
      set
      {
        selectedResponse = RESPONSE_PREFIX + value;
        // Setting ShowMode already rebuilds the list with the previous ResponseShowMode, so the
        // explicit UpdateResponseList after switching to Selection is what applies the exact-id
        // match.
        ShowMode = ShowModeEnum.Response;
        ResponseShowMode = ResponseShowModeEnum.Selection;
        UpdateResponseList();
        OnPropertyChanged("SelectedResponse");
      }
    }

    /// <summary>Gets the list of the selectable response ids.</summary>
    public ObservableCollection<string> SelectableResponseList { get; set; }

    /// <summary>Gets or sets the response search text.</summary>
    public string ResponseSearchText
    {
      get { return responseSearchText; }
      set
      {
        responseSearchText = value;
        // As in SelectedResponse, the list is rebuilt again after ResponseShowMode becomes Search
        // so the search text is applied.
        ShowMode = ShowModeEnum.Response;
        ResponseShowMode = ResponseShowModeEnum.Search;
        UpdateResponseList();
        OnPropertyChanged("ResponseSearchText");
      }
    }

    /// <summary>Gets or sets the selected sensor.</summary>
    public string SelectedSensor
    {
      get { return getShortSensorId(selectedSensor); }
      set
      {
        selectedSensor = SENSOR_PREFIX + value;
        ShowMode = ShowModeEnum.Sensor;
        // Switching to Sensor mode also forces showSensors to true in the ShowMode setter, so the
        // rebuild below goes through LoadSensors.
        ResponseShowMode = ResponseShowModeEnum.Selection;
        UpdateResponseList();
        OnPropertyChanged("SelectedSensor");
      }
    }

    /// <summary>Gets the list of the selectable sensor ids.</summary>
    public ObservableCollection<string> SelectableSensorList { get; set; }

    /// <summary>Gets or sets the sensor search text.</summary>
    public string SensorSearchText
    {
      get { return sensorSearchText; }
      set
      {
        sensorSearchText = value;
        ShowMode = ShowModeEnum.Sensor;
        ResponseShowMode = ResponseShowModeEnum.Search;
        UpdateResponseList();
        OnPropertyChanged("SensorSearchText");
      }
    }

    /// <summary>Gets or sets the show sensors flag.</summary>
    public bool ShowSensors
    {
      get { return showSensors; }
      set
      {
        showSensors = value;
        UpdateResponseList();
        OnPropertyChanged("ShowSensors");
      }
    }

    /// <summary>Gets if the show sensors is valid.</summary>
    public bool ShowSensorsValid
    {
      // In Response and Sensor modes the ShowMode setter fixes the sensor flag, so the toggle is
      // only meaningful in Manikin and Group modes.
      get { return ShowMode != ShowModeEnum.Response && ShowMode != ShowModeEnum.Sensor; }
    }

    /// <summary>Gets or sets the one line flag.</summary>
    public bool OneLine
    {
      get { return oneLine; }
      set
      {
        oneLine = value;
        UpdateResponseList();
        OnPropertyChanged("OneLine");
      }
    }
    #endregion Public properties

    #region Constructor
    /// <summary>Default constructor.</summary>
    public CapabilitiesViewModel()
    {
      // Load capabilities from fil, otherwise, load the embedded ones
      if (!Load())
      {
        // Load returns false both when the dialog is cancelled and when parsing fails; either way
        // the model falls back to its parameterless constructor.
        MessageBox.Show("No file was loaded, the viewer will show embedded capabilities instead.");
        manikinCapabilities = new ManikinCapabilitiesModel();
        Initialize();
      }
    }
    #endregion Constructor

    /// <summary>Reads a capabilities file selected by the user.</summary>
    public bool Load()
    {
      // Open the dialog window to select a file
      var dlg = new OpenFileDialog();
      // ShowDialog returns a nullable bool; true means the user confirmed a file.
      bool? result = dlg.ShowDialog();

      if (result.Value)
      {
        try
        {
          var strFile = File.ReadAllText(dlg.FileName);
          var capabilities = new ManikinCapabilities();

          // First, try to load strictly
          try
          {
            // Strict parsing is tried first; any exception leads to a second pass that ignores
            // unknown attributes and elements.
            capabilities.FromXml(strFile);
          }
          catch (Exception)
          {
            // If it did not work, try unstrictly
            MessageBox.Show("Loading failed, press OK to try unstrict loading");
            var serializationContext = new XmlSerializationContext();
            serializationContext.IgnoreUnknownAttributes = true;
            serializationContext.IgnoreUnknownElements = true;
            // If this lenient pass also throws, the outer catch reports failure and the previous
            // model and lists stay as they were.
            capabilities.FromXml(strFile, serializationContext);
          }

          // A new model and fresh lists are built only after parsing succeeded, so a failed reload
          // leaves the current view intact.
          manikinCapabilities = new ManikinCapabilitiesModel(capabilities);
          Initialize();
          return true;
        }
        catch (Exception)
        {
          MessageBox.Show("Loading failed.");
          return false;
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Initializes the model.
    /// </summary>
    private void Initialize()
    {
      // New collection objects replace any from an earlier load; they must exist before
      // UpdateMembersGroupsList runs, because it calls Clear on MembersGroupsList.
      ManikinList = new ObservableCollection<string>();
      GroupList = new ObservableCollection<string>();
      MembersGroupsList = new ObservableCollection<string>();
      SelectableResponseList = new ObservableCollection<string>();
      SelectableSensorList = new ObservableCollection<string>();

      foreach (string manikinName in Enumerations.ManikinNameEnumNames())
      {
        ManikinList.Add(manikinName);
      }
      // Appending "All" means ManikinList is never empty, so the first enum name, or "All" if
      // there are none, becomes the initial selection.
      ManikinList.Add("All");
      // Backing fields are set directly here so the property setters do not switch ShowMode or
      // rebuild lists before every collection is filled.
      manikin = ManikinList.Count > 0 ? ManikinList[0] : null;

      foreach (ManikinGroupType p in manikinCapabilities.Capabilities.ManikinGroupCol)
      {
        GroupList.Add(p.Name);
      }
      group = GroupList.Count > 0 ? GroupList[0] : null;

      foreach (ResponseType respType in manikinCapabilities.GetAllFeatures())
      {
        SelectableResponseList.Add(getShortId(respType.Id));
      }
      // The selection keeps the full prefixed id so LoadResponses can compare it with
      // ResponseType.Id unchanged.
      selectedResponse = SelectableResponseList.Count > 0 ? RESPONSE_PREFIX + SelectableResponseList[0] : null;

      foreach (SensorType sensorType in manikinCapabilities.GetAllSensors())
      {
        SelectableSensorList.Add(getShortSensorId(sensorType.Id));
      }
      selectedSensor = SelectableSensorList.Count > 0 ? SENSOR_PREFIX + SelectableSensorList[0] : null;

      UpdateMembersGroupsList();
      UpdateResponseList();
      // Notifies DataVersion because a new model may carry a different version string.
      OnPropertyChanged("DataVersion");
    }
    #region Public methods
    /// <summary>
    /// Update the model for the current ShowMode
    /// </summary>
    public void UpdateShowMode()
    {
      switch (ShowMode)
      {
        // Only Manikin and Group modes have members or groups to list; Response and Sensor modes
        // just rebuild the rows.
        case ShowModeEnum.Manikin:
        case ShowModeEnum.Group:
          UpdateMembersGroupsList();
          UpdateResponseList();
          break;
        case ShowModeEnum.Response:
          UpdateResponseList();
          break;
        case ShowModeEnum.Sensor:
          UpdateResponseList();
          break;
      }
    }

    /// <summary>
    /// Updates the members or groups list.
    /// </summary>
    public void UpdateMembersGroupsList()
    {
      MembersGroupsList.Clear();

      switch (ShowMode)
      {
        case ShowModeEnum.Manikin:
          // With "All" or no selection there is no single manikin whose groups could be listed, so
          // the list stays empty.
          if (string.IsNullOrEmpty(Manikin) || Manikin.Equals("All"))
          {
            break;
          }
          var manikinType = Enumerations.ManikinNameEnumFromString(Manikin);

          foreach (ManikinGroupType groupType in manikinCapabilities.Capabilities.ManikinGroupCol)
          {
            // Adds each group whose membership test passes for the selected manikin.
            if (manikinCapabilities.ManikinSameOrInGroup(manikinType, groupType.Name))
            {
              MembersGroupsList.Add(groupType.Name);
            }
          }
          break;
        case ShowModeEnum.Group:
          // In Group mode the list shows the manikin names belonging to the selected group.
          foreach (var mikinNameEnum in manikinCapabilities.GetGroup(Group))
          {
            MembersGroupsList.Add(mikinNameEnum.ToString());
          }
          break;
        case ShowModeEnum.Response:
        default:
          break;
      }
      OnPropertyChanged("MembersGroupsList");
      // Group is also announced because this runs from the Group and Manikin setters and from
      // Initialize, where the backing field is set directly.
      OnPropertyChanged("Group");
    }

    /// <summary>
    /// Updates the available sensor or response list.
    /// </summary>
    public void UpdateResponseList()
    {
      // A new collection is built on each call; the ResponseList notification in LoadResponses or
      // LoadSensors makes the view pick it up.
      ResponseList = new ObservableCollection<Response>();
      var manikinList = new List<ManikinNameEnum>();
      if (ShowMode == ShowModeEnum.Manikin)
      {
        if (string.IsNullOrEmpty(Manikin))
        {
          // With no manikin selected there is nothing to list, so neither loader runs.
          return;
        }
        else if (Manikin.Equals("All"))
        {
          // "All" expands to every ManikinNameEnum value, giving one row per manikin for each
          // response or sensor.
          foreach (ManikinNameEnum n in Enum.GetValues(typeof(ManikinNameEnum)))
          {
            manikinList.Add(n);
          }
        }
        else
        {
          manikinList.Add(Enumerations.ManikinNameEnumFromString(Manikin));
        }
      }
      else if (ShowMode == ShowModeEnum.Group)
      {
        manikinList = manikinCapabilities.GetGroup(Group);
      }
      else
      {
        // Response and Sensor modes show one item across all manikins, so every manikin is
        // included.
        foreach (ManikinNameEnum n in Enum.GetValues(typeof(ManikinNameEnum)))
        {
          manikinList.Add(n);
        }
      }

      OnPropertyChanged("ManikinList");
      OnPropertyChanged("Manikin");

      // The flag picks the row source; Copy later uses the same flag to choose its columns.
      if (ShowSensors)
      {
        LoadSensors(manikinList);
      }
      else
      {
        LoadResponses(manikinList);
      }
    }

    /// <summary>
    /// Loads the data for the available responses.
    /// </summary>
    /// <param name="manikinList">list of supported manikins</param>
    private void LoadResponses(List<ManikinNameEnum> manikinList)
    {
      // Shared out-variable for GetChoices; it is reused inside the loop, so its value is read
      // right after each call that sets it.
      string dependentValue = null;
      string defaultValue = null;
      string unusedRangeDefault = null;
      foreach (ResponseType respType in manikinCapabilities.GetAllFeatures())
      {
        // The selection and search filters apply only in Response mode; other modes list every
        // response.
        if (ShowMode == ShowModeEnum.Response)
        {
          if (ResponseShowMode == ResponseShowModeEnum.Selection)
          {
            // Selection mode keeps only the exact full id stored by the SelectedResponse setter.
            if (respType.Id != selectedResponse)
            {
              continue;
            }
          }
          else
          {
            // Search matches a case-insensitive substring of the full id, prefix included; an
            // empty search keeps every response.
            if (!string.IsNullOrEmpty(ResponseSearchText) && !respType.Id.ToLowerInvariant().Contains(ResponseSearchText.ToLowerInvariant()))
            {
              continue;
            }
          }
        }

        // FilterText applies in every mode, also case-insensitively against the full id.
        if (string.IsNullOrEmpty(FilterText) || respType.Id.ToLowerInvariant().Contains(FilterText.ToLowerInvariant()))
        {
          AllResponsesEnum responseResponsesEnum = Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnumFromString(respType.Id);

          foreach (ManikinNameEnum currMan in manikinList)
          {
            bool responseSupportedForCurrentManikin = manikinCapabilities.HasFeature(responseResponsesEnum, currMan);
            // With Filter Supported only supported rows pass; with All both pass. For Unsupported
            // this test passes and the next one drops supported rows, so a supported response
            // under Unsupported is skipped.
            if (Filter != FilterEnum.Supported || responseSupportedForCurrentManikin)
            {
              if (Filter == FilterEnum.Unsupported && responseSupportedForCurrentManikin)
              {
                continue;
              }

              AllResponsesEnum dependency = manikinCapabilities.GetDependency(responseResponsesEnum);

              // Optional attributes that are not present give false for the flags and null for
              // SignificantChange and Decimals.
              var response = new Response
              {
                Id = getShortId(respType.Id),
                Manikin = currMan.ToString(),
                CanBeSetRelative = respType.IsValidCanBeSetRelative ? respType.CanBeSetRelative : false,
                ReadOnly = respType.IsValidReadOnly ? respType.readonly_ : false,
                Supported = responseSupportedForCurrentManikin,
                DataType = respType.DataType,
                SignificantChange = respType.IsValidSignificantChange ? respType.SignificantChange.ToString() : null,
                Decimals = respType.IsValidDecimals ? respType.Decimals.ToString() : null
              };

              // Only supported rows get default and supported values; unsupported rows keep them
              // null and get no DependsOn, so HasDependency is false for them.
              if (responseSupportedForCurrentManikin)
              {

                if (dependency != NO_DEPENDENCY)
                {
                  response.DependsOn = getShortId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnumToString(dependency));

                  // The choices of the dependency response become the dependency values offered
                  // for this row, and the out value becomes the initially selected DependentValue.
                  response.DependencyChoices = manikinCapabilities.GetChoices(dependency, false, out dependentValue, ANY_PLATFORM, currMan, null);
                  response.DependentValue = dependentValue;
                  // Response reads DefaultValue and SupportedValues from these maps keyed by
                  // DependentValue, so an entry is added for every dependency choice.
                  response.DependencyDefaultValueMap = new Dictionary<string, string>();
                  response.DependencyChoiceMap = new Dictionary<string, string>();

                  foreach (var element in response.DependencyChoices)
                  {
                    var dependencyEnumValue = element;
                    // The delegate answers any dependency lookup with this one choice, so the
                    // response's own choices are computed as if the dependency had that value.
                    var choices = manikinCapabilities.GetChoices(responseResponsesEnum, false, out dependentValue, ANY_PLATFORM, currMan,
                        delegate (AllResponsesEnum dependencyEnum)
                        {
                          return dependencyEnumValue;
                        });

                    if (choices.Count() > 0)
                    {
                      // Dictionary.Add throws if DependencyChoices holds the same value twice.
                      response.DependencyDefaultValueMap.Add(element, dependentValue);
                      response.DependencyChoiceMap.Add(element, getSupportedValuesString(choices));
                    }
                    else
                    {
                      // With no enumerated choices the response is treated as numeric, and its
                      // range is computed for this dependency value.
                      ResponseRange range = manikinCapabilities.GetRange(responseResponsesEnum, ANY_PLATFORM, currMan,
                        delegate (AllResponsesEnum dependencyEnum)
                        {
                          return dependencyEnumValue;
                        }, null);

                      if (range != null)
                      {
                        response.DependencyDefaultValueMap.Add(element, range.Default.ToString());
                        response.DependencyChoiceMap.Add(element, getSupportedValuesString(range));
                      }
                      else
                      {
                        // Empty strings keep the maps complete, so a lookup by DependentValue
                        // finds a key even when neither choices nor range exist.
                        response.DependencyDefaultValueMap.Add(element, "");
                        response.DependencyChoiceMap.Add(element, "");
                      }

                    }
                  }
                }
                else
                {
                  var choices = manikinCapabilities.GetChoices(responseResponsesEnum, false, out dependentValue, ANY_PLATFORM, currMan, null);

                  if (choices.Count() > 0)
                  {
                    // For enumerated responses the default comes from GetEnumMap rather than from
                    // the out value of GetChoices.
                    manikinCapabilities.GetEnumMap(responseResponsesEnum, out defaultValue, currMan);

                    response.DefaultValue = defaultValue;
                    response.SupportedValues = getSupportedValuesString(choices);
                  }
                  else
                  {
                    // The out default is used below only when no range is returned.
                    ResponseRange range = manikinCapabilities.GetRange(responseResponsesEnum, ANY_PLATFORM, currMan, null, null, out unusedRangeDefault);

                    if (range != null)
                    {
                      response.DefaultValue = range.Default.ToString();
                      response.SupportedValues = getSupportedValuesString(range);
                    }
                    else if (!string.IsNullOrEmpty(unusedRangeDefault))
                    {
                      response.DefaultValue = unusedRangeDefault;

                      // Boolean responses with only a default get a fixed value list; other data
                      // types keep SupportedValues null, which Copy writes as an empty cell.
                      if (respType.DataType == "Bool")
                      {
                        response.SupportedValues = "true, false";
                      }
                    }
                    else
                    {
                      // Neither choices, range nor default were found, so both columns are set to
                      // empty strings.
                      response.DefaultValue = response.SupportedValues = "";
                    }
                  }
                }
              }

              ResponseList.Add(response);
            }
          }
        }
      }

      OnPropertyChanged("ResponseList");
    }

    /// <summary>
    /// Loads the data for the available sensors.
    /// </summary>
    /// <param name="manikinList">list of supported manikins</param>
    private void LoadSensors(List<ManikinNameEnum> manikinList)
    {
      // Mirrors LoadResponses: selection or search in Sensor mode, then FilterText, then the
      // support Filter per manikin.
      foreach (SensorType sensorType in manikinCapabilities.GetAllSensors())
      {
        if (ShowMode == ShowModeEnum.Sensor)
        {
          if (ResponseShowMode == ResponseShowModeEnum.Selection)
          {
            // Selection compares the full id stored with SENSOR_PREFIX by the SelectedSensor
            // setter.
            if (sensorType.Id != selectedSensor)
            {
              continue;
            }
          }
          else
          {
            if (!string.IsNullOrEmpty(SensorSearchText) && !sensorType.Id.ToLowerInvariant().Contains(SensorSearchText.ToLowerInvariant()))
            {
              continue;
            }
          }
        }

        if (string.IsNullOrEmpty(FilterText) || sensorType.Id.ToLowerInvariant().Contains(FilterText.ToLowerInvariant()))
        {
          foreach (ManikinNameEnum currMan in manikinList)
          {
            bool sensorSupportedForCurrentManikin = manikinCapabilities.IsSensorCompatible(sensorType.Id, ANY_PLATFORM, currMan);
            if (Filter != FilterEnum.Supported || sensorSupportedForCurrentManikin)
            {
              if (Filter == FilterEnum.Unsupported && sensorSupportedForCurrentManikin)
              {
                continue;
              }

              // Unlike response rows, sensor rows keep the full prefixed id, which is also the key
              // FindEventTriggeredBySensor compares against.
              var sensor = new Response
              {
                Id = sensorType.Id,
                Manikin = currMan.ToString(),
                Supported = sensorSupportedForCurrentManikin,
                TriggeredEvent = FindEventTriggeredBySensor(sensorType.Id)
              };
              ResponseList.Add(sensor);
            }
          }
        }
      }

      OnPropertyChanged("ResponseList");
    }
    #endregion Public methods

    /// <summary>
    /// Copies the response list with the selected filter columns to the clipboard.
    /// </summary>
    public void Copy()
    {
      // Tabs separate the columns; this form pastes into spreadsheet cells.
      string columnSeparator = "\t";
      var sb = new StringBuilder();

      // Uses the same flag that chose LoadSensors or LoadResponses, so the header matches the rows
      // in ResponseList.
      if (ShowSensors)
      {
        sb.AppendLine(string.Join(columnSeparator, new string[]
        {
          "Id", "Manikin", "Supported" , "TriggeredEvent"
        }));

        foreach (Response response in ResponseList)
        {
          // Boolean cells are written through ToString, giving "True" or "False".
          sb.AppendLine(string.Join(columnSeparator, new object[]
          {
            response.Id, response.Manikin, response.Supported, response.TriggeredEvent
          }));
        }
      }
      else
      {
        sb.AppendLine(string.Join(columnSeparator, new string[]
        {
          "Id", "Manikin", "Can be set relative", "Read only", "Supported", "Data type", "Significant change", "Decimals", "Depends on", "Dependency value", "Default value", "Supported values"
        }));

        foreach (Response response in ResponseList)
        {
          // A row with a dependency expands into one line per dependency choice, each with that
          // choice's default and supported values.
          if (response.HasDependency)
          {
            foreach (string c in response.DependencyChoices)
            {
              sb.AppendLine(string.Join(columnSeparator, new object[]
              {
                response.Id, response.Manikin, response.CanBeSetRelative, response.ReadOnly, response.Supported, response.DataType, response.SignificantChange, response.Decimals,
                response.DependsOn, c, response.DependencyDefaultValueMap[c],
                response.DependencyChoiceMap[c].Replace(Environment.NewLine, ", ")
              }));
            }
          }
          else
          {
            // The two empty cells fill the Depends on and Dependency value columns, keeping all
            // rows at twelve columns.
            sb.AppendLine(string.Join(columnSeparator, new object[]
            {
              response.Id, response.Manikin, response.CanBeSetRelative, response.ReadOnly, response.Supported, response.DataType, response.SignificantChange, response.Decimals,
              "", "",
              (response.DefaultValue == null ? "" : response.DefaultValue),
              (response.SupportedValues == null ? "" : response.SupportedValues.Replace(Environment.NewLine, ", "))
            }));
          }
        }
      }

      Clipboard.SetData(DataFormats.Text, sb.ToString());
    }

    /// <summary>
    /// Gets the supported values string without default setting.
    /// </summary>
    /// <param name="choices">The choices.</param>
    /// <returns></returns>
    private string getSupportedValuesString(List<string> choices)
    {
      // Separator choice follows oneLine: for ["a", "b", "c"] it gives "a, b, c" or the three
      // values on separate lines; an empty list gives "".
      var sb = new StringBuilder();
      bool first = true;
      foreach (string pch in choices)
      {
        if (first)
        {
          first = false;
        }
        else
        {
          if (oneLine)
          {
            sb.Append(", ");
          }
          else
          {
            sb.AppendLine();
          }
        }
        sb.Append(pch);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Gets the short representation of the index.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    private string getShortId(string id)
    {
      // Assumes the id starts with RESPONSE_PREFIX and has at least its length; a null id throws.
      // Example: "Zalrevel.Response.X" gives "X".
      return id.Substring(RESPONSE_PREFIX.Length);
    }

    /// <summary>
    /// Gets the short representation of the index.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    private string getShortSensorId(string id)
    {
      // Initialize leaves selectedSensor null when there are no sensors, and this returns "" in
      // that case.
      if (id == null)
      {
        return "";
      }
      return id.Substring(SENSOR_PREFIX.Length);
    }

    /// <summary>
    /// Gets the supported values string.
    /// </summary>
    /// <param name="range"></param>
    /// <returns></returns>
    private string getSupportedValuesString(ResponseRange range)
    {
      // Formats a range as "min - max", for example a range from 0 to 100 becomes "0 - 100".
      return string.Format("{0} - {1}", range.Min.ToString(), range.Max.ToString());
    }

    #region Event handlers
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Property changed event handler.</summary>
    /// <param name="propertyName">the name of the property.</param>
    private void OnPropertyChanged(string propertyName)
    {
      // Skips raising when nothing is subscribed, which is the case while the constructor runs
      // before a view binds.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion Event handlers

    /// <summary>
    /// Gets the the event which is triggered by the sensor.
    /// </summary>
    /// <param name="sensorId"></param>
    /// <returns>The event id or null if the senosor does not trigger an event.</returns>
    private string FindEventTriggeredBySensor(string sensorId)
    {
      // The event capabilities are read from the assembly's manifest resource on the first call
      // only; later calls reuse the parsed object.
      if (manikinEventCapabilities == null)
      {
        manikinEventCapabilities = new ManikinCapabilities();
        Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ManikinCapabilitiesEditor.Resources.EventCapabilities.xml");
        try
        {
          manikinEventCapabilities.FromXmlStream(stream);
        }
        catch (LtValidationException ltex)
        {
          // On a validation error the message is shown, and the empty object stays cached, so
          // later calls find no events instead of parsing again.
          MessageBox.Show("Could not parse EventCapabilites.xml: " + ltex.ToString());
        }
      }

      // With no Events section every sensor yields null.
      if (manikinEventCapabilities.Events != null)
      {
        var events = manikinEventCapabilities.Events.EventCol;

        foreach (EventType eventType in events)
        {
          // Returns the first event whose optional sensor id equals the full sensor id, compared
          // case-sensitively.
          if (eventType.IsValidTriggeredAlsoBySensorId && eventType.TriggeredAlsoBySensorId.Equals(sensorId))
          {
            return eventType.Id;
          }
        }
      }

      // No matching event found, so the TriggeredEvent column stays null.
      return null;
    }

    /// <summary>
    /// Response selection modes.
    /// </summary>
    public enum ResponseShowModeEnum
    {
      /// <summary>Selection.</summary>
      Selection,
      /// <summary>Search.</summary>
      Search
    }

    /// <summary>
    /// Enumerates the types of filters available.
    /// </summary>
    public enum FilterEnum
    {
      /// <summary>Supported only</summary>
      Supported,
      /// <summary>Unsupprted only</summary>
      Unsupported,
      /// <summary>All responses</summary>
      All
    }

    /// <summary>
    /// Enumerates the the type of listings to be shown.
    /// </summary>
    public enum ShowModeEnum
    {
      /// <summary>list all responses for a single manikin.</summary>
      Manikin,
      /// <summary>list all responses for a manikin group.</summary>
      Group,
      /// <summary>list single responses for all manikins.</summary>
      Response,
      /// <summary>list single sensor for all manikins.</summary>
      Sensor
    }
  }
}
