/*
 * Builds a bolt or connector pattern entry from an XML node and writes it back as a fixed set of
 * I-prefixed elements. The XML constructor reads attributes and child elements one by one, and a
 * field keeps its default when its source is absent. Afterwards it sets every weight field from
 * the bolt count times the unit weight, not from assembly data. WriteXml scales Quantity by the
 * main part quantity in the flat, non-structured layout, and this changes the stored field itself.
 */
using System;
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
	/// <summary>
	/// Summary description for BomConnectorPatternItem.
	/// </summary>
	class BomConnectorPatternItem : BomItem
	{
		public double		Diameter = 0.0;
		public double		Radius = 0.0;
		public double		BoltLength = 0.0;
		public string		StandardKey = "";

		public BomConnectorPatternItem()
		{
			m_nType=eSteelObjects.kConnectorPattern;
		}

		/// <summary>
		/// Only the default base constructor runs here, so every field this item needs is filled
		/// from XmlSrc. m_mainPartQuantity is kept for GetMainpartQuantity, which WriteXml uses
		/// later.
		/// </summary>
		public BomConnectorPatternItem(XmlNode XmlSrc, long mainPartQuantity)
		{
			m_nType=eSteelObjects.kConnectorPattern;

			m_mainPartQuantity = mainPartQuantity;

			XmlAttribute attr;
			attr=BomUtils.FindAttributeByName(XmlSrc.Attributes,"id");
			if(null!=attr)
			{
				this.Id = attr.Value;
				// The id is also stored in UpdReqUsedIds, which WriteXml writes out as its own
				// element.
				this.UpdReqUsedIds = attr.Value;
			}
			attr=BomUtils.FindAttributeByName(XmlSrc.Attributes,"name");
			if(null!=attr)
			{
				this.Name = attr.Value;
			}
			attr=BomUtils.FindAttributeByName(XmlSrc.Attributes,"class");
			if(null!=attr)
			{
				this.ItemClass = attr.Value;
			}
			attr=BomUtils.FindAttributeByName(XmlSrc.Attributes,"num");
			if(null!=attr)
			{
				this.Num = attr.Value;
			}
			attr=BomUtils.FindAttributeByName(XmlSrc.Attributes,"dstvName");
			if(null!=attr)
			{
				this.DStV = attr.Value;
			}

			// Only the key of the first standard element is used; without one, StandardKey stays
			// empty.
			XmlNodeList list=XmlSrc.SelectNodes("standard");
			if(list.Count>0)
			{
				attr=BomUtils.FindAttributeByName(list.Item(0).Attributes,"key");
				if(null!=attr)
				{
					StandardKey = attr.Value;
				}
			}

			list = XmlSrc.SelectNodes("diameter");
			if (list.Count > 0)
				double.TryParse(list.Item(0).InnerXml, out Diameter);
			// Radius is always derived, even when no diameter was read. A diameter of 20 gives a
			// radius of 10; a missing or unparsable diameter leaves both at 0.
			Radius = Diameter / 2.0;

			list = XmlSrc.SelectNodes("material");
			if (list.Count > 0)
			{
				attr=BomUtils.FindAttributeByName(list.Item(0).Attributes,"key");
				if(null!=attr)
				{
					MaterialKey=attr.Value;
				}
				attr=BomUtils.FindAttributeByName(list.Item(0).Attributes,"name");
				if(null!=attr)
				{
					MaterialName=attr.Value;
				}
			}

            bHideFromOutput = false;
            attr = BomUtils.FindAttributeByName(XmlSrc.Attributes, "displayRestriction");
            if (null != attr)
            {
                // Only the exact value 1 hides the item; any other value, or no attribute at all,
                // keeps it visible.
                bHideFromOutput = (attr.Value == "1");
            }

            list = XmlSrc.SelectNodes("boltLength");
            if (list.Count > 0)
                double.TryParse(list.Item(0).InnerXml, out BoltLength);

            list=XmlSrc.SelectNodes("numBolts");
			if(list.Count>0)
				long.TryParse(list.Item(0).InnerXml, out Quantity);

			list=XmlSrc.SelectNodes("weight");
			if(list.Count>0)
				double.TryParse(list.Item(0).InnerXml, out UnitWeight);

			// Exactly ten entries are added, one for each of UserAttribute1 to UserAttribute10.
			// Each entry holds all texts of that element, or null when it is absent, so the
			// position in m_userAttr matches the attribute number minus one.
			for(int i=1; i<=10;i++)
			{
				String[] arr=null;
				String s="UserAttribute";
				s+=i.ToString();

				list=XmlSrc.SelectNodes(s);
				if(list.Count>0)
				{
					arr=new String[list.Count];
					for(int j=0;j<list.Count;j++)
						arr[j]=list.Item(j).InnerText;
				}
				m_userAttr.Add(arr);
			}

			list=XmlSrc.SelectNodes("externalName");
			if(list.Count>0)
			{
				// At most four externalName elements are read, into External[0] to External[3]; an
				// element without a name attribute stores an empty string.
				int maxCount=4;
				if(list.Count<maxCount)
					maxCount=list.Count;
				for(int i=0; i<maxCount; i++)
				{
					attr=BomUtils.FindAttributeByName(list.Item(i).Attributes, "name");
					String s="";
					if(null!=attr)
						s=attr.Value;
					External[i]=s;
				}
			}
			else // fill in artificial XSL attribute
			{
                // Without externalName elements, DSTV templates get External[0] from DStV, falling
                // back to Name; other templates leave External untouched.
                if (BomModelExtractRepr.IsDstvTemplate())
                {
                    if (!String.IsNullOrEmpty(DStV))
                        External[0] = DStV;
                    else
                        External[0] = Name;
                }
			}

            // overwrite standard behavior, for connection no assembly Weight must be calculated
            TotalWeight = Quantity * UnitWeight;
            // For example, 8 bolts with a unit weight of 0.25 give a TotalWeight of 2; the global
            // and exact values simply mirror these numbers.
            GlobalWeight = TotalWeight;
            UnitExactWeight = UnitWeight;
            TotalExactWeight = TotalWeight;
            GlobalExactWeight = GlobalWeight;
		}

		/// <summary>
		/// Only the four fields declared here are copied explicitly; everything else comes from the
		/// BomItem copy constructor.
		/// </summary>
		public BomConnectorPatternItem(BomConnectorPatternItem src) : base(src)
		{
			StandardKey  = src.StandardKey;
			Diameter     = src.Diameter;
			Radius       = src.Radius;
			BoltLength   = src.BoltLength;
		}

		/// <summary>
		/// Write out all data from BomItem to XML file.
		/// </summary>
		/// <param name="writer">stream for writing</param>
		public override void WriteXml(ref XmlTextWriter writer, bool isStructured,
			ref LogicSummaryInfo ParentInfo)
		{
			LogicSummaryInfo ChildInfo = new LogicSummaryInfo();

			writer.WriteElementString("id", Id);
			writer.WriteElementString("IName", Name);
			writer.WriteElementString("IClass", ItemClass);
			writer.WriteElementString("IDStV", DStV);
			writer.WriteElementString("IStandard", StandardKey);
			writer.WriteElementString("IDiameter", XmlConvert.ToString(Diameter));
			writer.WriteElementString("ILength", XmlConvert.ToString(BoltLength));
			writer.WriteElementString("IRadius", XmlConvert.ToString(Radius));

			// In the flat layout the written count covers every copy of the main part, so 4 bolts
			// with a main part quantity of 3 give IQuantity 12. The multiplied value stays in
			// Quantity, and m_bQuantityIsUsedAsSPQuantInModel records which form it now holds.
			if(!isStructured)
				Quantity *= GetMainpartQuantity();
            m_bQuantityIsUsedAsSPQuantInModel = !isStructured;

            writer.WriteElementString("IQuantity", Quantity.ToString());
			// IWeight and IUnitWeight both carry UnitWeight.
			writer.WriteElementString("IWeight", XmlConvert.ToString(UnitWeight));
			writer.WriteElementString("ITotalWeight", XmlConvert.ToString(TotalWeight));
			writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(TotalExactWeight));
			writer.WriteElementString("IUnitWeight", XmlConvert.ToString(UnitWeight));
			writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(UnitExactWeight));
			writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(GlobalWeight));
			writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(GlobalExactWeight));
			writer.WriteElementString("IGlobalPaint", XmlConvert.ToString(GlobalPaint));
			writer.WriteElementString("IGlobalQuantity", GlobalQuantity.ToString());
			writer.WriteElementString("IMaterial", MaterialName);
			writer.WriteElementString("UpdReqUsedIds", UpdReqUsedIds);

			ParentInfo.AddValuesFrom(ChildInfo);
		}
	}
}
