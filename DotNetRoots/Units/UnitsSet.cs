using System.Collections.Generic;

namespace DotNetRoots.Units
{
    /// <summary>The units of display of one settings profile, one per kind of quantity.</summary>
    public class UnitsSet
    {
        private readonly Dictionary<Unit.eUnitType, Unit> m_units = new Dictionary<Unit.eUnitType, Unit>();

        /// <summary>The unit set for the kind, or the base unit itself (factor 1, 3 decimals) where none is set.</summary>
        public Unit GetUnit(Unit.eUnitType type)
        {
            Unit unit;
            if (!m_units.TryGetValue(type, out unit))
                unit = new Unit(type, Unit.eSystemUnits.eUndefined, 3, Unit.eSystemRepresentation.eUndefined, 1.0);
            return unit;
        }

        public void SetUnit(Unit.eUnitType type, Unit.eSystemUnits basisUnit, long precision, Unit.eSystemRepresentation representation, double factor)
        {
            m_units[type] = new Unit(type, basisUnit, precision, representation, factor);
        }
    }
}
