namespace ManikinCapabilitiesEditor
{
  using System.Collections.Generic;
  using System.ComponentModel;

  /// <summary>
  /// A response.
  /// </summary>
  internal class Response : INotifyPropertyChanged
  {
    #region Private fields
    private string defaultValue;
    private string supportedValue;
    private string triggeredEvent;
    private string dependentValue;
    #endregion Private fields

    #region Public fields
    /// <summary>The default value for each value of the dependency.</summary>
    public Dictionary<string, string> DependencyDefaultValueMap;

    /// <summary>The supported values for each value of the dependency.</summary>
    public Dictionary<string, string> DependencyChoiceMap;
    #endregion Public fields

    #region Constructor
    public Response()
    {
      // A null DependsOn makes HasDependency false until LoadResponses sets a dependency.
      DependsOn = null;
    }
    #endregion Constructor

    #region Public properties
    /// <summary>Gets or sets the id.</summary>
    public string Id { get; set; }

    /// <summary>Gets or sets the manikin name.</summary>
    public string Manikin { get; set; }

    /// <summary>Gets or sets the "CanBeSetRelative" flag.</summary>
    public bool CanBeSetRelative { get; set; }

    /// <summary>Gets or sets the "ReadOnly" flag.</summary>
    public bool ReadOnly { get; set; }

    /// <summary>Gets or sets if the response is supported by the given manikin.</summary>
    public bool Supported { get; set; }

    /// <summary>Gets or sets the data type of the response.</summary>
    public string DataType { get; set; }

    /// <summary>Gets or sets the significant change attribute of the response.</summary>
    public string SignificantChange { get; set; }

    /// <summary>Gets or sets the decimals attribute of the response.</summary>
    public string Decimals { get; set; }

    /// <summary>Gets or sets the default value.</summary>
    public string DefaultValue
    {
      get
      {
        if ( HasDependency )
        {
          // Requires DependentValue to be a key of the map; null throws, and a value missing from
          // the map throws KeyNotFoundException.
          return DependencyDefaultValueMap[DependentValue];
        }
        return defaultValue;
      }
      // Setting this on a dependent response changes only the fallback field, which the getter
      // ignores while HasDependency is true.
      set { defaultValue = value; }
    }

    /// <summary>Gets or sets the supported values.</summary>
    public string SupportedValues
    {
      get
      {
        if ( HasDependency )
        {
          return DependencyChoiceMap[DependentValue];
        }
        return supportedValue;
      }
      set { supportedValue = value; }
    }

    /// <summary>Gets or sets the triggered event.</summary>
    public string TriggeredEvent
    {
      get { return triggeredEvent; }
      set
      {
        triggeredEvent = value;
        OnPropertyChanged("TriggeredEvent");
      }
    }

    /// <summary>Gets or sets the dependendt value.</summary>
    public string DependsOn { get; set; }

    /// <summary>Gets or sets the dependentValue.</summary>
    public string DependentValue
    {
      get { return dependentValue; }
      set
      {
        dependentValue = value;
        // Changing the chosen dependency value changes both derived columns, so both are notified
        // and not this property.
        OnPropertyChanged("DefaultValue");
        OnPropertyChanged("SupportedValues");
      }
    }

    /// <summary>Gets or sets the values the dependent value can take.</summary>
    public List<string> DependencyChoices { get; set; }

    /// <summary>Gets if this response has a dependency.</summary>
    public bool HasDependency
    {
      get
      {
        // Empty counts as no dependency, the same as null.
        return !string.IsNullOrEmpty(DependsOn);
      }
    }
    #endregion Public properties

    #region Event handlers
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>Notifies that the sent property was changed.</summary>
    /// <param name="propertyName">the name of the property.</param>
    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion Event handlers
  }
}
