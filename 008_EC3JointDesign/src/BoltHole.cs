/*
 * Holds the hole sizes for one bolt across each connected object. Every object gets a vertical and
 * horizontal hole length, starting at the bolt diameter, and offsets starting at zero. The
 * constructor picks a safety tolerance from the design system and reads an oversized diameter and
 * a hole tolerance from shared singletons. All state is then open to callers through unchecked
 * get/set properties.
 */
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    public class BoltHole
    {
        // Fields
        private DesignSystem m_DesignSystem;
        private int m_nNumberOfConnectedObjs;
        private double m_dSafetyTolerance;
        private double[] m_HorizontalLength;
        private double[] m_VerticalLength;
        private double[] m_HorizontalOffset;
        private double[] m_VerticalOffset;
        private double m_dOversizedDiameter;
        private double m_dHoleTolerance;

        // Constructor
        public BoltHole(DesignSystem _DesignSystem, double dDiameter, int nNoConnObjs)
        {
            m_DesignSystem = _DesignSystem;
            m_nNumberOfConnectedObjs = nNoConnObjs;

            // Only ASDWSD takes 2; every other DesignSystem value falls to the else branch.
            if (m_DesignSystem == DesignSystem.ASDWSD)
                m_dSafetyTolerance = 2f; // ASD
            else
                m_dSafetyTolerance = 1.5875; // LRFD

            // The count sets all four array lengths. Zero gives empty arrays, and a negative count
            // throws OverflowException.
            m_VerticalLength = new double[m_nNumberOfConnectedObjs];
            m_HorizontalLength = new double[m_nNumberOfConnectedObjs];
            m_VerticalOffset = new double[m_nNumberOfConnectedObjs];
            m_HorizontalOffset = new double[m_nNumberOfConnectedObjs];

            // For example, diameter 20 with 3 objects gives lengths {20,20,20} and offsets
            // {0,0,0}.
            for (int i = 0; i < m_nNumberOfConnectedObjs; i++)
            {
                m_VerticalLength[i] = dDiameter;
                m_HorizontalLength[i] = dDiameter;
                m_VerticalOffset[i] = 0f;
                m_HorizontalOffset[i] = 0f;
            }

            // The constructor needs both singletons to be usable, or it fails here.
            m_dOversizedDiameter = AstorJointsCalculation.Instance.getOversizedHoleDiameter(dDiameter);
            m_dHoleTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
        }

        /// <summary>
        /// The setter changes only the count. The four arrays keep the length they were built with.
        /// </summary>
        public int NoConnObjs
        {
            get { return m_nNumberOfConnectedObjs; }
            set { m_nNumberOfConnectedObjs = value; }
        }

        /// <summary>
        /// The array getters return the live arrays, so writing an element through them changes
        /// this hole directly.
        /// </summary>
        public double[] VertOffset
        {
            get { return m_VerticalOffset; }
            set { m_VerticalOffset = value; }
        }

        public double[] HorizOffset
        {
            get { return m_HorizontalOffset; }
            set { m_HorizontalOffset = value; }
        }

        public double SafetyTolerance
        {
            get { return m_dSafetyTolerance; }
            set { m_dSafetyTolerance = value; }
        }

        public double[] HorizLength
        {
            get { return m_HorizontalLength; }
            set { m_HorizontalLength = value; }
        }

        public double[] VertLength
        {
            get { return m_VerticalLength; }
            set { m_VerticalLength = value; }
        }

        public double OversizedHoleDiameter
        {
            get { return m_dOversizedDiameter; }
            set { m_dOversizedDiameter = value; }
        }

        public double HoleTolerance
        {
            get { return m_dHoleTolerance; }
            set { m_dHoleTolerance = value; }
        }
    }
}
