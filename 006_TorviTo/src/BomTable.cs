/*
 * Parses an XML tables node into three keyed lookups: beam profiles with weight and paint area per
 * meter, and bolt sets and anchor sets with their components, per-class weight totals and external
 * name mappings. All parsing happens once, in the constructor; afterwards the getters only read
 * the dictionaries. A lookup by an unknown key returns null or a weight of 0.0 rather than
 * throwing. Bolt sets and anchor sets are parsed by two nearly identical loops. They differ in
 * which class counts as the main fastener and in whether material and standard data are read.
 */
using System.Collections.Generic;
using System.Xml;

namespace TorviTo
{
    class BomTable
    {
        /// <summary>
        /// Bolt sets keyed by the text of each boltSet element's key attribute.
        /// </summary>
        Dictionary<string, BoltTableInfo>           m_BoltInfo;
        /// <summary>
        /// Anchor sets use the same record type as bolt sets; the anchor component's weight is
        /// summed into m_dfBoltWeight.
        /// </summary>
        Dictionary<string, BoltTableInfo>           m_AnchorInfo;
        /// <summary>
        /// Profiles keyed by the profileSection key attribute.
        /// </summary>
        Dictionary<string, BeamTableInfo>           m_BeamInfo;

        public BomTable(XmlNode tables)
        {
            // The dictionaries are created before the null check, so a table built from a null
            // node is empty but still safe for the getters to query.
            m_BoltInfo = new Dictionary<string, BoltTableInfo>();
            m_AnchorInfo = new Dictionary<string, BoltTableInfo>();
            m_BeamInfo = new Dictionary<string, BeamTableInfo>();
            XmlAttribute attribute;

            if (null == tables)
                return;

            // SelectNodes with a bare element name matches only direct children of tables, not
            // deeper descendants.
            XmlNodeList profiles = tables.SelectNodes("profileSection");
            foreach (XmlNode profile in profiles)
            {
                attribute = BomUtils.FindAttributeByName(profile.Attributes, "key");
                if (null != attribute)
                {
                    BeamTableInfo beamInfo = new BeamTableInfo();
                    string strIndex = attribute.InnerXml;

                    XmlNode weightPerMeterNode = profile.SelectSingleNode("weightPerMeter");
                    XmlNode paintAreaPerMeterNode = profile.SelectSingleNode("paintAreaPerMeter");
                    // A profile is stored only when both per-meter children exist. A value that
                    // fails to parse becomes 0, because TryParse sets its out argument to zero on
                    // failure.
                    if (null != weightPerMeterNode && null != paintAreaPerMeterNode)
                    {
                        double.TryParse(weightPerMeterNode.InnerXml, out beamInfo.m_dfWeightPerMeter);
                        double.TryParse(paintAreaPerMeterNode.InnerXml, out beamInfo.m_dfPaintAreaPerMeter);

                        // Dictionary.Add throws ArgumentException when two profiles share a key,
                        // so keys must be unique within each kind of section.
                        m_BeamInfo.Add(strIndex, beamInfo);
                    }
                }
            }

            XmlNodeList bolts = tables.SelectNodes("boltSet");
            foreach (XmlNode bolt in bolts)
            {
                attribute = BomUtils.FindAttributeByName(bolt.Attributes, "key");
                if (null != attribute)
                {
                    string strIndex = attribute.InnerXml;

                    bool bExplodable = false;
                    XmlNode explodeableNode = bolt.SelectSingleNode("explodeAble");
                    // Only the exact text "1" marks a set as explodable; "true" or " 1" leave it
                    // false.
                    if (null != explodeableNode)
                        bExplodable = ("1" == explodeableNode.InnerXml);

                    XmlNodeList components = bolt.SelectNodes("item");
                    BoltTableInfo boltInfo = new BoltTableInfo();
                    boltInfo.explodable = bExplodable;
                    foreach (XmlNode component in components)
                    {
                        XmlAttribute classAttribute = BomUtils.FindAttributeByName(component.Attributes, "class");
                        // An item without a class attribute is skipped entirely and contributes
                        // neither a component nor any weight.
                        if (null != classAttribute)
                        {
                            BoltSetComponent boltComponent = new BoltSetComponent();
                            boltComponent.m_class = classAttribute.Value;

                            XmlNode weight = component.SelectSingleNode("weight");
                            if (null != weight)
                            {
                                // A missing or unparsable weight leaves 0, so the item still
                                // appears in the component list but adds nothing to the totals.
                                double.TryParse(weight.InnerXml, out boltComponent.m_weight);
                            }

                            XmlNode denotation = component.SelectSingleNode("denotation");
                            if (null != denotation)
                            {
                                boltComponent.m_denotation = denotation.InnerText;
                            }

                            XmlNode material = component.SelectSingleNode("material");
                            if (null != material)
                            {
                                attribute = BomUtils.FindAttributeByName(material.Attributes, "key");
                                if (null != attribute)
                                {
                                    boltComponent.m_materialKey = attribute.Value;
                                }

                                attribute = BomUtils.FindAttributeByName(material.Attributes, "name");
                                if (null != attribute)
                                {
                                    boltComponent.m_materialName = attribute.Value;
                                }
                            }

                            XmlNode standard = component.SelectSingleNode("standard");
                            if (null != standard)
                            {
                                attribute = BomUtils.FindAttributeByName(standard.Attributes, "key");
                                if (null != attribute)
                                {
                                    // The standard key also fills the standard name. A name
                                    // attribute read next overrides it; without one, the key
                                    // serves as the name.
                                    boltComponent.m_standardKey = attribute.Value;
                                    boltComponent.m_standardName = attribute.Value;
                                }

                                attribute = BomUtils.FindAttributeByName(standard.Attributes, "name");
                                if (null != attribute)
                                {
                                    boltComponent.m_standardName = attribute.Value;
                                }

                            }

                            // Only the classes Bolt, Washer and Nut feed the totals, compared
                            // case-sensitively; any other class is kept as a component but adds no
                            // weight. Example: Bolt 0.12, Nut 0.04 and two Washers of 0.01 give
                            // totals of 0.12, 0.04 and 0.02.
                            if ("Bolt" == classAttribute.Value)
                                boltInfo.m_dfBoltWeight += boltComponent.m_weight;
                            else if ("Washer" == classAttribute.Value)
                                boltInfo.m_dfWasherWeight += boltComponent.m_weight;
                            else if ("Nut" == classAttribute.Value)
                                boltInfo.m_dfNutWeight += boltComponent.m_weight;

                            boltInfo.m_components.Add(boltComponent);
                        }
                    }

                    XmlNodeList mappings = bolt.SelectNodes("MappingItem");
			        // Each MappingItem element becomes one mapping, in document order. An element
			        // without a name attribute still yields a mapping, with an empty name.
			        foreach (XmlNode mapping in mappings)
			        {
				        MappingItem mappingItem = new MappingItem();

                        attribute = BomUtils.FindAttributeByName(mapping.Attributes, "name");
                        if (null != attribute)
                        {
                            mappingItem.name = attribute.InnerXml;
                        }

				        XmlNodeList externalRuns = mapping.SelectNodes("externalName");
                        foreach (XmlNode extRun in externalRuns)
                        {
                            string name = "";
                            int index = -1;
                            attribute = BomUtils.FindAttributeByName(extRun.Attributes, "index");
                            if (null != attribute)
                            {
                                int.TryParse(attribute.InnerXml, out index);
                            }
                            attribute = BomUtils.FindAttributeByName(extRun.Attributes, "name");
                            if (null != attribute)
                            {
                                name = attribute.InnerXml;
                            }
                            // Only indexes 1 to 4 are accepted, shifted to slots 0 to 3, e.g.
                            // index 3 writes externalName[2]. A missing index stays -1 and an
                            // unparsable one becomes 0, so both are dropped. A repeated index
                            // overwrites the earlier name, and unfilled slots stay null.
                            if (0 < index && index < 5)
                            {
                                mappingItem.externalName[index-1] = name;
                            }
                        }

                        boltInfo.m_Mappings.Add(mappingItem);
                    }

                    // The set is added only after all its items and mappings are parsed, so the
                    // stored record is complete; a duplicate key throws here.
                    m_BoltInfo.Add(strIndex, boltInfo);
                }
            }

            // Anchor sets reuse the bolt record, but their items read only class, weight and
            // denotation, so their material and standard fields stay null.
            bolts = tables.SelectNodes("anchorSet");
            foreach (XmlNode bolt in bolts)
            {
                attribute = BomUtils.FindAttributeByName(bolt.Attributes, "key");
                if (null != attribute)
                {
                    string strIndex = attribute.InnerXml;

                    bool bExplodable = false;
                    XmlNode explodeableNode = bolt.SelectSingleNode("explodeAble");
                    if (null != explodeableNode)
                        bExplodable = ("1" == explodeableNode.InnerXml);

                    XmlNodeList components = bolt.SelectNodes("item");
                    BoltTableInfo boltInfo = new BoltTableInfo();
                    boltInfo.explodable = bExplodable;
                    foreach (XmlNode component in components)
                    {
                        attribute = BomUtils.FindAttributeByName(component.Attributes, "class");
                        if (null != attribute)
                        {
                            BoltSetComponent boltComponent = new BoltSetComponent();
                            boltComponent.m_class = attribute.Value;

                            XmlNode weight = component.SelectSingleNode("weight");
                            if (null != weight)
                            {
                                double.TryParse(weight.InnerXml, out boltComponent.m_weight);
                            }

                            XmlNode denotation = component.SelectSingleNode("denotation");
                            if (null != denotation)
                            {
                                boltComponent.m_denotation = denotation.InnerText;
                            }

                            // Here the Anchor class, not Bolt, is summed into m_dfBoltWeight, so
                            // getAnchorSetWeight totals anchor, nut and washer weights.
                            if ("Anchor" == attribute.Value)
                                boltInfo.m_dfBoltWeight += boltComponent.m_weight;
                            else if ("Washer" == attribute.Value)
                                boltInfo.m_dfWasherWeight += boltComponent.m_weight;
                            else if ("Nut" == attribute.Value)
                                boltInfo.m_dfNutWeight += boltComponent.m_weight;

                            boltInfo.m_components.Add(boltComponent);

                        }
                    }
			        XmlNodeList mappings = bolt.SelectNodes("MappingItem");
			        foreach (XmlNode mapping in mappings)
			        {
				        MappingItem mappingItem = new MappingItem();

                        attribute = BomUtils.FindAttributeByName(mapping.Attributes, "name");
                        if (null != attribute)
                        {
                            mappingItem.name = attribute.InnerXml;
                        }

				        XmlNodeList externalRuns = mapping.SelectNodes("externalName");
                        foreach (XmlNode extRun in externalRuns)
                        {
                            string name = "";
                            int index = -1;
                            attribute = BomUtils.FindAttributeByName(extRun.Attributes, "index");
                            if (null != attribute)
                            {
                                int.TryParse(attribute.InnerXml, out index);
                            }
                            attribute = BomUtils.FindAttributeByName(extRun.Attributes, "name");
                            if (null != attribute)
                            {
                                name= attribute.InnerXml;
                            }
                            if (0 < index && index < 5)
                            {
                                mappingItem.externalName[index-1] = name;
                            }
                        }

                        boltInfo.m_Mappings.Add(mappingItem);
                    }

                    // Anchor sets live in a separate dictionary, so the same key may appear as
                    // both a bolt set and an anchor set without conflict.
                    m_AnchorInfo.Add(strIndex, boltInfo);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown key, since TryGetValue sets its out value to null on a miss.
        /// </summary>
        public BoltTableInfo getBoltTableInfo(string strKey)
        {
            BoltTableInfo tableInfo = null;
            m_BoltInfo.TryGetValue(strKey, out tableInfo);
            return tableInfo;
        }

        public BoltTableInfo getAnchorTableInfo(string strKey)
        {
            BoltTableInfo tableInfo = null;
            m_AnchorInfo.TryGetValue(strKey, out tableInfo);
            return tableInfo;
        }


        /// <summary>
        /// Adds the three class totals computed during loading. An unknown key yields 0.0, which
        /// cannot be told apart from a set whose weights are all zero. Example: 0.12 + 0.04 + 0.02
        /// = 0.18.
        /// </summary>
        public double getBoltSetWeight(string strKey)
        {
            double dfWeight = 0.0;
            BoltTableInfo boltInfo;
            if (m_BoltInfo.TryGetValue(strKey, out boltInfo))
            {
                dfWeight = boltInfo.m_dfBoltWeight + boltInfo.m_dfNutWeight + boltInfo.m_dfWasherWeight;
            }
            return dfWeight;
        }

        public double getAnchorSetWeight(string strKey)
        {
            double dfWeight = 0.0;
            BoltTableInfo boltInfo;
            if (m_AnchorInfo.TryGetValue(strKey, out boltInfo))
            {
                dfWeight = boltInfo.m_dfBoltWeight + boltInfo.m_dfNutWeight + boltInfo.m_dfWasherWeight;
            }
            return dfWeight;
        }

    }
}
