// Stands in for the host's set of units and its units dialog (DSCROOTSCOMLib.UnitsManager).
namespace DSCROOTSCOMLib
{
    public interface UnitsManager
    {
        int UseRegionalSettings { get; set; }
        int doModalWithCaption(string caption);
        void setUnitOfDistance(Unit unit);
        void getUnitOfDistance(Unit unit);
        void setUnitOfWeight(Unit unit);
        void getUnitOfWeight(Unit unit);
        void setUnitOfWeightPerDistance(Unit unit);
        void getUnitOfWeightPerDistance(Unit unit);
        void setUnitOfAreaPerDistance(Unit unit);
        void getUnitOfAreaPerDistance(Unit unit);
        void setUnitOfAngle(Unit unit);
        void getUnitOfAngle(Unit unit);
        void setUnitOfArea(Unit unit);
        void getUnitOfArea(Unit unit);
    }
}
