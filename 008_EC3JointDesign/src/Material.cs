/*
 * Reads one named material's tensile strength, yield stress and elasticity modulus through
 * AstorBase.Instance.readMaterialEfforts when the object is built, and exposes them read-only as
 * Fu, Fy and E. The values are never re-read after construction.
 */
using System.Windows.Forms;
using VBUtilities;
using DSCGeomCOMWrapper;
using DSCProfilesAccessCOMWrapper;
using ASTControlsCOMWrapper;
using RCDsRootsCOMWrapper;
using Csi.AstorLibs;
using Csi.AstSteelAutomation;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    internal class Material
    {
        private double  m_dfTensileStrength;
        private double  m_dfYieldingStress;
        private double  m_dfElasticityModulus;

        private string m_sMaterialName;
        private string m_sMaterialRunName;

        public Material(string sMaterialName)
        {
            m_sMaterialName     = sMaterialName;
            // The run name starts as the given name, and the read call can replace it through its
            // ref argument.
            m_sMaterialRunName  = sMaterialName;

            // These zeros are what Fu, Fy and E return if the read leaves a ref argument
            // unassigned.
            m_dfTensileStrength      = 0.0;
            m_dfYieldingStress       = 0.0;
            m_dfElasticityModulus    = 0.0;

            AstorBase.Instance.readMaterialEfforts(sMaterialName, ref m_sMaterialRunName, ref m_dfTensileStrength, ref m_dfYieldingStress, ref m_dfElasticityModulus);
            // All three values are scaled by 0.001 right after the read, so a read value of 235000
            // is stored as 235. ShearVerification uses Fy and Fu in this scaled form.
            m_dfTensileStrength      *=  0.001;
            m_dfYieldingStress       *=  0.001;
            m_dfElasticityModulus    *=  0.001;
        }

        public double Fy    { get {return (m_dfYieldingStress);}      }
        public double Fu    { get {return (m_dfTensileStrength);}     }
        public double E     { get {return (m_dfElasticityModulus);}   }
        public string MaterialName    { get { return (m_sMaterialName); } }
        public string MaterialRunName { get { return (m_sMaterialRunName); } }
    }
    // ==============================================================
}
