namespace DramevanPlayer.LiveDataService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DuplexMessage", Namespace="http://www.zalrevel.com/dramevan")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DramevanPlayer.LiveDataService.ServerStatusMessage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DramevanPlayer.LiveDataService.ErrorMessage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DramevanPlayer.LiveDataService.ConnectMessage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DramevanPlayer.LiveDataService.DisconnectMessage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DramevanPlayer.LiveDataService.UpdateHtmlMessage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DramevanPlayer.LiveDataService.DeviceMessage))]
    public partial class DuplexMessage : object, System.ComponentModel.INotifyPropertyChanged {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// A live data message containing information
    /// on the server's status that is being polled by the Ui.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerStatusMessage", Namespace="http://www.zalrevel.com/dramevan")]
    public partial class ServerStatusMessage : DramevanPlayer.LiveDataService.DuplexMessage {
        
        private int ClientsConnectedField;
        
        private System.TimeSpan ElapsedRecordingField;
        
        private string ErrorMessageField;
        
        private bool IsRecordingField;
        
        private System.Guid SimulationIdField;
        
        /// <summary>
        /// How many subscriber clients are connected to the server
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ClientsConnected {
            get {
                return this.ClientsConnectedField;
            }
            set {
                if ((this.ClientsConnectedField.Equals(value) != true)) {
                    this.ClientsConnectedField = value;
                    this.RaisePropertyChanged("ClientsConnected");
                }
            }
        }
        
        /// <summary>
        /// If recording, returns the current delta time
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan ElapsedRecording {
            get {
                return this.ElapsedRecordingField;
            }
            set {
                if ((this.ElapsedRecordingField.Equals(value) != true)) {
                    this.ElapsedRecordingField = value;
                    this.RaisePropertyChanged("ElapsedRecording");
                }
            }
        }
        
        /// <summary>
        /// The last error message
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        
        /// <summary>
        /// Is the server currently recording?
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRecording {
            get {
                return this.IsRecordingField;
            }
            set {
                if ((this.IsRecordingField.Equals(value) != true)) {
                    this.IsRecordingField = value;
                    this.RaisePropertyChanged("IsRecording");
                }
            }
        }
        
        /// <summary>
        /// The current simulation Identifer as per the status page
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SimulationId {
            get {
                return this.SimulationIdField;
            }
            set {
                if ((this.SimulationIdField.Equals(value) != true)) {
                    this.SimulationIdField = value;
                    this.RaisePropertyChanged("SimulationId");
                }
            }
        }
    }
    
    /// <summary>
    /// Send to the UI when an error occurred, such as a communications error
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ErrorMessage", Namespace="http://www.zalrevel.com/dramevan")]
    public partial class ErrorMessage : DramevanPlayer.LiveDataService.DuplexMessage {
        
        private int DeviceIdField;
        
        private string MessageField;
        
        /// <summary>
        /// The device Id (or 0 for general communications errors)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                if ((this.DeviceIdField.Equals(value) != true)) {
                    this.DeviceIdField = value;
                    this.RaisePropertyChanged("DeviceId");
                }
            }
        }
        
        /// <summary>
        /// The error message
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
    }
    
    /// <summary>
    /// Send to the UI to denote that a connection was just performed with a client.
    /// May be sent at any time.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectMessage", Namespace="http://www.zalrevel.com/dramevan")]
    public partial class ConnectMessage : DramevanPlayer.LiveDataService.DuplexMessage {
    }
    
    /// <summary>
    /// Send to the UI to denote that a client disconnected normally. May be sent
    /// at any time. On abrupt disconnects, no message may be sent at all.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DisconnectMessage", Namespace="http://www.zalrevel.com/dramevan")]
    public partial class DisconnectMessage : DramevanPlayer.LiveDataService.DuplexMessage {
    }
    
    /// <summary>
    /// Send to the UI to request the browser to refresh all elements within it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateHtmlMessage", Namespace="http://www.zalrevel.com/dramevan")]
    public partial class UpdateHtmlMessage : DramevanPlayer.LiveDataService.DuplexMessage {
    }
    
    /// <summary>
    /// Message containing a list of All devices.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceMessage", Namespace="http://schemas.datacontract.org/2004/07/Dramevan.Web.Service.Messages")]
    public partial class DeviceMessage : DramevanPlayer.LiveDataService.DuplexMessage {
        
        private System.Collections.Generic.List<DramevanPlayer.LiveDataService.Device> DevicesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DramevanPlayer.LiveDataService.Device> Devices {
            get {
                return this.DevicesField;
            }
            set {
                if ((object.ReferenceEquals(this.DevicesField, value) != true)) {
                    this.DevicesField = value;
                    this.RaisePropertyChanged("Devices");
                }
            }
        }
    }
    
    /// <summary>
    /// Represents a single device
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Device", Namespace="http://schemas.datacontract.org/2004/07/Dramevan.Poco")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class Device : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool ActiveField;
        
        private bool DeletedField;
        
        private System.Collections.Generic.List<DramevanPlayer.LiveDataService.DeviceProperty> DevicePropertiesField;
        
        private int IdField;
        
        private string NameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {
            get {
                return this.ActiveField;
            }
            set {
                if ((this.ActiveField.Equals(value) != true)) {
                    this.ActiveField = value;
                    this.RaisePropertyChanged("Active");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Deleted {
            get {
                return this.DeletedField;
            }
            set {
                if ((this.DeletedField.Equals(value) != true)) {
                    this.DeletedField = value;
                    this.RaisePropertyChanged("Deleted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DramevanPlayer.LiveDataService.DeviceProperty> DeviceProperties {
            get {
                return this.DevicePropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.DevicePropertiesField, value) != true)) {
                    this.DevicePropertiesField = value;
                    this.RaisePropertyChanged("DeviceProperties");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Represents a DeviceProperty that is related to a Device.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceProperty", Namespace="http://schemas.datacontract.org/2004/07/Dramevan.Poco")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DeviceProperty : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> DeviceIdField;
        
        private System.Collections.Generic.List<DramevanPlayer.LiveDataService.DevicePropertyOptionValue> DevicePropertyOptionValuesField;
        
        private System.Nullable<int> DeviceTemplateIdField;
        
        private int IdField;
        
        private bool ReadOnlyField;
        
        private string TagField;
        
        private string ValueField;
        
        private bool VisibleField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                if ((this.DeviceIdField.Equals(value) != true)) {
                    this.DeviceIdField = value;
                    this.RaisePropertyChanged("DeviceId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DramevanPlayer.LiveDataService.DevicePropertyOptionValue> DevicePropertyOptionValues {
            get {
                return this.DevicePropertyOptionValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.DevicePropertyOptionValuesField, value) != true)) {
                    this.DevicePropertyOptionValuesField = value;
                    this.RaisePropertyChanged("DevicePropertyOptionValues");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DeviceTemplateId {
            get {
                return this.DeviceTemplateIdField;
            }
            set {
                if ((this.DeviceTemplateIdField.Equals(value) != true)) {
                    this.DeviceTemplateIdField = value;
                    this.RaisePropertyChanged("DeviceTemplateId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// Is this DeviceProperty read only?
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReadOnly {
            get {
                return this.ReadOnlyField;
            }
            set {
                if ((this.ReadOnlyField.Equals(value) != true)) {
                    this.ReadOnlyField = value;
                    this.RaisePropertyChanged("ReadOnly");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tag {
            get {
                return this.TagField;
            }
            set {
                if ((object.ReferenceEquals(this.TagField, value) != true)) {
                    this.TagField = value;
                    this.RaisePropertyChanged("Tag");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                if ((object.ReferenceEquals(this.ValueField, value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
        
        /// <summary>
        /// Is this DeviceProperty visible in the UI?
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Visible {
            get {
                return this.VisibleField;
            }
            set {
                if ((this.VisibleField.Equals(value) != true)) {
                    this.VisibleField = value;
                    this.RaisePropertyChanged("Visible");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Simple Value object that contains the id and string represenation of a Device Property's value property
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DevicePropertyOptionValue", Namespace="http://schemas.datacontract.org/2004/07/Dramevan.Poco")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DevicePropertyOptionValue : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int DevicePropertyIdField;
        
        private int IdField;
        
        private string NameField;
        
        private string OptionValueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DevicePropertyId {
            get {
                return this.DevicePropertyIdField;
            }
            set {
                if ((this.DevicePropertyIdField.Equals(value) != true)) {
                    this.DevicePropertyIdField = value;
                    this.RaisePropertyChanged("DevicePropertyId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OptionValue {
            get {
                return this.OptionValueField;
            }
            set {
                if ((object.ReferenceEquals(this.OptionValueField, value) != true)) {
                    this.OptionValueField = value;
                    this.RaisePropertyChanged("OptionValue");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
