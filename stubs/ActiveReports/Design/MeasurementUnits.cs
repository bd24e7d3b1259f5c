// Stand-in for DataDynamics.ActiveReports.Design.MeasurementUnits, an enumeration of the report designer.
namespace DataDynamics.ActiveReports.Design
{
    public enum MeasurementUnits { Inch, Centimeter }
}
