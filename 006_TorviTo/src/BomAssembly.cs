/*
 * Writes one assembly to the BOM XML. The name is either given directly or read from the node's
 * name attribute, and is empty when that attribute is missing. WriteXml emits an Assembly element
 * that holds either a single heap main part or every main part in BomModelExtractRepr.MainParts
 * whose AssemblyName matches. Totals from the written parts are gathered in a local summary and
 * then added to the caller's.
 */
using TorviTo;
using System;
using System.Xml;

namespace TorviTo
{
	class BomAssembly
	{
		public BomAssembly(string _assName)
		{
			Name = _assName;
		}
		public BomAssembly(XmlNode node)
		{
			Name = "";
			XmlAttribute attrId = BomUtils.FindAttributeByName(node.Attributes, "name");
			if (null != attrId)
			{
				Name = attrId.InnerXml;
			}
		}

		public void WriteXml(ref XmlTextWriter writer, ref LogicSummaryInfo ParentInfo)
		{
			// An unnamed assembly is skipped when more than one assembly exists, but it is still
			// written when it is the only one.
			if (String.IsNullOrEmpty(Name) && BomModelExtractRepr.Assemblies.Length > 1)
				return;
			LogicSummaryInfo ChildInfo = new LogicSummaryInfo();

			writer.WriteStartElement("Assembly");
			writer.WriteElementString("MGroup", Name);
			writer.WriteElementString("MAssembly", Name);

			if (bXslContainsSingleparts)
			{
				BomMainPart _mp = new BomMainPart(Name);
				writer.WriteStartElement("item");
				_mp.WriteXml(ref writer, BomModelExtractRepr.m_XslHeapMainpartName, ref ChildInfo);
				writer.WriteEndElement();
			}
			else
			{
				foreach (BomMainPart mp in BomModelExtractRepr.MainParts)
				{
					if (Name == mp.AssemblyName)
					{
						writer.WriteStartElement("item");
						mp.WriteXml(ref writer, "MainPart", ref ChildInfo);
						writer.WriteEndElement();
					}
				}
			}
			writer.WriteEndElement();

			ParentInfo.AddValuesFrom(ChildInfo);
		}

		public string Name;
		public bool bXslContainsSingleparts;
	}
}
