using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupDetailDrawingWithMGroup : BomLogicGroupDetailDrawing
    {
        public BomLogicGroupDetailDrawingWithMGroup(LogicGroupType nType) : base(nType)
        {

        }
        /// <summary>
        /// MGroup is written before the base fields. It is the drawing file name, so that merged
        /// detail output can be told apart by drawing.
        /// </summary>
        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            //enable to distinguish m_strClassName while we use merged writing of details.
            writer.WriteElementString("MGroup", m_myItem.FileName);
            base.writeGroupAttributes(ref writer, ref ParentInfo);
        }
    }
}
