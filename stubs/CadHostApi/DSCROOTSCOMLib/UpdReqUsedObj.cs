// Stands in for the host's record of one model object a derived document uses, with the tokens it shows
// (DSCROOTSCOMLib.UpdReqUsedObj).
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public interface UpdReqUsedObj
    {
        string ObjectId { get; set; }
        int HasGeometryTokens { get; set; }
        void addToken(string token);
        IList<string> Tokens { get; }
    }
}
