// Stands in for the host's used-object record co-class (DSCROOTSCOMLib.UpdReqUsedObjClass).
using System.Collections.Generic;

namespace DSCROOTSCOMLib
{
    public class UpdReqUsedObjClass : UpdReqUsedObj
    {
        private readonly List<string> m_tokens = new List<string>();

        public string ObjectId { get; set; }
        public int HasGeometryTokens { get; set; }

        public void addToken(string token)
        {
            if (!m_tokens.Contains(token)) m_tokens.Add(token);
        }

        public IList<string> Tokens { get { return m_tokens; } }
    }
}
