/*
 * Records, for each used object id, which tokens and main part an item contributed. The records
 * sit in a static tracker that persists across calls until resetAll empties it. addTokensFromItem
 * turns one item into one record per comma-separated id.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;

namespace TorviTo
{
    public class UpdReqUsedObjData
    {
        public string id;
        public string MainPartId ;
        public ArrayList tokens;
        public bool m_bQuantityIsUsedAsSPQuantInModel;
        public bool m_bHasGeometryTokens;
        public UpdReqUsedObjData()
        {
            id = "";
            MainPartId = "";
            tokens = new ArrayList();
        }
    }

    public static class BomUpdReqUsedObjDataTracker
    {
        public static Dictionary<string, UpdReqUsedObjData> m_ObjsInfo = new Dictionary<string, UpdReqUsedObjData>();
        public static ArrayList m_UsedHeaderTokens = new ArrayList();

        public static void addTokensFromItem(BomItem _item, ArrayList _tokens)
        {
            string ids = _item.UpdReqUsedIds;
            char[] delimiters = new char[]{','};
            string[] idsSplit = ids.Split(delimiters);
            UpdReqUsedObjData info;
            
           

            foreach(string id in idsSplit)
            {
                info = new UpdReqUsedObjData();
                info.id = id;
                info.MainPartId = _item.MainPartId;
                info.m_bQuantityIsUsedAsSPQuantInModel = _item.m_bQuantityIsUsedAsSPQuantInModel;
                // Every record from one call shares the same token list instance rather than a
                // copy, so later changes to _tokens show in all of them.
                info.tokens = _tokens;

                // The first record for an id wins; later items naming the same id are ignored.
                if (!m_ObjsInfo.ContainsKey(id))
                {
                    m_ObjsInfo.Add(id, info);
                }
            }    
        }

        public static void resetAll()
        {
            m_ObjsInfo.Clear();
            m_UsedHeaderTokens.Clear();
        }

    }
}
