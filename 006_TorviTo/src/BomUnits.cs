/*
 * Builds the six unit objects a report formats its numbers with, either from fixed keys or from
 * unit elements found through a report-type XML node, and can write them back into that XML.
 * ReadUnits must run first: it creates the units and the units manager, fills each unit through
 * setUnits, hands each one to the manager, and then loads a separate metric distance unit before
 * restoring the normal one. writeUnits reads the units back through the manager's get calls and
 * copies their three integer keys into the matching element attributes through putUnit. The
 * suppress-last-zeros value is fixed when the object is constructed.
 */
using System.Xml;
using DSCROOTSCOMLib;

namespace TorviTo
{
    public class BomUnits
    {
        /// <summary>
        /// Attribute names read by setUnits and written by putUnit; each unit element carries these
        /// three values as integers.
        /// </summary>
        private const string TypeAttributeName = "type";
        private const string RepreAttributeName = "repre";
        private const string PrecAttributeName = "prec";
        /// <summary>
        /// Each path starts with //, so under XPath rules SelectSingleNode searches the whole
        /// document that owns the node it is called on, not only that node's descendants, and
        /// returns the first match in document order.
        /// </summary>
        private const string UnitLengthXPath = "//UnitLength";
        private const string UnitWeightXPath = "//UnitWeight";
        private const string UnitWeightPerDistanceXPath = "//UnitWeightPerDistance";
        private const string UnitAreaPerDistanceXPath = "//UnitAreaPerDistance";
        private const string UnitAngleXPath = "//UnitAngle";
        private const string UnitAreaXPath = "//UnitArea";

        /// <summary>
        /// These stay null until ReadUnits runs; every call to ReadUnits replaces them with new
        /// objects, so references taken earlier keep pointing at the old ones.
        /// </summary>
        public Unit astUnitOfDistance = null;
        public Unit astUnitOfWeight = null;
        public Unit astUnitOfWeightPerDistance = null;
        public Unit astUnitOfAreaPerDistance = null;
        public Unit astUnitOfAngle = null;
        public Unit astUnitOfArea = null;
        public Unit astUnit = null;
        public UnitsManager astUnitsManager = null;

        //special unit for metrics to replace astUnitOfDistance
        public Unit astUnitOfDistanceM = null;

        //Units.TrimLastZeros property
        private int m_nSuppressLastZeros = 1;

        /// <summary>
        /// The initializer value 1 is always overwritten here, and the value is copied only once,
        /// so a later change to BomDbAccess.C0_BOMSuppressLastZeros does not reach TrimLastZeros.
        /// </summary>
        public BomUnits()
        {
            m_nSuppressLastZeros = BomDbAccess.C0_BOMSuppressLastZeros;
        }

        /// <summary>
        /// Resolves type, representation and precision for one unit. Each value falls back to its
        /// own default when the element is absent, the attribute is missing, the text is not an
        /// int, or the value is 0. For example, &lt;UnitLength type="5" prec="x"/&gt; with defaults
        /// 3, 3, 3 yields keys 5, 3, 3. Because 0 is treated like a missing value, a stored 0 never
        /// survives this method.
        /// </summary>
        private static void setUnits(XmlNode ReportTypeNode, Unit unit, string unitXMLPath, int typeDefault, int repreDefault, int precDefault)
        {
            int type = 0, representation = 0, precision = 0;

            XmlNode unitNode = ReportTypeNode.SelectSingleNode(unitXMLPath);

            if (unitNode != null)
            {
                XmlAttribute myAttr;

                myAttr = BomUtils.FindAttributeByName(unitNode.Attributes, TypeAttributeName);
                // The short-circuit order matters: TryParse runs only when the attribute exists,
                // and a failed parse or a parsed 0 both take the default.
                if (myAttr == null || !int.TryParse(myAttr.Value, out type) || type == 0)
                    type = typeDefault;

                myAttr = BomUtils.FindAttributeByName(unitNode.Attributes, RepreAttributeName);
                if (myAttr == null || !int.TryParse(myAttr.Value, out representation) || representation == 0)
                    representation = repreDefault;

                myAttr = BomUtils.FindAttributeByName(unitNode.Attributes, PrecAttributeName);
                if (myAttr == null || !int.TryParse(myAttr.Value, out precision) || precision == 0)
                    precision = precDefault;
            }
            else
            {
                type = typeDefault;
                representation = repreDefault;
                precision = precDefault;
            }

            // Both calls run on every path, so the unit always leaves this method with keys and
            // cosmetic defaults set.
            unit.setKeys(type, representation, precision);

            unit.setUseCosmeticDefaults(1);
        }

