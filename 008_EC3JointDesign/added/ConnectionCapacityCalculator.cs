using System;
using System.Collections.Generic;

namespace EC3JointDesign
{
    /// <summary>
    /// Collects the checks made while a report is written: each check's action against its resistance; gives the
    /// number of failed checks and the largest and smallest ratio.
    /// </summary>
    public class ConnectionCapacityCalculator
    {
        public class Capacity
        {
            public double Action, Resistance;
            public double Ratio { get { return Resistance == 0 ? (Action == 0 ? 0 : double.PositiveInfinity) : Math.Abs(Action / Resistance); } }
            public bool Failed { get { return !(Action < Resistance || Utils.Equals(Action, Resistance)); } }
        }

        private readonly List<Capacity> m_capacities = new List<Capacity>();

        public void setCapacity(string sInequality, double dfVal1, double dfVal2, string sChapter, string sSection)
        {
            m_capacities.Add(new Capacity { Action = dfVal1, Resistance = dfVal2 });
        }

        public int NumberOfErrors
        {
            get { int n = 0; foreach (var c in m_capacities) if (c.Failed) n++; return n; }
        }

        public double RatioMax
        {
            get { double r = 0; foreach (var c in m_capacities) r = Math.Max(r, c.Ratio); return r; }
        }

        public double RatioMin
        {
            get
            {
                if (m_capacities.Count == 0) return 0;
                double r = double.MaxValue;
                foreach (var c in m_capacities) r = Math.Min(r, c.Ratio);
                return r;
            }
        }
    }
}
