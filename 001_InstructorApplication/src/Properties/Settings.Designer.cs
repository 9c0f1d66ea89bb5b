namespace InstructorApplication.Properties
{
    /// <summary>The user's settings of the console: the manikin options and the window's place.</summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RFIDEnabled
        {
            get { return (bool)this["RFIDEnabled"]; }
            set { this["RFIDEnabled"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InternalCompressorEnabled
        {
            get { return (bool)this["InternalCompressorEnabled"]; }
            set { this["InternalCompressorEnabled"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsMuteManikinSounds
        {
            get { return (bool)this["IsMuteManikinSounds"]; }
            set { this["IsMuteManikinSounds"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int VirtualManikinType
        {
            get { return (int)this["VirtualManikinType"]; }
            set { this["VirtualManikinType"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int Top
        {
            get { return (int)this["Top"]; }
            set { this["Top"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int Left
        {
            get { return (int)this["Left"]; }
            set { this["Left"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1200")]
        public int Width
        {
            get { return (int)this["Width"]; }
            set { this["Width"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900")]
        public int Height
        {
            get { return (int)this["Height"]; }
            set { this["Height"] = value; }
        }
    }
}
