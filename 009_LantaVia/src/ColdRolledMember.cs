/*
 * Holds the dimensions of a cold rolled section: height, thickness, the number of gauge lines with
 * two gauge line positions, and a key. Each property reads and writes its backing field directly,
 * with no checks on range or consistency.
 */
namespace LantaVia
{
    ////////////////////class for cold rolled member

    public class ColdRolledMember
    {
        private double m_Height;
        private double m_Thickness;
        /// <summary>
        /// The gauge line count is stored independently of GaugeLine1 and GaugeLine2; nothing here
        /// ties the count to which positions are set.
        /// </summary>
        private int m_GaugeLines;
        private double m_GaugeLine1;
        private double m_GaugeLine2;
        /// <summary>
        /// Typed as object, so StandardKEY accepts a value of any type, or null, without
        /// conversion.
        /// </summary>
        private object m_StandardKEY;

        public object StandardKEY
        {
            get
            => m_StandardKEY;
            set
            {
                m_StandardKEY = value;
            }
        }

        public double Height
        {
            get
            => m_Height;
            set
            {
                m_Height = value;
            }
        }

        public double Thickness
        {
            get
            => m_Thickness;
            set
            {
                m_Thickness = value;
            }
        }

        public int GaugeLines
        {
            get
            => m_GaugeLines;
            set
            {
                m_GaugeLines = value;
            }
        }

        public double GaugeLine1
        {
            get
            => m_GaugeLine1;
            set
            {
                m_GaugeLine1 = value;
            }
        }

        public double GaugeLine2
        {
            get
            => m_GaugeLine2;
            set
            {
                m_GaugeLine2 = value;
            }
        }
    }
}
