/*
 * Accumulates weight, paint, price and quantity totals: a whole child instance is merged field by
 * field with AddValuesFrom, and single child values are routed to a field by their attribute key
 * with the AddChildValue overloads.
 */
using System;

namespace TorviTo
{
    public class LogicSummaryInfo
    {
        public long Quantity;
        public double Weight;
        public double TotalWeight;
        public double TotalExactWeight;
        public double TotalPaint;
        public double UnitWeight;
        public double UnitExactWeight;
        public double UnitPaint;
        public double GlobalWeight;
        public double GlobalExactWeight;
        public double GlobalPaint;
        public double GlobalQuantity;
        public double Price;
        public double TotalPrice;
        public double GlobalPrice;

        /// <summary>
        /// Adds every field of lsInfo into the same field here, so Quantity 2 merged with 3 gives
        /// 5; lsInfo itself is unchanged and must not be null.
        /// </summary>
        public void AddValuesFrom(LogicSummaryInfo lsInfo)
        {
            Quantity += lsInfo.Quantity;

            Weight += lsInfo.Weight;
            TotalWeight += lsInfo.TotalWeight;
            TotalExactWeight += lsInfo.TotalExactWeight;
            TotalPaint += lsInfo.TotalPaint;
            UnitWeight += lsInfo.UnitWeight;
            UnitExactWeight += lsInfo.UnitExactWeight;
            UnitPaint += lsInfo.UnitPaint;
            GlobalWeight += lsInfo.GlobalWeight;
            GlobalExactWeight += lsInfo.GlobalExactWeight;
            GlobalPaint += lsInfo.GlobalPaint;
            GlobalQuantity += lsInfo.GlobalQuantity;
            Price += lsInfo.Price;
            TotalPrice += lsInfo.TotalPrice;
            GlobalPrice += lsInfo.GlobalPrice;
        } // AddValuesFrom

        /// <summary>
        /// Routes a double to the field named by the key with a leading I; matching is exact and
        /// case-sensitive, and an unknown or null key is ignored. IQuantity is not handled here, so
        /// AddChildValue("IQuantity", 2.0) adds nothing.
        /// </summary>
        public void AddChildValue(string strAtKey, double dfValue)
        {
            switch (strAtKey)
            {
                case "IWeight":
                    this.Weight += dfValue;
                    break;
                case "ITotalWeight":
                    this.TotalWeight += dfValue;
                    break;
                case "ITotalExactWeight":
                    this.TotalExactWeight += dfValue;
                    break;
                case "ITotalPaint":
                    this.TotalPaint += dfValue;
                    break;
                case "IUnitWeight":
                    this.UnitWeight += dfValue;
                    break;
                case "IUnitExactWeight":
                    this.UnitExactWeight += dfValue;
                    break;
                // Both IPaint and the following key, IUnitPaint, add into UnitPaint.
                case "IPaint":
                    this.UnitPaint += dfValue;
                    break;
                case "IUnitPaint":
                    this.UnitPaint += dfValue;
                    break;
                case "IGlobalWeight":
                    this.GlobalWeight += dfValue;
                    break;
                case "IGlobalExactWeight":
                    this.GlobalExactWeight += dfValue;
                    break;
                case "IGlobalPaint":
                    this.GlobalPaint += dfValue;
                    break;
                case "IGlobalQuantity":
                    this.GlobalQuantity += dfValue;
                    break;
                case "IPrice":
                    this.Price += dfValue;
                    break;
                case "ITotalPrice":
                    this.TotalPrice += dfValue;
                    break;
                case "IGlobalPrice":
                    this.GlobalPrice += dfValue;
                    break;
                default:
                    return;
            }

        } // AddValues Double
        /// <summary>
        /// Integer counterpart that only knows IQuantity. An int argument resolves to this overload
        /// rather than the double one, because long converts implicitly to double, so
        /// AddChildValue("IQuantity", 2) adds 2.
        /// </summary>
        public void AddChildValue(string strAtKey, long nValue)
        {
            switch (strAtKey)
            {
                case "IQuantity":
                    this.Quantity += nValue;
                    break;
                default:
                    return;
            }

        } // AddValues Long

    } // class LogicSummaryInfo
}
