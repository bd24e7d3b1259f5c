/*
 * Holds a plate's length, width, thickness and material as plain get/set properties, with no
 * validation.
 */
namespace EC3JointDesign
{
    class PlateData
    {
        // Fields
        private double m_dfLength;
        private double m_dfWidth;
        private double m_dfThickness;
        private Material m_PlateMaterial;

        // Constructor
        public PlateData()
        {
        }
        /// <summary>
        /// Sets only length and width. Thickness and material keep their default values until their
        /// properties are assigned.
        /// </summary>
        public PlateData(double dfLength, double dfWidth)
        {
            m_dfLength = dfLength;
            m_dfWidth = dfWidth;
        }

        // Properties
        public double L
        {
            get { return m_dfLength; }
            set { m_dfLength = value; }
        }
        public double W
        {
            get { return m_dfWidth; }
            set { m_dfWidth = value; }
        }
        public double Thick
        {
            get { return m_dfThickness; }
            set { m_dfThickness = value; }
        }
        public Material Material
        {
            get { return m_PlateMaterial; }
            set { m_PlateMaterial = value; }
        }
    }
}
