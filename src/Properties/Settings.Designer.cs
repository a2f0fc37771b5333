namespace Elrivik.Properties
{
    /// <summary>
    /// The program's user-scoped settings, kept between runs by Save().
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("English")]
        public string ProgramLanguage
        {
            get { return ((string)(this["ProgramLanguage"])); }
            set { this["ProgramLanguage"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProgramVersion
        {
            get { return ((string)(this["ProgramVersion"])); }
            set { this["ProgramVersion"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsActivated
        {
            get { return ((bool)(this["IsActivated"])); }
            set { this["IsActivated"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasActivation
        {
            get { return ((bool)(this["HasActivation"])); }
            set { this["HasActivation"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultLecturesFolder
        {
            get { return ((string)(this["DefaultLecturesFolder"])); }
            set { this["DefaultLecturesFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultPackAndGoFolder
        {
            get { return ((string)(this["DefaultPackAndGoFolder"])); }
            set { this["DefaultPackAndGoFolder"] = value; }
        }
    }
}
