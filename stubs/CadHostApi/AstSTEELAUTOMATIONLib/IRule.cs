// Stands in for the host's interface of a rule joint: what the host calls on a rule.
namespace AstSTEELAUTOMATIONLib
{
    public interface IRule
    {
        Joint Joint { get; set; }
        void Query(AstUI pAstUI);
        void CreateObjects();
        void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
        void FreeUserPages();
        void GetExportData(IRuleExportFiler pExportFiler);
        void InField(IFiler pFiler);
        void OutField(IFiler pFiler);
        void InvalidFeature(int reserved);
        bool GetFeatureName(ref string FeatureName);
        bool ConvertFromHRL(HRLConvertFiler filer, string OldHRLRuleName);
    }
}
