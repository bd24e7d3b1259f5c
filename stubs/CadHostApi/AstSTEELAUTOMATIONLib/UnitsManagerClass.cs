// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.UnitsManagerClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>The display units of the model, metric or imperial. Values are held in mm and kN (moments in kN m,
    /// stresses in kN/mm2, which the joint code scales by 1000 to N/mm2 before showing them);
    /// each getUnitOf... fills the given unit with its symbol, factor, decimals and unit type key (distance: 1 inch, 3 mm).</summary>
    public class UnitsManagerClass : IUnitsManager
    {
        public bool Imperial { get; set; }

        private void Set(IUnit unit, string symbol, double factor, int decimals, int key)
        {
            var u = (DSCROOTSCOMLib.UnitClass)unit;
            u.Symbol = symbol; u.Factor = factor;
            u.setKeys(key, key, decimals);
        }

        public void getUnitOfDistance(IUnit u) { if (Imperial) Set(u, "in", 1 / 25.4, 3, 1); else Set(u, "mm", 1, 2, 3); }
        public void getUnitOfAngle(IUnit u) { Set(u, "deg", 180 / Math.PI, 2, 0); }
        public void getUnitOfWeight(IUnit u) { if (Imperial) Set(u, "lb", 2.20462, 2, 0); else Set(u, "kg", 1, 2, 0); }
        public void getUnitOfArea(IUnit u) { if (Imperial) Set(u, "in2", 1 / 645.16, 3, 2); else Set(u, "mm2", 1, 2, 2); }
        public void getUnitOfVolume(IUnit u) { if (Imperial) Set(u, "in3", 1 / 16387.064, 3, 3); else Set(u, "mm3", 1, 2, 3); }
        public void getUnitOfForce(IUnit u) { if (Imperial) Set(u, "kip", 1 / 4.44822, 3, 1); else Set(u, "kN", 1, 2, 1); }
        public void getUnitOfMoment(IUnit u) { if (Imperial) Set(u, "kip*ft", 1 / 1.35581795, 3, 2); else Set(u, "kNm", 1, 2, 2); }
        public void getUnitOfWeightPerDistance(IUnit u) { Set(u, "kg/m", 1000, 2, -1); }
        public void getUnitOfAreaPerDistance(IUnit u) { Set(u, "m2/m", 1e-3, 3, 1); }
        public void getUnitOfStress(IUnit u) { if (Imperial) Set(u, "ksi", 1 / 6.894757, 3, -2); else Set(u, "N/mm2", 1, 2, -2); }
        public void getUnitOfSectionModulus(IUnit u) { if (Imperial) Set(u, "in3", 1 / 16387.064, 3, 3); else Set(u, "cm3", 1e-3, 2, 3); }
        public void getUnitOfMomentInertia(IUnit u) { if (Imperial) Set(u, "in4", 1 / 416231.4, 3, 4); else Set(u, "cm4", 1e-4, 2, 4); }
    }
}
