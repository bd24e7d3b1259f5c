/*
 * An options page that fills its fields from the application settings store and the registry, and
 * writes them back as the user edits. The constructor loads everything through FilerReadSettings,
 * logging any exception, so the page still appears with whatever was filled before the failure.
 * Leaving a text field or RSS check box saves the whole settings set again, and the RSS boxes also
 * reset the shared feed control. The update check boxes and the projects folder go straight to the
 * registry. A folder choice is checked for read-only folders and confirmed, the project browser is
 * refreshed, and the fields are re-read from the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ControlLibrary.Properties;
using Microsoft.Win32;

namespace ControlLibrary {
    // ---------------------------------------------------------------------------
    public partial class OptionsPage : System.Windows.Controls.UserControl {
        /// <summary>
        /// Static values copied from Settings.Default when the type is first used; the methods
        /// below read Settings.Default directly.
        /// </summary>
        public static readonly string BridetraXPosition = Settings.Default._Reg_Bridetra_HKCR_XPosition;
        public static readonly string BridetraYPosition = Settings.Default._Reg_Bridetra_HKCR_YPosition;
        public static readonly string BridetraSizeX = Settings.Default._Reg_Bridetra_HKCR_SizeX;
        public static readonly string BridetraSizeY = Settings.Default._Reg_Bridetra_HKCR_SizeY;
        public static readonly string BridetraRegistryPath = Settings.Default._Reg_Bridetra_HKCR_Key_General;
        public static readonly string BridetraProjectsPath = Settings.Default._Reg_Bridetra_HKCR_ProjectsPath;
        public static readonly string BridetraLastProject = Settings.Default._Reg_Bridetra_HKCR_LastProject;
        public static readonly string BridetraLastFile = Settings.Default._Reg_Bridetra_HKCR_LastFile;
        public static readonly string BridetraUpdateDialog = Settings.Default._Reg_Bridetra_HKCR_UpdateDialog;
        public static readonly string BridetraUpdateEngine = Settings.Default._Reg_Bridetra_HKCR_UpdateEngine;
        public static readonly int filerProjectsFolder = Settings.Default._Filer_ProjectFolder;
        public static readonly int filerProjectsLast = Settings.Default._Filer_ProjectLast;
        public static readonly int filerProjectsFile = Settings.Default._Filer_ProjectsFile;

        /// <summary>
        /// Prompt keys for the option labels and check boxes, all read from the options prompt
        /// class.
        /// </summary>
        private readonly string optionsConcreteParameters = "IDS_CONCRETE_PARAMETERS";
        private readonly string optionsSteelParameters = "IDS_STEEL_PARAMETERS";
        private readonly string optionsDesignParameters = "IDS_DESIGN_PARAMETERS";
        private readonly string optionsProjectsPath = "IDS_PROJECTS_PATH";
        private readonly string optionsLastProject = "IDS_LAST_PROJECT";
        private readonly string optionsLastFile = "IDS_LAST_FILE";
        private readonly string optionsProxyConnection = "IDS_PROXY_CONNECTION";
        private readonly string optionsProxyUser = "IDS_PROXY_USER";
        private readonly string optionsProxyPassword = "IDS_PROXY_PASSWORD";
        private readonly string optionsRssNews = "IDS_RSS_NEWS";
        private readonly string optionsRssFaq = "IDS_RSS_FAQ";
        private readonly string optionsRssReference = "IDS_RSS_REFERENCES";
        private readonly string optionsUpdateDialog = "IDS_UPDATE_DIALOG";
        private readonly string optionsUpdateEngine = "IDS_UPDATE_ENGINE";
        /// <summary>
        /// Not readonly because InitializePrompts replaces the key with the prompt text read from
        /// the project class; UpdateProjectFolder then shows that text.
        /// </summary>
        private string directoryError02 = "IDS_ERROR_DIRECTORY_02";

        // ---------------------------------------------------------------------------
        private void InitializePrompts() {
            this.TxtConcreteParameters.Text = OleDbReader.ReadPrompt(optionsConcreteParameters, OleDbReader.PromptClass.BridetraOptions);
            this.TxtSteelParameters.Text = OleDbReader.ReadPrompt(optionsSteelParameters, OleDbReader.PromptClass.BridetraOptions);
            this.TxtDesignParameters.Text = OleDbReader.ReadPrompt(optionsDesignParameters, OleDbReader.PromptClass.BridetraOptions);
            this.TxtProjectPath.Text = OleDbReader.ReadPrompt(optionsProjectsPath, OleDbReader.PromptClass.BridetraOptions);
            this.TxtLastProject.Text = OleDbReader.ReadPrompt(optionsLastProject, OleDbReader.PromptClass.BridetraOptions);
            this.TxtLastFile.Text = OleDbReader.ReadPrompt(optionsLastFile, OleDbReader.PromptClass.BridetraOptions);
            this.TxtConnection.Text = OleDbReader.ReadPrompt(optionsProxyConnection, OleDbReader.PromptClass.BridetraOptions);
            this.TxtUser.Text = OleDbReader.ReadPrompt(optionsProxyUser, OleDbReader.PromptClass.BridetraOptions);
            this.TxtPass.Text = OleDbReader.ReadPrompt(optionsProxyPassword, OleDbReader.PromptClass.BridetraOptions);
            this.CheckNews.Content = OleDbReader.ReadPrompt(optionsRssNews, OleDbReader.PromptClass.BridetraOptions);
            this.CheckFaq.Content = OleDbReader.ReadPrompt(optionsRssFaq, OleDbReader.PromptClass.BridetraOptions);
            this.CheckRef.Content = OleDbReader.ReadPrompt(optionsRssReference, OleDbReader.PromptClass.BridetraOptions);
            this.CheckUpdateDialog.Content = OleDbReader.ReadPrompt(optionsUpdateDialog, OleDbReader.PromptClass.BridetraOptions);
            this.CheckUpdateEngine.Content = OleDbReader.ReadPrompt(optionsUpdateEngine, OleDbReader.PromptClass.BridetraOptions);
            // After this line the field holds message text rather than a key, so calling
            // InitializePrompts twice would look up the text as a key.
            directoryError02 = OleDbReader.ReadPrompt(directoryError02, OleDbReader.PromptClass.BridetraProject);
        }

        // ---------------------------------------------------------------------------
        public OptionsPage () {
            // Component setup must come before the prompts and the settings read, which both
            // assign to named elements.
            InitializeComponent();
            InitializePrompts();
            // A failure part way through the read is logged and the rest of the fields keep their
            // initial values. An example is a stored flag that Convert.ToBoolean cannot parse.
            try {
                FilerReadSettings();
            } catch (Exception e) {
                Utilities.LogException(e);
            }
        }

        // ---------------------------------------------------------------------------
        private void FilerWriteSettings() {
            // The store is cleared and then every field is saved from the current controls, so
            // each call rewrites the whole set, not only the field that changed.
            Utilities.ClearSettings();
            Utilities.SaveSettings(Settings.Default._Filer_ConcreteParams, EditConcreteParameters.Text);
            Utilities.SaveSettings(Settings.Default._Filer_SteelParams, EditSteelParameters.Text);
            Utilities.SaveSettings(Settings.Default._Filer_DesignParams, EditDesignParameters.Text);
            Utilities.SaveSettings(Settings.Default._Filer_ProxyName, EditUser.Text);
            Utilities.SaveSettings(Settings.Default._Filer_ProxyPass, EditPass.Password);
            // bool.ToString gives "True" or "False", which Convert.ToBoolean in FilerReadSettings
            // parses back.
            Utilities.SaveSettings(Settings.Default._Filer_RSSNews, CheckNews.IsChecked.Value.ToString());
            Utilities.SaveSettings(Settings.Default._Filer_RSSRef, CheckRef.IsChecked.Value.ToString());
            Utilities.SaveSettings(Settings.Default._Filer_RSSFaq, CheckFaq.IsChecked.Value.ToString());
        }

        // ---------------------------------------------------------------------------
        private void FilerReadSettings() {
            EditConcreteParameters.Text = Utilities.ReadSettings(Settings.Default._Filer_ConcreteParams);
            // When no steel setting is stored, a default is built from the steel data path that
            // ApplicationsPage reports. It is saved at once so the next load finds it. If that
            // path is also empty, the field keeps its initial text and nothing is saved.
            string data = Utilities.ReadSettings(Settings.Default._Filer_SteelParams);
            if (string.IsNullOrEmpty(data)) {
                string path = ApplicationsPage.Instance.GetSteelDataPath();
                if (!string.IsNullOrEmpty(path)) {
                    EditSteelParameters.Text = string.Format(Settings.Default._Settings_SteelTemplate, path);
                    Utilities.SaveSettings(Settings.Default._Filer_SteelParams, EditSteelParameters.Text);
                }
            } else {
                EditSteelParameters.Text = data;
            }
            EditDesignParameters.Text = Utilities.ReadSettings(Settings.Default._Filer_DesignParams);
            EditUser.Text = Utilities.ReadSettings(Settings.Default._Filer_ProxyName);
            EditPass.Password = Utilities.ReadSettings(Settings.Default._Filer_ProxyPass);
            // Convert.ToBoolean on a string gives false for null, accepts "True" or "False" in any
            // case, and throws FormatException for anything else, which stops the read here.
            CheckNews.IsChecked = System.Convert.ToBoolean(Utilities.ReadSettings(Settings.Default._Filer_RSSNews));
            CheckRef.IsChecked = System.Convert.ToBoolean(Utilities.ReadSettings(Settings.Default._Filer_RSSRef));
            CheckFaq.IsChecked = System.Convert.ToBoolean(Utilities.ReadSettings(Settings.Default._Filer_RSSFaq));

            // The "as string" cast gives null when the registry value is absent or is not a
            // string.
            EditProjectPath.Text = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_ProjectsPath) as string;
            EditLastProject.Text = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastProject) as string;
            EditLastFile.Text = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastFile) as string;
            var dialog = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_UpdateDialog);
            var engine = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_UpdateEngine);
            // Convert.ToBoolean on an object gives false for null. For an integer such as a DWord
            // value, 0 gives false and any other number gives true.
            CheckUpdateDialog.IsChecked = System.Convert.ToBoolean(dialog);
            CheckUpdateEngine.IsChecked = System.Convert.ToBoolean(engine);
        }

        // ---------------------------------------------------------------------------
        private void EditConcreteLostFocus(object sender, RoutedEventArgs e) {
            // Each lost-focus handler calls the same full save, so the field that triggered it is
            // not singled out.
            FilerWriteSettings();
        }

        // ---------------------------------------------------------------------------
        private void EditSteelLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
        }

        // ---------------------------------------------------------------------------
        private void EditDesignLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
        }

        // ---------------------------------------------------------------------------
        private void EditUserLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
        }

        // ---------------------------------------------------------------------------
        private void EditPassLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
        }

        // ---------------------------------------------------------------------------
        private void CheckNewsLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
            // The RSS flags are saved before the shared feed control is reset.
            AstRssFeedControl.InstancedRssControl.ResetFeeder();
        }

        // ---------------------------------------------------------------------------
        private void CheckFaqLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
            AstRssFeedControl.InstancedRssControl.ResetFeeder();
        }

        // ---------------------------------------------------------------------------
        private void CheckRefLostFocus(object sender, RoutedEventArgs e) {
            FilerWriteSettings();
            AstRssFeedControl.InstancedRssControl.ResetFeeder();
        }

        // ---------------------------------------------------------------------------
        private void UpdateDialogClicked(object sender, RoutedEventArgs e) {
            // The sender is the update-dialog check box itself. When it is checked, the engine
            // check box is disabled. The checked state is then stored as a DWord under the general
            // key.
            System.Windows.Controls.CheckBox box = sender as System.Windows.Controls.CheckBox;
            CheckUpdateEngine.IsEnabled = !box.IsChecked.Value;
            Utilities.WriteRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_UpdateDialog, box.IsChecked, RegistryValueKind.DWord);
        }

        // ---------------------------------------------------------------------------
        private void UpdateEngineClicked(object sender, RoutedEventArgs e) {
            // Writes the engine flag the same way as the dialog flag, without changing any other
            // control.
            System.Windows.Controls.CheckBox box = sender as System.Windows.Controls.CheckBox;
            Utilities.WriteRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_UpdateEngine, box.IsChecked, RegistryValueKind.DWord);
        }

        // ---------------------------------------------------------------------------
        private void BrowseFolderClick(object sender, RoutedEventArgs e) {
            // Uses the Windows Forms folder dialog, starting at the current projects path and
            // using the path label as its description. Only an OK result changes the path and runs
            // the folder update.
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = TxtProjectPath.Text;
            dialog.ShowNewFolderButton = true;
            dialog.SelectedPath = EditProjectPath.Text;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                EditProjectPath.Text = dialog.SelectedPath;
                UpdateProjectFolder();
            }
        }

        // ---------------------------------------------------------------------------
        private void UpdateProjectFolder() {
            // Collects the read-only folders that the warning is about. If the chosen folder is
            // writable, each of its immediate subfolders that is read-only is added. Otherwise the
            // chosen folder alone is added. For example, a writable D:\Projects with subfolders A
            // (read-only) and B gives a list of one entry, A.
            List<string> folders = new List<string>();
            if (!Utilities.IsFolderReadOnly(EditProjectPath.Text)) {
                string[] dirs = System.IO.Directory.GetDirectories(EditProjectPath.Text);
                for (int i = 0;i < dirs.Length;++i) {
                    if (Utilities.IsFolderReadOnly(dirs[i])) {
                        folders.Add(dirs[i]);
                    }
                }
            } else {
                folders.Add(EditProjectPath.Text);
            }
            // The result defaults to Yes, so the path is saved without a prompt when no read-only
            // folder was found.
            System.Windows.MessageBoxResult result = System.Windows.MessageBoxResult.Yes;
            if (folders.Count != 0) {
                // The warning uses the main window's title as its caption, and only a Yes answer
                // lets the path be saved.
                result = BridetraMessageBox.Show(directoryError02, System.Windows.Application.Current.MainWindow.Title,
                System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxButton.YesNo);
            }
            if (result == System.Windows.MessageBoxResult.Yes) {
                Utilities.WriteRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_ProjectsPath, EditProjectPath.Text);
            }
            // The project browser is refreshed whatever the answer was.
            ProjectsPage.Instance.InitProjectBrowser();
            // Re-reading the registry puts the stored path back into the edit box, so after a No
            // answer the box shows the previous path instead of the one just chosen.
            EditProjectPath.Text = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_ProjectsPath) as string;
            EditLastProject.Text = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastProject) as string;
            EditLastFile.Text = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_General, Settings.Default._Reg_Bridetra_HKCR_LastFile) as string;
        }
    }
}