        /// <summary>
        /// Creates every unit and the manager anew on each call. When ReportTypeNode is null, the
        /// units get fixed keys and regional settings are turned off on each object; otherwise they
        /// are read from the XML with regional settings on.
        /// </summary>
        public void ReadUnits(XmlNode ReportTypeNode)
        {
            astUnitOfDistance = new UnitClass();
            astUnitOfWeight = new UnitClass();
            astUnitOfWeightPerDistance = new UnitClass();
            astUnitOfAreaPerDistance = new UnitClass();
            astUnitOfAngle = new UnitClass();
            astUnitOfArea = new UnitClass();
            astUnit = new UnitClass();
            astUnitsManager = new UnitsManagerClass();
            astUnitOfDistanceM = new UnitClass();

            // The metric distance unit gets keys and a regional-settings value only in this
            // branch; the XML branch leaves it as newly created.
            if (ReportTypeNode == null)
            {
                astUnitsManager.UseRegionalSettings = 0;
                astUnitOfDistance.UseRegionalSettings = 0;
                astUnitOfWeight.UseRegionalSettings = 0;
                astUnitOfAngle.UseRegionalSettings = 0;
                astUnitOfArea.UseRegionalSettings = 0;
                astUnitOfWeightPerDistance.UseRegionalSettings = 0;
                astUnitOfAreaPerDistance.UseRegionalSettings = 0;
                astUnitOfDistanceM.UseRegionalSettings = 0;

                astUnitOfDistance.setKeys(3, 3, 3);
                astUnitOfWeight.setKeys(1002, 1009, 113);
                astUnitOfWeightPerDistance.setKeys(4001, 3, 2);
                astUnitOfAreaPerDistance.setKeys(4100, 3, 2);
                astUnitOfAngle.setKeys(2006, 2006, 82);
                astUnitOfArea.setKeys(3005, 3003, 204);
                astUnitOfDistanceM.setKeys(5, 3, 3);
            }
            else
            {
                astUnitsManager.UseRegionalSettings = 1;
                astUnitOfDistance.UseRegionalSettings = 1;
                astUnitOfWeight.UseRegionalSettings = 1;
                astUnitOfAngle.UseRegionalSettings = 1;
                astUnitOfArea.UseRegionalSettings = 1;
                astUnitOfWeightPerDistance.UseRegionalSettings = 1;
                astUnitOfAreaPerDistance.UseRegionalSettings = 1;

                setUnits(ReportTypeNode, astUnitOfDistance, UnitLengthXPath, 3, 3, 3);
                setUnits(ReportTypeNode, astUnitOfWeight, UnitWeightXPath, 1002, 1009, 111);
                setUnits(ReportTypeNode, astUnitOfWeightPerDistance, UnitWeightPerDistanceXPath, 4001, 3, 2);
                setUnits(ReportTypeNode, astUnitOfAreaPerDistance, UnitAreaPerDistanceXPath, 4100, 3, 2);
                setUnits(ReportTypeNode, astUnitOfAngle, UnitAngleXPath, 2006, 2006, 82);
                setUnits(ReportTypeNode, astUnitOfArea, UnitAreaXPath, 3005, 3003, 204);
            }

            // Each unit is handed to the manager with its set call and then passed to the matching
            // get call, in the same order for all six kinds.
            astUnitsManager.setUnitOfDistance(astUnitOfDistance);
            astUnitsManager.getUnitOfDistance(astUnitOfDistance);
            astUnitsManager.setUnitOfWeight(astUnitOfWeight);
            astUnitsManager.getUnitOfWeight(astUnitOfWeight);
            astUnitsManager.setUnitOfWeightPerDistance(astUnitOfWeightPerDistance);
            astUnitsManager.getUnitOfWeightPerDistance(astUnitOfWeightPerDistance);
            astUnitsManager.setUnitOfAreaPerDistance(astUnitOfAreaPerDistance);
            astUnitsManager.getUnitOfAreaPerDistance(astUnitOfAreaPerDistance);
            astUnitsManager.setUnitOfAngle(astUnitOfAngle);
            astUnitsManager.getUnitOfAngle(astUnitOfAngle);
            astUnitsManager.setUnitOfArea(astUnitOfArea);
            astUnitsManager.getUnitOfArea(astUnitOfArea);

            // This runs after astUnitOfDistance was set, so the manager's distance unit is set back
            // to astUnitOfDistance once the metric one has been loaded.
            astUnitsManager.setUnitOfDistance(astUnitOfDistanceM);
            astUnitsManager.getUnitOfDistance(astUnitOfDistanceM);
            astUnitsManager.setUnitOfDistance(astUnitOfDistance);
        }

