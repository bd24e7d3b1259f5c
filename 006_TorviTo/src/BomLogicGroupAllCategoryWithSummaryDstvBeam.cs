/*
 * Beam variant of the Dstv summary group: writes every base summary element first, then appends
 * SLength and SSawLength in culture-invariant form, so the two always follow MTotalPrice.
 */
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupAllCategoryWithSummaryDstvBeam : BomLogicGroupAllCategoryWithSummaryDstv
    {
        public BomLogicGroupAllCategoryWithSummaryDstvBeam(LogicGroupType nType) : base(nType)
        {
        }

        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);

            writer.WriteElementString("SLength", System.Xml.XmlConvert.ToString(m_SLength));
            writer.WriteElementString("SSawLength", System.Xml.XmlConvert.ToString(m_SSawLength));
        }
    }
}
