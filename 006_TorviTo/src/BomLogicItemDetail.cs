/*
 * Drawing detail logic item: it records which object a detail shows and the drawings that contain
 * it. The constructor starts the drawing list with the item's parent drawing. cumulate merges
 * another detail's drawing names into that list without duplicates and marks the item as a list
 * entry. writeXml omits the per-detail fields once the item has been cumulated. It always writes
 * the detailed object, the comma-joined drawings and the object type.
 */
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace TorviTo
{
    /*
     *		Classe BomLogicItemDetail définie pour pouvoir afficher des informations
     *		spécifiques à un Item de type Détail Dessin
     * */
    public class BomLogicItemDetail : BomLogicItem
    {
        /// <summary>
        /// Set to true by cumulate and never reset in this class.
        /// </summary>
        private bool m_isDetailsList;
        public string m_detailedObject;
        public string m_detailedObjectType;
        protected ArrayList m_dwgList;

        public BomLogicItemDetail(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
            BomDetailObject item = (BomDetailObject)m_myItem;
            // SP is preferred and MP is used only when SP is null, so an empty SP string is still
            // kept.
            m_detailedObject = item.ObjectSPNum != null ? item.ObjectSPNum : item.ObjectMPNum;
            m_detailedObjectType = item.DrawingTypeName;

            // The list always starts with one entry, so writeXml can read index 0.
            m_dwgList = new ArrayList(1);
            m_dwgList.Add(item.ParentDrawingName);
        }

        public override void writeXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            BomDetailObject item = (BomDetailObject)m_myItem;

            //For Detail list only, Details infos are written once
            if (!m_isDetailsList)
            {
                writer.WriteElementString("DDetailTitle", item.Title);
                writer.WriteElementString("DDetailScale", item.DetailScale);
                writer.WriteElementString("DDetailStatus", item.Status);
                writer.WriteElementString("DDetailChangedOn", item.ChangedOn);
                writer.WriteElementString("DDetailType", item.DrawingTypeName);
                writer.WriteElementString("DDetailStyle", item.DrawingStyle);
                writer.WriteElementString("DProcessName", item.ProcessName);
                writer.WriteElementString("DDetailMP", item.ObjectMPNum);
                writer.WriteElementString("DDetailSP", item.ObjectSPNum);
            }

            writer.WriteElementString("DDetailedObject", m_detailedObject);

            // The names are joined with ", ". For example, ["D1","D2"] gives "D1, D2".
            string dwgs = (string)m_dwgList[0];

            for (int i = 1; i < m_dwgList.Count; i++)
            {
                dwgs += ", ";
                dwgs += (string)m_dwgList[i];
            }

            writer.WriteElementString("DDwgList", dwgs);
            writer.WriteElementString("DDetailedObjectType", m_detailedObjectType);

            // proto updateRequestsUsedIds
            writer.WriteElementString("UpdReqUsedIds", item.UpdReqUsedIds);
        }

        /// <summary>
        /// other must be a BomLogicItemDetail or the cast throws. Names are compared with string ==
        /// (ordinal and case-sensitive), and new names are appended in order of first appearance.
        /// </summary>
        public override void cumulate(BomLogicItem other)
        {
            m_isDetailsList = true;

            BomLogicItemDetail otherDetail = (BomLogicItemDetail)other;

            for (int i = 0; i < (otherDetail.m_dwgList).Count; i++)
            {
                bool found = false;

                for (int j = 0; j < m_dwgList.Count; j++)
                {
                    if ((string)otherDetail.m_dwgList[i] == (string)m_dwgList[j])
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    m_dwgList.Add((string)otherDetail.m_dwgList[i]);
                }
            }
        }
    }
}
