/*
 * Grating variant of the Dstv summary group: writes the base summary elements, then appends the
 * summed area as SArea in culture-invariant form.
 */
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupAllCategoryWithSummaryDstvGrating : BomLogicGroupAllCategoryWithSummaryDstv
    {
        public BomLogicGroupAllCategoryWithSummaryDstvGrating(LogicGroupType nType) : base(nType)
        {
        }

        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);

            writer.WriteElementString("SArea", System.Xml.XmlConvert.ToString(m_SArea));
        }
    }
}
