using ASTCONTROLSLib;

namespace EC3JointDesign
{
    /// <summary>
    /// This class manages the rectangular bolt pattern 
    /// </summary>
    public class RectangularBoltPattern
    {
        DesignSystem m_DesignSystem;        //this DLL's DesignSystem
        BoltHole m_Hole;                    //bolt geometry

        int m_nRows;                //number of rows of bolts
        int m_nColumns;             //number of columns

        double[] m_IntermedDistRows;     //vertical mu's
        double[] m_IntermedDistCols;     //horizontal mu's

        double m_dBoltDiameter;

        /// <summary>
        /// Each distance array has one more slot than its row or column count: slot 0 and the last
        /// slot hold the edge distances, and the slots in between hold the spacings between
        /// adjacent rows or columns. For 3 rows, slots 0..3 are evT, sv, sv, evB.
        /// </summary>
        public RectangularBoltPattern(DesignSystem _DesignSystem, int Rows, int Columns, double dDiameter, int nNoConnObjs)
        {
            m_DesignSystem = _DesignSystem;
            m_nRows = Rows;
            m_nColumns = Columns;
            m_IntermedDistRows = new double[Rows + 1];
            m_IntermedDistCols = new double[Columns + 1];
            m_dBoltDiameter = dDiameter;
            m_Hole = new BoltHole(_DesignSystem, dDiameter, nNoConnObjs);
        }

#region Public Properties

        /// <summary>
        /// Get total number of rows in the bolt pattern
        /// </summary>
        public int nv
        {
            get { return m_nRows; }
            // Changing the row count does not resize m_IntermedDistRows, so VertLength and evB may
            // no longer agree with the count.
            set { m_nRows = value; }
        }

        /// <summary>
        /// Get total number of columns in the bolt pattern
        /// </summary>
        public int nh
        {
            get { return m_nColumns; }
            // Changing the column count does not resize m_IntermedDistCols, so HorizLength and ehR
            // may no longer agree with the count.
            set { m_nColumns = value; }
        }

        /// <summary>
        /// Gets/Sets the inetermediate distances
        /// </summary>
        public double[] IntermedDistCols
        {
            get { return m_IntermedDistCols; }
            // A replaced array should keep the layout of column count + 1 slots, since ehR reads
            // the last slot and HorizLength reads slots 1..nh-1.
            set { m_IntermedDistCols = value; }
        }

        /// <summary>
        /// Gets/Sets the inetermediate distances
        /// </summary>
        public double[] IntermedDistRows
        {
            get { return m_IntermedDistRows; }
            set { m_IntermedDistRows = value; }
        }

        /// <summary>
        /// Gets/Sets the bolt diameter
        /// </summary>
        public double BoltDiameter
        {
            get { return m_dBoltDiameter; }
            set { m_dBoltDiameter = value; }
        }

        /// <summary>
        /// Gets/Sets the distance of the top row of bolts from the end of the beam
        /// </summary>
        public double evT
        {
            get { return m_IntermedDistRows[0]; }
            set { m_IntermedDistRows[0] = value; }
        }

        /// <summary>
        /// Gets/Sets the distance of the bottom row of bolts from the end of the beam
        /// </summary>
        public double evB
        {
            // Reads the last slot of the array, which is the bottom edge only while the array
            // length stays at row count + 1.
            get { return m_IntermedDistRows[m_IntermedDistRows.Length - 1]; }
            set { m_IntermedDistRows[m_IntermedDistRows.Length - 1] = value; }
        }

        /// <summary>
        /// Gets/Sets the distance of the left column of bolts from the end of the cross section
        /// </summary>
        public double ehL
        {
            get { return m_IntermedDistCols[0]; }
            set { m_IntermedDistCols[0] = value; }
        }
        /// <summary>
        /// Gets/Sets the distance of the right column of bolts from the end of the cross section
        /// </summary>
        public double ehR
        {
            get { return m_IntermedDistCols[m_IntermedDistCols.Length - 1]; }
            set { m_IntermedDistCols[m_IntermedDistCols.Length - 1] = value; }
        }

        /// <summary>
        /// Gets the distance between any two consecutive interior columns
        /// </summary>
        public double sh
        {
            get
            {
                double result = 0.0;
                // With a single column the array has only the two edge slots, so there is no
                // spacing and 0 is returned. Only slot 1 is read, so the spacings are assumed to
                // be equal.
                if (m_IntermedDistCols.Length > 2)
                    result = m_IntermedDistCols[1];

                return result;
            }
        }
        /// <summary>
        /// Gets the distance between any two consecutive interior rows
        /// </summary>
        public double sv
        {
            get
            {
                double result = 0.0;
                // With a single row, 0 is returned. Only slot 1 is read, so the row spacings are
                // assumed to be equal.
                if (m_IntermedDistRows.Length > 2)
                    result = m_IntermedDistRows[1];

                return result;
            }
        }

        /// <summary>
        /// Gets the total horizontal length occupied by the bolt pattern
        /// </summary>
        public double HorizLength
        {
            get
            {
                double DHorizLength = 0.0;

                // Sums the spacings in slots 1..nh-1, which excludes both edges. For 3 columns at
                // 70 spacing: 70 + 70 = 140.
                for (int i = 1; i < nh; i++)
                    DHorizLength += m_IntermedDistCols[i];

                return DHorizLength;
            }
        }

        /// <summary>
        /// Gets the total vertical length occupied by the bolt pattern
        /// </summary>
        public double VertLength
        {
            get
            {
                double DVertLength = 0.0;

                // Sums the spacings in slots 1..nv-1; a single row gives 0.
                for (int i = 1; i < nv; i++)
                    DVertLength += m_IntermedDistRows[i];

                return DVertLength;
            }
        }

        /// <summary>
        /// Gets total vertical length occupied by the bolt pattern including edges
        /// </summary>
        public double TotalVerticalLength
        {
            // Adds both edges to the spacing sum, e.g. 40 + 2·70 + 40 = 220 for 3 rows.
            get { return this.VertLength + evT + evB; }
        }



        /// <summary>
        /// Gets total horizontal length occupied by the bolt pattern including edges
        /// </summary>
        public double TotalHorizontalLength
        {
            get { return this.HorizLength + ehL + ehR; }
        }

        /// <summary>
        /// Gets the hole for this bolt pattern
        /// </summary>
        public BoltHole Hole
        {
            get { return m_Hole; }
        }
 #endregion
    }
}
