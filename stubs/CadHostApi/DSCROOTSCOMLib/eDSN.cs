// Stands in for the host's enumeration of the product's ODBC data sources (DSCROOTSCOMLib.eDSN).
namespace DSCROOTSCOMLib
{
    public enum eDSN
    {
        eDSNUndefined = 0,
        eDSNGeneral,
        eDSNControl,
        eDSNRules,
        eDSNDefaultUnits,
        eDSNUserUnits,
        eDSNNewGratingsDownload
    }
}
