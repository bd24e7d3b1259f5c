// Stands in for the host's profile: class, section name, key and the box of the section (width along the beam's Y, height along its Z, centred on the system line).
namespace AstSTEELAUTOMATIONLib
{
    public class ProfTypeClass : IProfType
    {
        public ProfTypeClass(string ClassKey, string SectionName, double Width, double Height, double FlangeWidth = 0)
        {
            this.ClassKey = ClassKey;
            this.SectionName = SectionName;
            this.Width = Width;
            this.Height = Height;
            this.FlangeWidth = FlangeWidth > 0 ? FlangeWidth : Width;
        }

        public string ClassKey { get; }
        public string SectionName { get; }
        public double Width { get; }
        public double Height { get; }
        public double FlangeWidth { get; }

        public string getSectionName()
        {
            return SectionName;
        }

        public string getKey()
        {
            return ClassKey + ":" + SectionName;
        }

        public void getSectionClass(ref string ClassName, ref string SectionType, ref string ClassKey)
        {
            ClassName = this.ClassKey;
            SectionType = this.ClassKey;
            ClassKey = this.ClassKey;
        }

        /// <summary>H is the depth measured along the beam's Z; W and the flange width are what the joint rules offset along Z too (half the member's depth).</summary>
        public double getGeometricalData(eProfCommonData Data)
        {
            switch (Data)
            {
                case eProfCommonData.kProfGeom_H:
                    return Height;
                case eProfCommonData.kProfGeom_W:
                case eProfCommonData.kProfCommonBTF:
                    return Height;
                default:
                    return 0;
            }
        }

        /// <summary>The section box in section coordinates (x along the beam's Y, y along its Z).</summary>
        public object getGeomExtents()
        {
            var e = new DSCGEOMCOMLib.Extents();
            e.MinPoint.Create(-Width / 2, -Height / 2, 0);
            e.MaxPoint.Create(Width / 2, Height / 2, 0);
            return e;
        }
    }
}
