namespace ControlLibrary.Properties
{
    /// <summary>
    /// The library's settings, as their callers read them: the filer keys, the registry keys (full paths with the
    /// hive, in the form Registry.GetValue takes) and value names, and the SQL templates of the prompt database.
    /// </summary>
    internal sealed class Settings
    {
        private static readonly Settings s_default = new Settings();

        public static Settings Default
        {
            get { return s_default; }
        }

        // Filer keys (Utilities.ReadSettings / SaveSettings).
        public string _Filer_ConcreteParams { get { return "ConcreteParams"; } }
        public string _Filer_SteelParams { get { return "SteelParams"; } }
        public string _Filer_DesignParams { get { return "DesignParams"; } }
        public string _Filer_ProxyName { get { return "ProxyName"; } }
        public string _Filer_ProxyPass { get { return "ProxyPass"; } }
        public string _Filer_RSSNews { get { return "RSSNews"; } }
        public string _Filer_RSSRef { get { return "RSSRef"; } }
        public string _Filer_RSSFaq { get { return "RSSFaq"; } }
        public int _Filer_ProjectFolder { get { return 0; } }
        public int _Filer_ProjectLast { get { return 1; } }
        public int _Filer_ProjectsFile { get { return 2; } }

        // The manager's own keys, per user and per machine.
        public string _Reg_Bridetra_HKCR_Key_General { get { return @"HKEY_CURRENT_USER\Software\Welvidex\AdvanceManager\General"; } }
        public string _Reg_Bridetra_HKCR_Key_Units { get { return @"HKEY_CURRENT_USER\Software\Welvidex\AdvanceManager\Units"; } }
        public string _Reg_Bridetra_HKCR_LastFile { get { return "LastFile"; } }
        public string _Reg_Bridetra_HKCR_LastProject { get { return "LastProject"; } }
        public string _Reg_Bridetra_HKCR_ProjectsPath { get { return "ProjectsPath"; } }
        public string _Reg_Bridetra_HKCR_SizeX { get { return "SizeX"; } }
        public string _Reg_Bridetra_HKCR_SizeY { get { return "SizeY"; } }
        public string _Reg_Bridetra_HKCR_XPosition { get { return "XPosition"; } }
        public string _Reg_Bridetra_HKCR_YPosition { get { return "YPosition"; } }
        public string _Reg_Bridetra_HKCR_UpdateDialog { get { return "UpdateDialog"; } }
        public string _Reg_Bridetra_HKCR_UpdateEngine { get { return "UpdateEngine"; } }
        public string _Reg_Bridetra_HKLM_Key { get { return @"HKEY_LOCAL_MACHINE\SOFTWARE\Welvidex\AdvanceManager"; } }
        public string _Reg_Bridetra_HKLM_DataPath { get { return "DataPath"; } }
        public string _Reg_Bridetra_HKLM_Language { get { return "Language"; } }

        // The steel application's keys.
        public string _Reg_Steel_HKCU_Key_CadPlatform { get { return @"HKEY_CURRENT_USER\Software\Welvidex\AdvanceSteel\2012\Environment"; } }
        public string _Reg_Steel_HKLM_Environment { get { return @"HKEY_LOCAL_MACHINE\SOFTWARE\Welvidex\AdvanceSteel\2012\Environment"; } }
        public string _Reg_Steel_HKLM_AddPath { get { return "_17_ENVADDPATH"; } }
        public string _Reg_Steel_Locator { get { return @"SOFTWARE\Welvidex\AdvanceSteel\2012\Locator"; } }

        // The driver part of a database file's connection string (the prompt database, and the files the database
        // conversion opens): the file's path is appended to the SQLite3 driver's own key for it.
        public string _SQL_Driver_x86 { get { return "Driver=SQLite3;Database="; } }
        public string _SQL_Driver_x64 { get { return "Driver=SQLite3;Database="; } }
        public string _SQL_Query_AllData { get { return "SELECT PromptClass, PromptId, {0}, English FROM Prompts"; } }
        public string _SQL_Select_Columns { get { return "SELECT {0} FROM {1}"; } }
        public string _SQL_Select_Clause { get { return "SELECT * FROM {0} WHERE {1}"; } }
        public string _SQL_Clause_NmEq { get { return "{0} = {1}"; } }
        public string _SQL_Clause_StrEq { get { return "{0} = '{1}'"; } }

        // The steel application's start parameters; {0} is its data path.
        public string _Settings_SteelTemplate { get { return "/p \"{0}\\Shared\\Support\\AstorTemplate.dwt\""; } }
    }
}
