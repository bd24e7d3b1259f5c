// Stands in for the host's bolt interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IBolt : IAstObject
    {
        string norm { get; }
        double ScrewDiameter { get; }
        void ChangeHole(IAstObject HolesOn, BoltHoleParameter Hole);
    }
}