        /// <summary>
        /// Needs a prior ReadUnits, since astUnitsManager and the unit fields are null before it.
        /// After the get calls, each unit is written only into an element that already exists;
        /// missing elements are not created, and the metric distance unit is never written.
        /// </summary>
        public void writeUnits(XmlNode ReportTypeNode)
        {
            astUnitsManager.getUnitOfDistance(astUnitOfDistance);
            astUnitsManager.getUnitOfWeight(astUnitOfWeight);
            astUnitsManager.getUnitOfAngle(astUnitOfAngle);
            astUnitsManager.getUnitOfArea(astUnitOfArea);
            astUnitsManager.getUnitOfWeightPerDistance(astUnitOfWeightPerDistance);
            astUnitsManager.getUnitOfAreaPerDistance(astUnitOfAreaPerDistance);

            XmlNode unitOfDistance = ReportTypeNode.SelectSingleNode(UnitLengthXPath);
            if (unitOfDistance != null)
            {
                putUnit(unitOfDistance, astUnitOfDistance);
            }
            XmlNode unitOfWeight = ReportTypeNode.SelectSingleNode(UnitWeightXPath);
            if (unitOfWeight != null)
            {
                putUnit(unitOfWeight, astUnitOfWeight);
            }
            XmlNode unitOfWeightPerDistance = ReportTypeNode.SelectSingleNode(UnitWeightPerDistanceXPath);
            if (unitOfWeightPerDistance != null)
            {
                putUnit(unitOfWeightPerDistance, astUnitOfWeightPerDistance);
            }
            XmlNode unitOfAreaPerDistance = ReportTypeNode.SelectSingleNode(UnitAreaPerDistanceXPath);
            if (unitOfAreaPerDistance != null)
            {
                putUnit(unitOfAreaPerDistance, astUnitOfAreaPerDistance);
            }
            XmlNode unitOfAngle = ReportTypeNode.SelectSingleNode(UnitAngleXPath);
            if (unitOfAngle != null)
            {
                putUnit(unitOfAngle, astUnitOfAngle);
            }
            XmlNode unitOfArea = ReportTypeNode.SelectSingleNode(UnitAreaXPath);
            if (unitOfArea != null)
            {
                putUnit(unitOfArea, astUnitOfArea);
            }
        }

        /// <summary>
        /// Copies the three keys of astUnit into the element as decimal text, but only into
        /// attributes that are already present, so an element without a prec attribute, for
        /// example, still has none after the write.
        /// </summary>
        private static void putUnit(XmlNode unitNode, Unit astUnit)
        {
            int type, repre, prec;
            astUnit.getKeys(out type, out repre, out prec);

            XmlAttribute myAttr;
            myAttr = BomUtils.FindAttributeByName(unitNode.Attributes, TypeAttributeName);
            if (myAttr != null)
            {
                myAttr.InnerText = type.ToString();
            }
            myAttr = BomUtils.FindAttributeByName(unitNode.Attributes, RepreAttributeName);
            if (myAttr != null)
            {
                myAttr.InnerText = repre.ToString();
            }
            myAttr = BomUtils.FindAttributeByName(unitNode.Attributes, PrecAttributeName);
            if (myAttr != null)
            {
                myAttr.InnerText = prec.ToString();
            }
        }

        /// <summary>
        /// Returns the value captured in the constructor.
        /// </summary>
        public int TrimLastZeros
        {
            get
            {
                return m_nSuppressLastZeros;
            }
        }

    }
}
