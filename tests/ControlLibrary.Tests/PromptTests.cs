using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>Start-up: the prompts and product codes read from the prompt database over ODBC.</summary>
    public class PromptTests
    {
        public PromptTests()
        {
            TestData.InitializePrompts();
        }

        [Fact]
        public void StartReadsThePromptsOfTheRegisteredLanguage()
        {
            // The registry's language (1033) selects a column with no texts of its own; they fall back to English.
            Assert.Equal("Home", OleDbReader.ReadPrompt("IDS_TAB_HOME", OleDbReader.PromptClass.Tab));
            Assert.Equal("Licence", OleDbReader.ReadPrompt("IDS_TAB_LICENCE", OleDbReader.PromptClass.Tab));
            Assert.Contains("{2}", OleDbReader.ReadPrompt("IDS_VERSION", OleDbReader.PromptClass.General));
            Assert.Equal("Close application", OleDbReader.ReadPrompt("IDS_CRASH_CLOSEAPP", OleDbReader.PromptClass.Crash));
        }

        [Fact]
        public void StartReadsThePromptsForTheRomanianLanguage()
        {
            // The prompts are read once per process, so this start runs in a domain of its own, on copies of its own.
            // Loading the tests there points the process at other data, so that is put back after.
            string[] names = { "MONO_REGISTRY_PATH", "ODBCINI", "XDG_CONFIG_HOME" };
            string[] values = Array.ConvertAll(names, Environment.GetEnvironmentVariable);
            AppDomain domain = AppDomain.CreateDomain("Romanian", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(StartInRomanian);
            }
            finally
            {
                AppDomain.Unload(domain);
                for (int i = 0; i < names.Length; i++)
                    Environment.SetEnvironmentVariable(names[i], values[i]);
            }
        }

        private static void StartInRomanian()
        {
            string unused = TestData.Folder;
            Registry.SetValue(Properties.Settings.Default._Reg_Bridetra_HKLM_Key, Properties.Settings.Default._Reg_Bridetra_HKLM_Language, "1048");
            OleDbReader.Initialize();
            Assert.Equal("Home", OleDbReader.ReadPrompt("IDS_TAB_HOME", OleDbReader.PromptClass.Tab));
        }

        [Fact]
        public void PromptsAreKeptPerClass()
        {
            Assert.Equal("Tip of the day", OleDbReader.ReadPrompt("IDS_TIP_CATEGORY_1", OleDbReader.PromptClass.BridetraTips));
            Assert.Equal("[DB Err]", OleDbReader.ReadPrompt("IDS_TIP_CATEGORY_1", OleDbReader.PromptClass.BridetraControl));
            Assert.Equal("[DB Err]", OleDbReader.ReadPrompt("IDS_NO_SUCH_PROMPT", OleDbReader.PromptClass.Tab));
        }

        [Fact]
        public void StartFindsTheSteelApplicationInstalledWithItsEnvironmentPath()
        {
            // What DependencyResolver.SetEnvironmentPaths checks before it adds the path, or else greys out the editors.
            Assert.True(Utilities.IsProductInstalled(OleDbReader.Products.Steel));
            string path = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Steel_HKLM_Environment, Properties.Settings.Default._Reg_Steel_HKLM_AddPath) as string;
            Assert.True(File.Exists(Path.Combine(path, "CadHostApi.dll")));
        }

        [Fact]
        public void AProductIsInstalledWhenOneOfItsCodesIsAnUninstallKey()
        {
            Assert.False(Utilities.IsProductInstalled(OleDbReader.Products.Design));
            const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{5B0D1C1E-3A1F-4C70-9E51-7C3A2D000071}";
            Registry.SetValue(key, "DisplayName", "Design");
            Assert.True(Utilities.IsProductInstalled(OleDbReader.Products.Design));
            Assert.False(Utilities.IsProductInstalled(OleDbReader.Products.Concrete));
        }
    }
}
