/*
 * Holds the plain records that the bolt, anchor and profile tables are parsed into: one component
 * of a bolt or anchor set, and a name with four external-name slots. It also holds a set's
 * per-class weight totals with its components and mappings, and a profile's weight and paint area
 * per meter. The records carry no logic; the table parser fills their fields directly.
 */
using System.Collections;
using DotNetRoots.Convertors;
using DotNetRoots.AstorUtilities;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.ExtractIFC;

namespace TorviTo
{
	class BoltSetComponent
	{
		public string			m_denotation;
        public double            m_weight;
        public string           m_class;
        public string           m_materialKey;
        public string           m_materialName;
        public string           m_standardKey;
        public string           m_standardName;

        /// <summary>
        /// Only denotation and class start as empty strings; the material and standard fields stay
        /// null unless the source XML supplies them.
        /// </summary>
        public BoltSetComponent()
        {
            m_denotation = "";
            m_class = "";
        }
    }

    public class MappingItem
    {
        public string               name;
        public string[]             externalName;

        public MappingItem()
        {
            name = "";
            externalName = new string[4];
        }
    }

    class BoltTableInfo
    {
        private bool                    bExplodable;
        public double                   m_dfBoltWeight;
        public double                   m_dfWasherWeight;
        public double                   m_dfNutWeight;
        public ArrayList                m_components;
        public ArrayList                m_Mappings;

        public BoltTableInfo()
        {
            m_components = new ArrayList();
            m_Mappings = new ArrayList();
        }

        public bool explodable
        {
            get
            {
                return bExplodable;
            }
            set
            {
                bExplodable = value;
            }
        }
    }


    class BeamTableInfo
    {
        public double               m_dfWeightPerMeter;
        public double               m_dfPaintAreaPerMeter;

        public BeamTableInfo()
        {
        }
    }
}
