/*
 * Plate variant of the Dstv summary group: after the base summary elements it appends SArea, the
 * same element the grating variant adds.
 */
using System.Xml;

namespace TorviTo
{
    public class BomLogicGroupAllCategoryWithSummaryDstvPlate : BomLogicGroupAllCategoryWithSummaryDstv
    {
        public BomLogicGroupAllCategoryWithSummaryDstvPlate(LogicGroupType nType) : base(nType)
        {
        }

        public override void writeGroupAttributes(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
        {
            base.writeGroupAttributes(ref writer, ref ParentInfo);

            writer.WriteElementString("SArea", System.Xml.XmlConvert.ToString(m_SArea));
        }
    }
}
