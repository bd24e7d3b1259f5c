/*
 * Plain field container for an eaves brace specification: eaves beam dimensions and gauge lines,
 * stiffener, tie, top and bottom cleats, packing plates, hole distances and bolt diameters.
 * Nothing here computes or checks values.
 */
namespace LantaVia
{
    public class EavesBrace
    {
        public double TieOffset;
        public double EavesBeamThickness;
        public double EavesBeamHeight;
        /// <summary>
        /// EavesBeamGaugeLines is a double, unlike the int GaugeLines of ColdRolledMember, so a
        /// count stored here is not forced to a whole number.
        /// </summary>
        public double EavesBeamGaugeLines;
        public double EavesBeamGaugeLine1;
        public double EavesBeamGaugeLine2;
        public double EavesBeamGaugeLine3;
        public string KEY;//name of design spec element
        public string StiffenerSectionName;
        public string StiffenerClassName;
        public string TieSectionName;
        public string TieClassName;

        public string BottomCleatSectionName;
        public string BottomCleatClassName;
        public string TopCleatSectoinName;

        public string TopCleatClassName;
        public double StiffenerWeight;
        /// <summary>
        /// NumberOfEBholes is the only integer count among these fields; the lengths, distances and
        /// diameters around it are doubles.
        /// </summary>
        public int NumberOfEBholes;
        public double WebBendDistance;
        public double StiffenerBottomGap;
        public double BottomCleatThickness;
        public double TopCleatThickness;
        public double BottomPointOffset;
        public double TopPointOffset;
        public double SetoutDistance;
        public double BottomEndDistance;
        public double TopEndDistance;
        public double BottomHolesPitch;
        public double WebBoltsDiameter;
        public double FlangeBoltsDiameter;
        public double BottomBoltsDiameter;
        public double TopBoltsDiameter;
        public double StiffenerLength;
        public double BottomCleatLength;
        public double TopCleatLength;
        public string PpSectionName;      //packing plates
        public string PpClassName;//packing plates
        public double FlangeHoleDist;
        public double FlangeHolePitch;
        public double PackingPlateEndDist;
        public double PackingPlateHoleDia;
    }
}
