/*
 * Models a compound beam in the bill of materials. It is a BomBeamItem that also keeps the
 * behavior attribute of its first part child, copies that value when cloned, and writes it after
 * the beam data. The list filter drops Separated compound beams when kBeam items are present but
 * kCompoundBeam items are not.
 */
using System.Xml;

namespace TorviTo
{
	/// <summary>
	/// Summary description for BomCompoundBeamItem.
	/// </summary>
	public class BomCompoundBeamItem : BomBeamItem
	{
        /// <summary>
        /// Value of attribute "behavior"
        /// </summary>
        public string behavior;

        public BomCompoundBeamItem()
		{
			m_nType=eSteelObjects.kCompoundBeam;
		}

		public BomCompoundBeamItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart) : base(XmlSrc, mainPartQuantity, _MainPart)
        {
			m_nType = eSteelObjects.kCompoundBeam;

            // Only the first part element is read; with no part children, or no behavior attribute
            // on it, behavior stays null.
            XmlNodeList parts = XmlSrc.SelectNodes("part");
            if (parts.Count > 0)
            {
                XmlAttribute attrBehavior = BomUtils.FindAttributeByName(parts.Item(0).Attributes, "behavior");
                if (null != attrBehavior)
                    behavior = attrBehavior.Value;
            }
		}
        public BomCompoundBeamItem(BomCompoundBeamItem src) : base(src)
        {
            this.behavior = src.behavior;
        }

        public override bool usedForList()
        {
            bool bUse = !bHideFromOutput;
            if (!BomModelExtractRepr.IsItemPresent(eSteelObjects.kCompoundBeam) &&
                BomModelExtractRepr.IsItemPresent(eSteelObjects.kBeam))
            {
                if (behavior == "Separated")
                    bUse = false;
            }
            return bUse;
        }
        /// <summary>
		/// Write out all data from BomItem to XML file.
		/// </summary>
		/// <param name="writer">stream for writing</param>
		public override void WriteXml(ref XmlTextWriter writer, bool isStructured,
			ref LogicSummaryInfo ParentInfo)
		{
			LogicSummaryInfo ChildInfo = new LogicSummaryInfo();

			// The base data is written into a fresh summary, so its totals reach ParentInfo only
			// through the AddValuesFrom call at the end.
			base.WriteXml(ref writer, isStructured, ref ChildInfo);

			writer.WriteElementString("behavior", behavior);

			ParentInfo.AddValuesFrom(ChildInfo);
		}
	}
}
