/*
 * Builds bill-of-material items for bolt and anchor patterns and for straight, bent and concrete
 * bent beams from XML nodes, and writes their values back out as tagged XML elements. Each XML
 * constructor reads child elements and attributes into fields, then looks up unit weights in the
 * shared table BomModelExtractRepr.m_Table using BoltTableKey. Bolt and anchor sets can be split
 * into one item per set component, and each copy is adjusted by component class and by the
 * template checks on BomModelExtractRepr. WriteXml writes a fixed sequence of elements and passes
 * numeric totals up through LogicSummaryInfo, which the caller supplies. setAllSiteConnMPs depends
 * on BomModelExtractRepr.MainParts being filled, and the false denotation is cached in one static
 * field shared by all bolt items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DotNetRoots.DatabaseAccess;

namespace TorviTo
{
    //Bolt Item and everything that's needed for it:
    public class BomBoltItem : BomItem
    {
        //Bolt Parameters.
        public String SetName = "";
        public String Standard = "";
        public String NameBolt = "";
        public Double Diameter;
        /// <summary>
        /// Always set to Diameter / 2 by the XML constructor, so a diameter of 20 gives 10. It is
        /// never read from the XML.
        /// </summary>
        public Double Radius;
        public Double BoltLength;
        public Double FitLength;
        /// <summary>
        /// Read from the fitLengthIncrement element and carried over by the copy constructor.
        /// </summary>
        private Double FitLengthIncrement;
        private Double HoleTolerance;
        public bool ShopBolt = true;
        /// <summary>
        /// Parsed as a whole number from mountLocation. It is one of the fields isEqualTo compares.
        /// </summary>
        private long MountLocation;
        /// <summary>
        /// Filled from the "setkey" attribute of the pattern node, not from the set element's key.
        /// It is the lookup key for set weights, table info and mappings.
        /// </summary>
        public String BoltTableKey = "";

        /// <summary>
        /// Holds the key attribute of the first "set" child. It is only used in isEqualTo and
        /// copies.
        /// </summary>
        private String SetKey = "";
        public String StandardKey = "";

        public String FirstConnObjId = ""; //Used to define object to connect to, for UseAllConnObjIds.
        public String AllConnObjIds = ""; //Used to define all objects to connect to, for UseAllConnObjIds.
        /// <summary>
        /// Filled by setAllSiteConnMPs as sorted main part numbers joined with ", ". Otherwise it
        /// stays empty, and WriteXml writes it as IMNumConnOnSite.
        /// </summary>
        public String AllSiteConnMPs = ""; //Used to define all main parts which are at spec location, for UseAllConnObjIds_OnSite.
        /// <summary>
        /// Both lists get entries per equalPart node. Each Add is skipped on its own when the id
        /// attribute or the AllConnObjIds child is missing, so the indexes of the two lists need
        /// not line up.
        /// </summary>
        public ArrayList m_strEqualPartIds;
        public ArrayList m_strEqualPartAllConnObsIds;

        /// <summary>
        /// Stays kBolt unless the setBoltsType attribute parses as an integer.
        /// </summary>
        private eBoltType SetBoltsType = eBoltType.kBolt;

        public bool isTieBolt 
        {
            get { return SetBoltsType == eBoltType.kTieBolt; }
        }

        public BomBoltItem()
            : base()
        {
            m_nType =eSteelObjects.kBoltPattern;
        }
        /// <summary>
        /// Reads the pattern attributes and child elements one by one. A missing node leaves the
        /// field at its default, and a numeric text that fails to parse leaves 0. Only the first
        /// match of each single-valued child element is used.
        /// </summary>
        public BomBoltItem(XmlNode XmlSrc, long mainPartQuantity)
            : base()
        {
            m_nType =eSteelObjects.kBoltPattern;
            ShopBolt = true;
            m_strEqualPartIds = new ArrayList();
            m_strEqualPartAllConnObsIds = new ArrayList();
            // The node name alone decides between shop and site bolts. Any name other than
            // boltPatternOnSite keeps kBoltPattern and ShopBolt true.
            if (XmlSrc.Name == "boltPatternOnSite")
            {
                m_nType=eSteelObjects.kBoltPatternOnSite;
                ShopBolt = false;
            }
            m_mainPartQuantity = mainPartQuantity;

            //First is the "id" attribute:
            XmlAttribute xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "id");
            if(xmlAttribute != null)
            {
                // Id and UpdReqUsedIds get the same value. WriteXml later writes UpdReqUsedIds as
                // its own element.
                Id=UpdReqUsedIds = xmlAttribute.Value;
            }

            // "Name" attribute:
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes,"name");
            if(xmlAttribute != null)
            {
                Name = xmlAttribute.Value;
            }

            // "nameBolt" attribute:
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes,"nameBolt");
            if (xmlAttribute != null)
            {
                // Unlike the other attributes this reads InnerXml, so characters such as & come
                // through in escaped form rather than as the plain value.
                NameBolt = xmlAttribute.InnerXml;
            }

            // "class" attribute:
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes,"class");
            if(xmlAttribute != null)
            {
                ItemClass = xmlAttribute.Value;
            }

            // "num" attribute:
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes,"num");
            if (xmlAttribute != null)
            {
                Num = xmlAttribute.Value;
            }

            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "JointName");
            if (xmlAttribute != null)
            {
                JointName = xmlAttribute.Value;
            }

            // Only the first set element counts. Its key goes to SetKey and its name to SetName.
            XmlNodeList xmlList;//First, look for "set":
            xmlList = XmlSrc.SelectNodes("set");
            if(xmlList.Count > 0)
            {
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"key"); //The "key" attribute: 
                if(xmlAttribute != null)
                {
                    SetKey = xmlAttribute.Value;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"name"); //The "name" attribute:
                if(xmlAttribute != null)
                {
                    SetName = xmlAttribute.Value;
                }
            }
    
            // "role"
            xmlList = XmlSrc.SelectNodes("role");
            if(xmlList.Count > 0)
            {
                xmlAttribute =  BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"key"); //The "key" attribute: 
                if(xmlAttribute != null)
                {
                    RoleKey = xmlAttribute.Value;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"name"); //The "name" attribute:
                if(xmlAttribute != null)
                {
                    RoleName = xmlAttribute.Value;
                }
            }

            // "setKey" attribute:
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes,"setkey");
            // The lowercase "setkey" attribute is a separate source from the key of the set
            // element read above.
            if (xmlAttribute != null)
            {
                BoltTableKey = xmlAttribute.Value;
            }

            // "Standard" attribute:
            xmlList = XmlSrc.SelectNodes("standard");
            if(xmlList.Count > 0)
            {
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"key"); //The "key" attribute: 
                if(xmlAttribute != null)
                {
                    StandardKey = xmlAttribute.Value;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"name"); //The "name" attribute:
                if(xmlAttribute != null)
                {
                    Standard = xmlAttribute.Value;
                }
            }

            // "material" 
            xmlList = XmlSrc.SelectNodes("material");
            if (xmlList.Count > 0)
            {
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"key"); // "key" attr
                if (xmlAttribute != null)
                {
                    MaterialKey = xmlAttribute.Value;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"name"); // The "name" attr
                if (xmlAttribute != null)
                {
                    MaterialName = xmlAttribute.Value;
                }
            }

            // "coating" 
            xmlList = XmlSrc.SelectNodes("coating");
            if (xmlList.Count > 0)
            {
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"key");
                if (xmlAttribute != null)
                {
                    CoatingKey = xmlAttribute.Value;
                }
                xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(0).Attributes,"name");
                if (xmlAttribute != null)
                {
                    CoatingName = xmlAttribute.Value;
                }
            }

            // "UserAttribute1" to "UserAttribute10"
            String sUserAttr;
            // Always appends exactly ten entries to m_userAttr, for UserAttribute1 to
            // UserAttribute10 in that order. Each entry is an array of the inner texts of all
            // matching elements, or null when there are none.
            for (int i = 1; i <= 10; i++)
            {
                String[] stringArray = null;
                sUserAttr = "UserAttribute";
                sUserAttr += i.ToString();
                xmlList = XmlSrc.SelectNodes(sUserAttr);
                if (xmlList.Count > 0)
                {
                    stringArray = new string[xmlList.Count];
                    for (int j = 0; j < xmlList.Count; j++)
                    {
                        stringArray[j] = xmlList.Item(j).InnerText;
                    }
                }
                m_userAttr.Add(stringArray);
            }

            // "annotation":
            xmlList = XmlSrc.SelectNodes("annotation");
            if(xmlList.Count > 0)
            {
                Annotation = xmlList.Item(0).InnerXml;
            }

            // "Diameter":
            xmlList = XmlSrc.SelectNodes("diameter");
            if(xmlList.Count > 0)
            {
                // double.TryParse uses the current culture, so the decimal separator accepted
                // depends on system settings. On failure the out parameter becomes 0.
                double.TryParse(xmlList.Item(0).InnerXml, out Diameter);
            }
            Radius = Diameter / 2.0;

            // "BoltLength":
            xmlList = XmlSrc.SelectNodes("boltLength");
            if(xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerXml, out BoltLength);
            }

            // "FitLength":
            xmlList = XmlSrc.SelectNodes("fitLength");
            if(xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerXml, out FitLength);
            }

            // "fitLengthIncrement":
            xmlList = XmlSrc.SelectNodes("fitLengthIncrement");
            if(xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerXml, out FitLengthIncrement);
            }

            // "HoleTolerance":
            xmlList = XmlSrc.SelectNodes("holeTolerance");
            if(xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerXml, out HoleTolerance);
            }

            // "mountLocation":
            xmlList = XmlSrc.SelectNodes("mountLocation");
            if(xmlList.Count > 0)
            {
                long.TryParse(xmlList.Item(0).InnerXml, out MountLocation); 
            }

            // "Quantity":
            xmlList = XmlSrc.SelectNodes("numBolts");
            if(xmlList.Count > 0)
            {
                // numBolts becomes Quantity. It is the multiplier for the weights below and for
                // the per-assembly quantity in WriteXml.
                long.TryParse(xmlList.Item(0).InnerXml, out Quantity); 
            }

            // Falls back to Quantity only when explicitQuantity is absent. If the element is
            // present but unparsable, ExplicitQuantity becomes 0.
            xmlList = XmlSrc.SelectNodes("explicitQuantity");
            if (xmlList.Count > 0)
            {
                long.TryParse(xmlList.Item(0).InnerXml, out ExplicitQuantity); 
            }
            else
            {
                ExplicitQuantity = Quantity;
            }

            // "external"

            xmlList = XmlSrc.SelectNodes("externalName");
            // At most four externalName nodes are used, filling External[0] onward. With six nodes
            // only the first four count. With two, External[2] and External[3] stay as they were.
            // A node without a name attribute writes "".
            if(xmlList.Count > 0)
            {
                int maxNumOfExternals = 4;
                if(xmlList.Count < maxNumOfExternals)
                {
                    maxNumOfExternals = xmlList.Count;
                }
                for(int i = 0; i < maxNumOfExternals; i++)
                {
                    xmlAttribute = BomUtils.FindAttributeByName(xmlList.Item(i).Attributes,"name");
                    String currExt = "";
                    if(xmlAttribute != null)
                    {
                        currExt = xmlAttribute.Value;
                    }
                    External[i] = currExt;
                }
            }

            else if (BomModelExtractRepr.IsDstvTemplate())
            {
                if (!String.IsNullOrEmpty(DStV))
                {
                    External[0] = DStV;
                }
                else
                {
                    External[0] = Name;
                }
            }

            // To be shown in BOM tabular part or not?
            bHideFromOutput = false;
            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "displayRestriction");
            if (xmlAttribute != null)
            {
                bHideFromOutput = (xmlAttribute.Value == "1");
            }

            xmlAttribute = BomUtils.FindAttributeByName(XmlSrc.Attributes, "setBoltsType");
            if (xmlAttribute != null)
            {
                // TryParse resets nBoltType to 0 on failure. The assignment below only runs on
                // success, so a bad value keeps the kBolt default.
                int nBoltType = 1;        // initialized just in case TryParse call fails...
                if (int.TryParse(xmlAttribute.Value, out nBoltType))
                {
                    SetBoltsType = (eBoltType)nBoltType;
                }
            }

            //First is the firstConnObjId. (for UseAllConnObjIds template)
            xmlList = XmlSrc.SelectNodes("firstConnObjId"); 
            if (xmlList.Count > 0)
            {
                FirstConnObjId = xmlList.Item(0).InnerXml;
            }

            // AllConnObjIds and the equal-part lists are read only under the UseAllConnObjIds
            // template tag. Otherwise they stay empty, while FirstConnObjId above is read in every
            // case.
            if (BomModelExtractRepr.m_strTemplateTag == "UseAllConnObjIds")
            {
                xmlList = XmlSrc.SelectNodes("AllConnObjIds"); 
                if (xmlList.Count > 0)
                {
                    AllConnObjIds = xmlList.Item(0).InnerXml;
                }

                //Second is the equalPart. (for UseAllConnObjIds template)
                //Need two list here - equal part id and equal part allConnObjIds
                xmlList = XmlSrc.SelectNodes("equalPart"); 
                if (xmlList.Count > 0)
                {
                    for (int list = 0; list < xmlList.Count; list++)
                    {
                        XmlNodeList returnXmlList;
                        xmlAttribute = BomUtils.FindAttributeByName(xmlList[list].Attributes,"id"); 
                        if(xmlAttribute != null)
                        {
                            m_strEqualPartIds.Add(xmlAttribute.Value);
                        }

                        returnXmlList = xmlList[list].SelectNodes("AllConnObjIds"); 
                        if(returnXmlList.Count > 0)
                        {
                            m_strEqualPartAllConnObsIds.Add(returnXmlList.Item(0).InnerXml);
                        }
                    }
                }
            }

            // The unit weight comes from the set table by BoltTableKey, and the total is Quantity
            // times that weight: 8 bolts at 0.25 give 2.0. The global and exact weights start
            // equal to these plain values.
            UnitWeight = BomModelExtractRepr.m_Table.getBoltSetWeight(this.BoltTableKey);
            TotalWeight = Quantity * UnitWeight;
            GlobalWeight = TotalWeight;

            UnitExactWeight = UnitWeight;
            TotalExactWeight = TotalWeight;
            GlobalExactWeight = GlobalWeight;
        }

        /// <summary>
        /// Copies the bolt fields after base(src) copies the shared ones. The equal-part lists are
        /// shallow ArrayList clones, so the copy can add or remove entries without touching the
        /// source. AllSiteConnMPs and ExplicitQuantity are not copied here.
        /// </summary>
        public BomBoltItem(BomBoltItem src)
            : base(src)
        {
            SetName = src.SetName;
            Standard = src.Standard;
            NameBolt = src.NameBolt;
            Diameter = src.Diameter;
            Radius = src.Radius;
            BoltLength = src.BoltLength;
            FitLength = src.FitLength;
            ShopBolt = src.ShopBolt;
            BoltTableKey = src.BoltTableKey;
            SetKey = src.SetKey;
            StandardKey = src.StandardKey;
            FirstConnObjId = src.FirstConnObjId;
            AllConnObjIds = src.AllConnObjIds;

            FitLengthIncrement = src.FitLengthIncrement;
            HoleTolerance = src.HoleTolerance;
            MountLocation = src.MountLocation;
            m_strEqualPartIds = new ArrayList();
            m_strEqualPartIds = (ArrayList)src.m_strEqualPartIds.Clone();
            m_strEqualPartAllConnObsIds = new ArrayList();
            m_strEqualPartAllConnObsIds = (ArrayList)src.m_strEqualPartAllConnObsIds.Clone(); 

            SetBoltsType = src.SetBoltsType; 
        }

        /// <summary>
        /// Virtual, so getAllFromBoltSet reaches the anchor table when called on an anchor. An
        /// unknown table key counts as not explodable.
        /// </summary>
        public virtual bool isExplodable()
        {
            BoltTableInfo tableInfo = BomModelExtractRepr.m_Table.getBoltTableInfo(this.BoltTableKey);
            if (tableInfo == null)
                return false;

            return tableInfo.explodable;
        }

        /// <summary>
        /// Returns one item per component of the table entry for BoltTableKey, in component order,
        /// or an empty array if the key is unknown. Each item is a MemberwiseClone of this pattern,
        /// so reference fields such as the equal-part lists and user attributes are shared with it.
        /// </summary>
        public BomBoltItem[] getAllFromBoltSet()
        {
            BomBoltItem[] bolts = new BomBoltItem[0];
            BoltTableInfo tableInfo = BomModelExtractRepr.m_Table.getBoltTableInfo(this.BoltTableKey);
            if (tableInfo != null)
            {
                int compCount = tableInfo.m_components.Count;
                bolts = new BomBoltItem[compCount];
                for (int i = 0; i < compCount; i++)
                {
                    BoltSetComponent comp = (BoltSetComponent)tableInfo.m_components[i];
                    BomBoltItem bolt = (BomBoltItem)this.MemberwiseClone();

                    //FalseDenotation has special meaning...
                    if (!bolt.isExplodable() || comp.m_denotation != getFalseDenotation())
                    {
                        bolt.Name = comp.m_denotation;
                    }


                    bolt.Denotation = comp.m_denotation;

                    // Component weights replace the set weight. With Quantity 8 and a nut weight
                    // of 0.03, TotalWeight is 0.24, and the exact weights mirror the plain ones.
                    bolt.UnitWeight = comp.m_weight;
                    bolt.TotalWeight = bolt.Quantity * bolt.UnitWeight;
                    bolt.GlobalWeight = bolt.TotalWeight;

                    bolt.UnitExactWeight = bolt.UnitWeight;
                    bolt.TotalExactWeight = bolt.TotalWeight;
                    bolt.GlobalExactWeight = bolt.GlobalWeight;

                    // A fresh array is needed because MemberwiseClone shares the External array.
                    // Writing into the shared one would change this pattern and every other
                    // component.
                    bolt.External = new String[4];
                    bolt.External[0] = this.External[0];
                    bolt.External[1] = this.External[1];
                    bolt.External[2] = this.External[2];
                    bolt.External[3] = this.External[3];

                    // Component classes other than Bolt, Nut and Washer keep the pattern's m_nType
                    // and length. Nuts and washers get BoltLength -1.
                    if (comp.m_class == "Bolt")
                    {
                        bolt.m_nType=eSteelObjects.kBolt;
                        bolt.BoltLength = this.BoltLength;
                        bolt.StandardKey = this.StandardKey;
                        bolt.Standard = this.Standard;
                    }
                    else if (comp.m_class == "Nut")
                    {
                        bolt.m_nType=eSteelObjects.kNut;
                        bolt.BoltLength = -1;
                    }
                    else if (comp.m_class == "Washer")
                    {
                        bolt.m_nType =eSteelObjects.kWasher;
                        bolt.BoltLength = -1;
                    }

                    // Material and standard from the component override the pattern's values only
                    // when the component gives a non-empty key.
                    if (!String.IsNullOrEmpty(comp.m_materialKey))
                    {
                        bolt.MaterialKey = comp.m_materialKey;
                        bolt.MaterialName = comp.m_materialName;
                    }

                    if (!String.IsNullOrEmpty(comp.m_standardKey))
                    {
                        bolt.StandardKey = comp.m_standardKey;
                        bolt.Standard = comp.m_standardName;
                    }

                    if (!BomModelExtractRepr.IsDstvTemplate())
                    {
                        bolt.External[0] = comp.m_denotation;
                    }

                    // Under the DSTV template, explodable sets first clear External[1..3] when
                    // exploded bolts are present. Mapping replacements then run afterwards, so
                    // their name and externals win when both apply.
                    if (BomModelExtractRepr.IsDstvTemplate() &&
                        bolt.isExplodable())
                    {
                        if (BomModelExtractRepr.ExplodedBoltsPresent())
                        {
                            //To enumerated sets all produce same similar records...
                            //It's side effect of template design..
                            bolt.External[0] = comp.m_denotation;
                            bolt.External[1] = "";
                            bolt.External[2] = "";
                            bolt.External[3] = "";
                        }
                        if (BomModelExtractRepr.MappingBoltsPresent())
                        {
                            makeMappingReplacements(bolt, i);
                        }
                    }

                    bolts[i] = bolt;
                }
            }

            return bolts;
        }

        /// <summary>
        /// Writes the bolt elements in a fixed order and collects the numeric ones in MyInfo, which
        /// is merged into ParentInfo at the end. IWeight and IUnitWeight both carry UnitWeight.
        /// </summary>
        public override void WriteXml(ref XmlTextWriter writer, Boolean isStructured, ref LogicSummaryInfo ParentInfo)
        {
            LogicSummaryInfo MyInfo = new LogicSummaryInfo();

            // IName tag
            writer.WriteElementString("IName", Name);

            // IClass tag 
            writer.WriteElementString("IClass", this.ItemClass);

            // ISet
            writer.WriteElementString("ISet", this.SetName);

            // IStandard
            writer.WriteElementString("IStandard", this.Standard);

            // IScrewName
            writer.WriteElementString("IScrewName", this.NameBolt);

            // IDiameter
            writer.WriteElementString("IDiameter", XmlConvert.ToString(this.Diameter));

            // ILength
            writer.WriteElementString("ILength", XmlConvert.ToString(this.BoltLength));

            // IRadius
            writer.WriteElementString("IRadius", XmlConvert.ToString(this.Radius));

            // IQuantity

            if (!isStructured)
            {
                //IQuantity is used as quantity per assembly (if main part is not structured (no subassemblies))
                Quantity = Quantity * GetMainpartQuantity();
            }
            
            // The Quantity multiplication above changes the field itself, so the written value
            // includes every earlier unstructured call. TotalWeight is written as stored and is
            // not recomputed from the new Quantity.
            m_bQuantityIsUsedAsSPQuantInModel = !isStructured;

            writer.WriteElementString("IQuantity", this.Quantity.ToString());
            MyInfo.AddChildValue("IQuantity", this.Quantity);

            // IWeight
            writer.WriteElementString("IWeight", XmlConvert.ToString(this.UnitWeight));
            MyInfo.AddChildValue("IWeight", this.UnitWeight);

            // ITotalWeight
            writer.WriteElementString("ITotalWeight", XmlConvert.ToString(this.TotalWeight));
            MyInfo.AddChildValue("ITotalWeight", this.TotalWeight);

            // ITotalExactWeight:
            writer.WriteElementString("ITotalExactWeight", XmlConvert.ToString(this.TotalExactWeight));
            MyInfo.AddChildValue("ITotalExactWeight", this.TotalExactWeight);

            // IUnitWeight
            writer.WriteElementString("IUnitWeight", XmlConvert.ToString(this.UnitWeight));
            MyInfo.AddChildValue("IUnitWeight", this.UnitWeight);

            // IUnitExactWeight
            writer.WriteElementString("IUnitExactWeight", XmlConvert.ToString(this.UnitExactWeight));
            MyInfo.AddChildValue("IUnitExactWeight", this.UnitExactWeight);

            // IGlobalWeight
            writer.WriteElementString("IGlobalWeight", XmlConvert.ToString(this.GlobalWeight));
            MyInfo.AddChildValue("IGlobalWeight", this.GlobalWeight);

            // IGlobalExactWeight
            writer.WriteElementString("IGlobalExactWeight", XmlConvert.ToString(this.GlobalExactWeight));
            MyInfo.AddChildValue("IGlobalExactWeight", this.GlobalExactWeight);

            // IGlobalPaint
            writer.WriteElementString("IGlobalPaint", XmlConvert.ToString(this.GlobalPaint));
            MyInfo.AddChildValue("IGlobalPaint", this.GlobalPaint);

            // IGlobalQuantity
            writer.WriteElementString("IGlobalQuantity", this.GlobalQuantity.ToString());
            MyInfo.AddChildValue("IGlobalQuantity", this.GlobalQuantity);

            writer.WriteElementString("UpdReqUsedIds", this.UpdReqUsedIds);
            // Is empty unless setAllSiteConnMPs ran before this call.
            writer.WriteElementString("IMNumConnOnSite", this.AllSiteConnMPs);

            ParentInfo.AddValuesFrom(MyInfo);
        }

        /// <summary>
        /// Compares only the listed identity fields, with exact == on the doubles. Quantity,
        /// weights, Name, Id, material and FitLength play no part, so two patterns of different
        /// counts can still be equal.
        /// </summary>
        public Boolean isEqualTo(BomBoltItem bolt)
        {
            Boolean isBoltEqual = true;
            if (!(this.SetName == bolt.SetName &&
                this.Standard == bolt.Standard &&
                this.NameBolt == bolt.NameBolt &&
                this.Diameter == bolt.Diameter &&
                this.Radius == bolt.Radius &&
                this.BoltLength == bolt.BoltLength &&
                this.ShopBolt == bolt.ShopBolt &&
                this.BoltTableKey == bolt.BoltTableKey &&
                this.SetKey == bolt.SetKey &&
                this.StandardKey == bolt.StandardKey &&
                this.MountLocation == bolt.MountLocation &&
                this.AllConnObjIds == bolt.AllConnObjIds))
            {
                isBoltEqual = false;
            }
            return isBoltEqual;
        }

        /// <summary>
        /// Shared by all bolt items and filled on first use by getFalseDenotation.
        /// </summary>
        static private String m_sFalseDenotation = null;



        /// <summary>
        /// Uses the component index as the mapping index. Components beyond the number of mappings
        /// keep their values, and a matching mapping replaces Name and all four External entries.
        /// </summary>
        private static void makeMappingReplacements(BomBoltItem bolt, int nMappingIdx)
        {
            BoltTableInfo tableInfo = BomModelExtractRepr.m_Table.getBoltTableInfo(bolt.BoltTableKey);
            if (tableInfo != null)
            {
                if (tableInfo.m_Mappings.Count > nMappingIdx)
                {
                    MappingItem mappingInfo = (MappingItem)tableInfo.m_Mappings[nMappingIdx];
                    bolt.Name = mappingInfo.name;
                    for (int i = 0; i < 4; i++)
                    {
                        bolt.External[i] = mappingInfo.externalName[i];
                    }
                }

            }
        }

        /// <summary>
        /// Reads the text from the database property on first use and keeps it in the static field.
        /// An empty result is not cached, so the read repeats on later calls.
        /// </summary>
        private static String getFalseDenotation()
        {
            if (String.IsNullOrEmpty(m_sFalseDenotation))
            {
                m_sFalseDenotation = AstCrtlDb.Instance.readUPS_PRP(10235);
            }

            return m_sFalseDenotation;
        }

        /// <summary>
        /// Only site bolts with a non-empty AllConnObjIds get a value. Every other case leaves
        /// AllSiteConnMPs empty.
        /// </summary>
        public void setAllSiteConnMPs()
        {
            AllSiteConnMPs = "";
            if (!ShopBolt && !String.IsNullOrEmpty(AllConnObjIds))
            {
                ArrayList strFoundMPNums = new ArrayList();
                // Ids are split on commas without trimming, so "A, B" yields " B" with a leading
                // space, which will not match a main part id.
                String[] thisBoltConnObjIds = AllConnObjIds.Split(',');
                for (int i = 0; i < thisBoltConnObjIds.Length; i++)
                {
                    // For each connected id, the first main part that matches adds its Num and the
                    // search stops. An id with no match adds nothing, and two ids matching the
                    // same main part add its number twice.
                    for (int mainPartNum = 0; mainPartNum < BomModelExtractRepr.MainParts.Length; mainPartNum++)
                    {
                        String strMainPartId = BomModelExtractRepr.MainParts[mainPartNum].Id;
                        if (strMainPartId != null)
                        {
                            // Ids such as "M12#Split2" compare as "M12". The check is > 0, so an
                            // id that starts with "#Split" is left whole.
                            if (strMainPartId.IndexOf("#Split") > 0)
                            {
                                strMainPartId = strMainPartId.Substring(0, strMainPartId.IndexOf("#Split"));
                            }
                        }

                        if ((thisBoltConnObjIds[i] == strMainPartId) ||
                            (BomModelExtractRepr.MainParts[mainPartNum].m_strEqualPartIDs.Contains(thisBoltConnObjIds[i])))
                        {
                            strFoundMPNums.Add(BomModelExtractRepr.MainParts[mainPartNum].Num);
                            break;
                        }
                    }
                }
                
                // For ids "A,B" matching main parts numbered 3 and 1, the result after sorting is
                // "1, 3" with no trailing separator.
                strFoundMPNums.Sort();
                for (int i = 0; i < strFoundMPNums.Count; i++)
                {
                    AllSiteConnMPs = AllSiteConnMPs + strFoundMPNums[i];
                    if (i + 1 != strFoundMPNums.Count)
                        AllSiteConnMPs = AllSiteConnMPs + ", ";
                }
            }
        }
    }

    //Anchor:
    public class BomAnchorItem : BomBoltItem
    {
        //Anchor Parameters.
        public Double UnfoldedLength;

        public BomAnchorItem()
            : base()
        {
            m_nType = eSteelObjects.kAnchorPatternOnSite;
        }

        /// <summary>
        /// The bolt constructor runs first in full, including its bolt-table weight lookup and its
        /// shop or site choice. Both are then replaced here: the node name anchorPatternOnSite
        /// makes a site anchor, and the type is kAnchorPatternOnSite in either case.
        /// </summary>
        public BomAnchorItem(XmlNode XmlSrc, long mainPartQuantity)
            : base(XmlSrc, mainPartQuantity)
        {
            m_nType = eSteelObjects.kAnchorPatternOnSite;
            ShopBolt = true;
            if (XmlSrc.Name == "anchorPatternOnSite")
            {
                m_nType = eSteelObjects.kAnchorPatternOnSite;
                ShopBolt = false;
            }

            // "unfoldedLength":
            XmlNodeList xmlList = XmlSrc.SelectNodes("unfoldedLength");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerXml, out UnfoldedLength);
            }

            // Replaces the bolt-table weight computed by the base constructor with the
            // anchor-table weight, for example 4 anchors at 1.5 give 6.0.
            UnitWeight = BomModelExtractRepr.m_Table.getAnchorSetWeight(this.BoltTableKey);
            TotalWeight = Quantity * UnitWeight;
            GlobalWeight = TotalWeight;
            UnitExactWeight = UnitWeight;
            TotalExactWeight = TotalWeight;
            GlobalExactWeight = GlobalWeight;
        }

        public BomAnchorItem(BomAnchorItem src)
            : base(src)
        {
            UnfoldedLength = src.UnfoldedLength;
        }

        /// <summary>
        /// Looks in the anchor table rather than the bolt table. An unknown key gives false.
        /// </summary>
        public override bool isExplodable()
        {
            BoltTableInfo tableInfo = BomModelExtractRepr.m_Table.getAnchorTableInfo(this.BoltTableKey);
            if (tableInfo == null)
                return false;
            return tableInfo.explodable;
        }

        /// <summary>
        /// Differs from the bolt version in three ways: Name always takes the component denotation,
        /// nuts and washers have their standard cleared to null, and no mapping replacement is
        /// made. Each anchor is a MemberwiseClone of this pattern.
        /// </summary>
        public BomAnchorItem[] getAllFromAnchorSet()
        {
            BoltTableInfo tableInfo = BomModelExtractRepr.m_Table.getAnchorTableInfo(this.BoltTableKey);
            if (tableInfo == null)
                return new BomAnchorItem[0];
            int compCount = tableInfo.m_components.Count;
            BomAnchorItem[] anchors = new BomAnchorItem[compCount];
            for (int i = 0; i < compCount; i++)
            {
                BoltSetComponent comp = (BoltSetComponent)tableInfo.m_components[i];
                BomAnchorItem anchor = (BomAnchorItem)this.MemberwiseClone();
                anchor.Name = comp.m_denotation;
                anchor.Denotation = comp.m_denotation;
                anchor.UnitWeight = comp.m_weight;
                anchor.TotalWeight = anchor.Quantity * anchor.UnitWeight;
                anchor.GlobalWeight = anchor.TotalWeight;
                // A new array is required because the clone would otherwise share External with
                // this pattern.
                anchor.External = new String[4];
                anchor.External[0] = this.External[0];
                anchor.External[1] = this.External[1];
                anchor.External[2] = this.External[2];
                anchor.External[3] = this.External[3];
                

                if (comp.m_class == "Anchor")
                {
                    anchor.m_nType = eSteelObjects.kAnchor;
                    anchor.BoltLength = this.BoltLength;
                    anchor.StandardKey = this.StandardKey;
                    anchor.Standard = this.Standard;
                }
                else if (comp.m_class == "Nut")
                {
                    anchor.m_nType = eSteelObjects.kNut;
                    anchor.BoltLength = -1;
                    anchor.StandardKey = null;
                    anchor.Standard = null;
                }
                else if (comp.m_class == "Washer")
                {
                    anchor.m_nType = eSteelObjects.kWasher;
                    anchor.BoltLength = -1;
                    anchor.StandardKey = null;
                    anchor.Standard = null;
                }

                if (!BomModelExtractRepr.IsDstvTemplate())
                {
                    anchor.External[0] = comp.m_denotation;
                }

                // Clears External[1..3] only when the DSTV template, an explodable set and
                // exploded bolts all apply together.
                if(BomModelExtractRepr.IsDstvTemplate() && 
                    anchor.isExplodable() && 
                    BomModelExtractRepr.ExplodedBoltsPresent())
                {
                    //To enumerated sets all produce same similar records...
                    //It's side effect of template design..
                    anchor.External[0] = comp.m_denotation;
                    anchor.External[1] = "";
                    anchor.External[2] = "";
                    anchor.External[3] = "";
                }

                anchors[i] = anchor;
            }
            return anchors;
        }

        /// <summary>
        /// IUnfoldedLength is written after all base elements. It is not added to the summary info.
        /// </summary>
        public override void WriteXml(
            ref XmlTextWriter writer,
            Boolean isStructured,
            ref LogicSummaryInfo ParentInfo)
        {
            base.WriteXml(ref writer, isStructured, ref ParentInfo);
            writer.WriteElementString("IUnfoldedLength", XmlConvert.ToString(this.UnfoldedLength));
        }

        /// <summary>
        /// This is an overload, not an override, so it is used only when the argument's static type
        /// is BomAnchorItem. Unfolded lengths 1500.004 and 1500.0 count as equal, while 1500.02 and
        /// 1500.0 do not.
        /// </summary>
        public Boolean isEqualTo(BomAnchorItem anchor)
        {
            return base.isEqualTo(anchor) &&
                (Math.Abs(anchor.UnfoldedLength - this.UnfoldedLength) < 0.01);
        }
    }

    //Beam:
    public class BomBeamItem : BomItem
    {
        /// <summary>
        /// Both are read from the part/section element and passed to ProfileTypeClass.add at the
        /// end of the XML constructor. They stay "" when that element is missing.
        /// </summary>
        private String SectionKey;
        private String SectionName;
        public Double SysLength;
        public Double SawLength;
        public Double AngleX1;
        public Double AngleY1;
        public Double AngleX2;
        public Double AngleY2;

        /// <summary>
        /// Written as IRadius and carried over by the copy constructor.
        /// </summary>
        public Double Radius;
        public Double MetreWeight;

        /// <summary>
        /// Df and Dw hold the end flange and web saw lengths, and Ef and Ew below hold the start
        /// ones. They are read only when SawCutInfo is kValid.
        /// </summary>
        public Double Df;
        public Double Dw;
        public Double Ef;
        public Double Ew;

        /// <summary>
        /// Bf, Bw, Cf and Cw are filled only by CalculateSawCutDimensions and are otherwise 0.
        /// </summary>
        public Double Bf;
        public Double Bw;

        public Double Cf;
        public Double Cw;

        public eBeamSawCut SawCutInfo;

        // Implementation for "MetrePaint" calculated tag:
        public Double MetrePaint
        {
            get
            {
                if (SawLength > 0.00001)
                {
                    return UnitPaint / (SawLength * 0.001); // Paint divided by meters in length.
                }
                else
                {
                    return 0;
                }
            }
        }

        // Implementation for BevelledNote:
        public bool HasValidSawCut
        {
            get
            {
                bool result = (SawCutInfo == eBeamSawCut.kValid);

                return result;
            }
        }

        /// <summary>
        /// Holds the database text only for a valid saw cut and is empty otherwise. WriteXml writes
        /// it as IBevelledNote.
        /// </summary>
        public string BevelledNote
        {
            get
            {
                String note = "";

                if (HasValidSawCut)
                {
                    note = AstCrtlDb.Instance.readGUI_PRP(27187);
                }

                return note;
            }
        }

        /// <summary>
        /// Set from the isUnwidable element. Any text other than "0", including an empty one, makes
        /// it true.
        /// </summary>
        public Boolean Unwindable;
        public bool isUnwindable
        {
            get { return Unwindable; }
        }

        public BomBeamItem() 
            : base()
        {
            m_nType = eSteelObjects.kBeam;
            SawCutInfo = eBeamSawCut.kInvalid;
        }

        /// <summary>
        /// Reads the beam values from paths under the part child, using InnerText. The order
        /// matters: the lengths and angles must be read before the saw-cut block, because
        /// CalculateSawCutDimensions uses them.
        /// </summary>
        public BomBeamItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
            : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kBeam;
            SawCutInfo = eBeamSawCut.kInvalid;
            SectionKey = "";
            SectionName = "";

            XmlNodeList xmlList = XmlSrc.SelectNodes("part/section");
            if (xmlList.Count > 0)
            {
                XmlAttribute xmlAttribute = BomUtils.FindAttributeByName(
                    xmlList.Item(0).Attributes,"key"); //The "key" attribute
                if (xmlAttribute != null)
                {
                    SectionKey = xmlAttribute.Value;
                }
                xmlAttribute = BomUtils.FindAttributeByName(
                    xmlList.Item(0).Attributes,"name");    //The "name" attribute:
                if (xmlAttribute != null)
                {
                    SectionName = xmlAttribute.Value;
                }
            }

            xmlList = XmlSrc.SelectNodes("part/sysLength");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out SysLength);
            }

            xmlList = XmlSrc.SelectNodes("part/sawLength");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out SawLength);
            }

            xmlList = XmlSrc.SelectNodes("part/angleX1");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out AngleX1);
            }

            xmlList = XmlSrc.SelectNodes("part/angleY1");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out AngleY1);
            }

            xmlList = XmlSrc.SelectNodes("part/angleX2");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out AngleX2);
            }

            xmlList = XmlSrc.SelectNodes("part/angleY2");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out AngleY2);
            }

            xmlList = XmlSrc.SelectNodes("part/SawCutInfo");
            Int32 nCheck;
            // A missing or non-integer SawCutInfo keeps kInvalid. Any integer is cast to the enum,
            // but only kValid turns on the saw-cut reading below.
            if (xmlList.Count > 0 && Int32.TryParse(xmlList.Item(0).InnerText, out nCheck))
            {
                SawCutInfo = (eBeamSawCut)nCheck;
            }

            if (SawCutInfo == eBeamSawCut.kValid)
            {
                xmlList = XmlSrc.SelectNodes("part/SawLengthFlangeAtStart");
                if (xmlList.Count > 0)
                {
                    double.TryParse(xmlList.Item(0).InnerText, out Ef);
                }

                xmlList = XmlSrc.SelectNodes("part/SawLengthWebAtStart");
                if (xmlList.Count > 0)
                {
                    double.TryParse(xmlList.Item(0).InnerText, out Ew);
                }

                xmlList = XmlSrc.SelectNodes("part/SawLengthFlangeAtEnd");
                if (xmlList.Count > 0)
                {
                    double.TryParse(xmlList.Item(0).InnerText, out Df);
                }

                xmlList = XmlSrc.SelectNodes("part/SawLengthWebAtEnd");
                if (xmlList.Count > 0)
                {
                    double.TryParse(xmlList.Item(0).InnerText, out Dw);
                }

                CalculateSawCutDimensions();
            }

            xmlList = XmlSrc.SelectNodes("part/weightPerMeter");
            if (xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out MetreWeight);
            }

            // "Unwindable" tag:
            xmlList = XmlSrc.SelectNodes("part/isUnwidable");
            if (xmlList.Count > 0)
            {
                Unwindable = (xmlList.Item(0).InnerText != "0");
            }

            // Info for type translation as well...
            ProfileTypeClass.add(SectionName, SectionKey);
        }

        /// <summary>
        /// Copies every beam field, including the derived saw-cut values, so the copy needs no new
        /// calculation.
        /// </summary>
        public BomBeamItem(BomBeamItem src)
            : base(src)
        {
            SectionKey = src.SectionKey;
            SectionName = src.SectionName;
            SysLength = src.SysLength;
            SawLength = src.SawLength;
            AngleX1 = src.AngleX1;
            AngleY1 = src.AngleY1;
            AngleX2 = src.AngleX2;
            AngleY2 = src.AngleY2;
            Radius = src.Radius;
            MetreWeight = src.MetreWeight;
            SawCutInfo = src.SawCutInfo;
            Unwindable = src.Unwindable;
            Df = src.Df;
            Ef = src.Ef;
            Dw = src.Dw;
            Ew = src.Ew;
            Bf = src.Bf;
            Bw = src.Bw;
            Cf = src.Cf;
            Cw = src.Cw;
        }

        /// <summary>
        /// The base data goes into a local MyInfo, which is merged into ParentInfo only after the
        /// beam elements are written. None of the beam values are added to the summary.
        /// </summary>
        public override void WriteXml(
            ref XmlTextWriter writer,
            Boolean isStructured,
            ref LogicSummaryInfo ParentInfo)
        {

            LogicSummaryInfo MyInfo = new LogicSummaryInfo();
            base.WriteXml(ref writer, isStructured, ref MyInfo);

            // ISysLength
            writer.WriteElementString("ISysLength", XmlConvert.ToString(this.SysLength));

            // ISawLength
            writer.WriteElementString("ISawLength", XmlConvert.ToString(this.SawLength));

            // IAngleX1
            writer.WriteElementString("IAngleX1", XmlConvert.ToString(this.AngleX1));

            // IAngleY1
            writer.WriteElementString("IAngleY1", XmlConvert.ToString(this.AngleY1));

            // IAngleX2
            writer.WriteElementString("IAngleX2", XmlConvert.ToString(this.AngleX2));

            // IAngleY2
            writer.WriteElementString("IAngleY2", XmlConvert.ToString(this.AngleY2));

            // IRadius
            writer.WriteElementString("IRadius", XmlConvert.ToString(this.Radius));

            // IWeight
            writer.WriteElementString("IWeightMetre", XmlConvert.ToString(this.MetreWeight));

            //"MetrePaint":
            writer.WriteElementString("IPaintMetre", XmlConvert.ToString(this.MetrePaint));

            writer.WriteElementString("IBevelledNote", this.BevelledNote);

            // Ef:
            writer.WriteElementString("IEf", XmlConvert.ToString(this.Ef));

            // Df:
            writer.WriteElementString("IDf", XmlConvert.ToString(this.Df));

            // Ew:
            writer.WriteElementString("IEw", XmlConvert.ToString(this.Ew));

            // Dw:
            writer.WriteElementString("IDw", XmlConvert.ToString(this.Dw));

            // Bf:
            writer.WriteElementString("IBf", XmlConvert.ToString(this.Bf));

            // Cf:
            writer.WriteElementString("ICf", XmlConvert.ToString(this.Cf));

            // Bw:
            writer.WriteElementString("IBw", XmlConvert.ToString(this.Bw));

            // Cw:
            writer.WriteElementString("ICw", XmlConvert.ToString(this.Cw));

            ParentInfo.AddValuesFrom(MyInfo);
        }

        /// <summary>
        /// NumHoles comes from the base item. Zero or negative gives false.
        /// </summary>
        public Boolean hasHoles()
        {
            return (NumHoles > 0 ? true : false);
        }

        /// <summary>
        /// Each of Bw, Cw, Bf and Cf starts at SawLength, and each end's cut is taken off one side
        /// by the sign of that end's angle. With SawLength 5000, Ew 30, Dw 20, AngleY1 10 and
        /// AngleY2 0, Bw = 4950 and Cw = 5000; with AngleY2 5 instead, Bw = 4970 and Cw = 4980.
        /// </summary>
        private void CalculateSawCutDimensions()
        {
            Bw = SawLength;
            Cw = SawLength;

            // Angles at or below 0.0001, including negative ones, count as the other side. The
            // flange block below follows the same rule with the X angles and Ef and Df.
            if (AngleY1 > 0.0001)
            {
                Bw -= Ew;
            }
            else
            {
                Cw -= Ew;
            }

            if (AngleY2 > 0.0001)
            {
                Cw -= Dw;
            }
            else
            {
                Bw -= Dw;
            }

            Bf = SawLength;
            Cf = SawLength;

            if (AngleX1 > 0.0001)
            {
                Bf -= Ef;
            }
            else
            {
                Cf -= Ef;
            }

            if (AngleX2 > 0.0001)
            {
                Cf -= Df;
            }
            else 
            {
                Bf -= Df;
            }
        }
    }

    //Bent Beam:
    class BomBentBeamItem : BomBeamItem
    {
        /// <summary>
        /// Read from part/bentRadius and written as IBentRadius.
        /// </summary>
        public Double BentRadius;

        public BomBentBeamItem()
            : base()
        {
            m_nType = eSteelObjects.kBentBeam;
        }

        /// <summary>
        /// The full beam constructor runs first and sets kBeam, which this constructor then
        /// replaces with kBentBeam.
        /// </summary>
        public BomBentBeamItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
            : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kBentBeam;
            XmlNodeList xmlList = XmlSrc.SelectNodes("part/bentRadius");
            if(xmlList.Count > 0)
            {
                double.TryParse(xmlList.Item(0).InnerText, out BentRadius);
            }
        }
        public BomBentBeamItem(BomBentBeamItem src)
            : base(src)
        {
            BentRadius = src.BentRadius;
        }

        /// <summary>
        /// IBentRadius comes after all beam elements, and the summary values collected by the base
        /// are merged into ParentInfo at the end.
        /// </summary>
        public override void WriteXml(
            ref XmlTextWriter writer,
            Boolean isStructured,
            ref LogicSummaryInfo ParentInfo)
        {

            LogicSummaryInfo MyInfo = new LogicSummaryInfo();
            base.WriteXml(ref writer, isStructured, ref MyInfo);

            // IBentRadius
            writer.WriteElementString("IBentRadius", XmlConvert.ToString(this.BentRadius));
            ParentInfo.AddValuesFrom(MyInfo);
        }
    }

    //Concrete bent beam:
    class BomConcreteBeamBentItem : BomBentBeamItem
    {
        /// <summary>
        /// Differs from the bent beam only in its m_nType. Reading, copying and writing are all
        /// inherited.
        /// </summary>
        public BomConcreteBeamBentItem()
            : base()
        {
            m_nType = eSteelObjects.kConcreteBeamBent;
        }

        /// <summary>
        /// The bent beam constructor runs first, so kBentBeam is set and then replaced by
        /// kConcreteBeamBent.
        /// </summary>
        public BomConcreteBeamBentItem(XmlNode XmlSrc, long mainPartQuantity, BomMainPart _MainPart)
            : base(XmlSrc, mainPartQuantity, _MainPart)
        {
            m_nType = eSteelObjects.kConcreteBeamBent;
        }
        public BomConcreteBeamBentItem(BomConcreteBeamBentItem src)
            : base(src)
        {
        }
    }
}
