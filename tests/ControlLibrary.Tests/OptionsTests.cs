using ControlLibrary.Properties;
using Microsoft.Win32;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The options page: what it saves (the settings file when a field loses focus, the registry when a box is clicked) is read again at the next start.</summary>
    public class OptionsTests
    {
        [Fact]
        public void TheOptionsSavedAreReadAgainAtTheNextStart()
        {
            string unused = TestData.Folder;
            Settings settings = Settings.Default;
            Utilities.ClearSettings();
            Utilities.SaveSettings(settings._Filer_SteelParams, "/p \"template.dwt\"");
            Utilities.SaveSettings(settings._Filer_ProxyName, "proxy user");
            Utilities.SaveSettings(settings._Filer_RSSNews, false.ToString());
            bool? engineChecked = true;
            Utilities.WriteRegistryEntry(settings._Reg_Bridetra_HKCR_Key_General, settings._Reg_Bridetra_HKCR_UpdateEngine, engineChecked, RegistryValueKind.DWord);

            Utilities.InitializeFiler();

            Assert.Equal("/p \"template.dwt\"", Utilities.ReadSettings(settings._Filer_SteelParams));
            Assert.Equal("proxy user", Utilities.ReadSettings(settings._Filer_ProxyName));
            Assert.False(System.Convert.ToBoolean(Utilities.ReadSettings(settings._Filer_RSSNews)));
            Assert.True(System.Convert.ToBoolean(Utilities.ReadRegistryEntry(settings._Reg_Bridetra_HKCR_Key_General, settings._Reg_Bridetra_HKCR_UpdateEngine)));
        }
    }
}
