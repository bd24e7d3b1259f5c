// Stands in for the host's interface of a joint (the object a rule builds on).
namespace AstSTEELAUTOMATIONLib
{
    public interface IJoint
    {
        Role CreateRole(string RoleName);
        AstObjectsArr CreateObjectsArray();
        AstObjectsArr InputObjects { get; set; }
        RulePage CreateRulePage();
        Plate CreatePlatePoly(Role PlateRole, IAugPolygon3d Polygon, double Thickness);
        BoltHoleParameter CreateBoltHoleParameter();
    }
}
