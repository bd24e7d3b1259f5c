// Stands in for the host's installation information (DSCROOTSCOMLib.AdvanceInfo): the installation's language
// is the culture the process runs in.
using System.Globalization;

namespace DSCROOTSCOMLib
{
    public class AdvanceInfo : IAdvanceInfo
    {
        public int InstallationLangId
        {
            get { return CultureInfo.CurrentUICulture.LCID == CultureInfo.InvariantCulture.LCID ? 1033 : CultureInfo.CurrentUICulture.LCID; }
        }
    }
}
