// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.INodeStressAppModule.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A joint-design module as the host drives it.</summary>
    public interface INodeStressAppModule
    {
        string ModuleName { get; }
        string Standard { get; set; }
        StressModuleJoint Joint { get; set; }
        bool DesignEngineAvailable();
        eJointStatus CheckJoint();
        eJointStatus PresizeJoint();
        eJointStatus ImportJoint();
        eJointStatus ExportJoint();
        void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable);
        string GetLastReportFilename(bool bQuickReportFilename);
        void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
        void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData);
        void GetUserTorsorsPage(RulePage pageRet);
        void FreeUserPages();
        void FreeUserTorsorsPage();
        bool GetFeatureName(ref string FeatureName);
        void InvalidFeature(int reserved);
        string GetExportName();
        string GetImportName();
    }
}
