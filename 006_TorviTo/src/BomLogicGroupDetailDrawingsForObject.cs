/*
 * Detail-drawing group whose attribute block is a single MTOC element with the class name; none of
 * the base class's drawing metadata is written.
 */
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupDetailDrawingsForObject : BomLogicGroupDetailDrawing
    {
        public BomLogicGroupDetailDrawingsForObject(LogicGroupType nType) : base(nType)
        {
        }
        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            writer.WriteElementString("MTOC", m_strClassName);
        }
    }
}
