namespace AstDocReport.Settings {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class AstDocReport : global::System.Configuration.ApplicationSettingsBase {
        
        private static AstDocReport defaultInstance = ((AstDocReport)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AstDocReport())));
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static AstDocReport Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("JointCalculationDetailedReport.xslt")]
        public string JointCalculationDetailedReportTransformation {
            get {
                return ((string)(this["JointCalculationDetailedReportTransformation"]));
            }
            set {
                this["JointCalculationDetailedReportTransformation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("JointCalculationShortReport.xslt")]
        public string JointCalculationShortReportTransformation {
            get {
                return ((string)(this["JointCalculationShortReportTransformation"]));
            }
            set {
                this["JointCalculationShortReportTransformation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("JointCalculationConclusionReport.xslt")]
        public string JointCalculationConclusionTransformation {
            get {
                return ((string)(this["JointCalculationConclusionTransformation"]));
            }
            set {
                this["JointCalculationConclusionTransformation"] = value;
            }
        }
    }
}
