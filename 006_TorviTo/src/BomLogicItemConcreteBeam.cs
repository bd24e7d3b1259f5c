/*
 * Concrete beam logic item: it inherits the beam constructor, attributes and DSTV output, and its
 * writeXml writes exactly the beam elements.
 */
using System.Dynamic;
using DSCROOTSCOMLib;

namespace TorviTo
{
	internal class BomLogicItemConcreteBeam : BomLogicItemBeam
	{
        public BomLogicItemConcreteBeam(LogicItemType nType, BomItem bomItem) : base(nType, bomItem)
		{
		}

        public override void writeXml(ref System.Xml.XmlTextWriter writer,
                                      ref LogicSummaryInfo ParentInfo)
		{
			base.writeXml(ref writer, ref ParentInfo);

            BomBeamItem item = (BomBeamItem)m_myItem;
		}
	}
}
