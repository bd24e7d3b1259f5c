namespace LantaVia
{
    ///////////////////////class for cold rolled cleat design specification

    public class ColdRolledCleat
    {
        /// <summary>
        /// Cleat settings shared by the brace and strut classes. The length field is spelled
        /// Lenght.
        /// </summary>
        public string SectionName;
        public string ClassName;
        public double Lenght;
        public double Rotation;
        public double CSRotation;
        /// <summary>
        /// RefAxis is an int code whose meaning is set by the code that reads it.
        /// </summary>
        public int RefAxis;
        public double Offset;
    }
}
