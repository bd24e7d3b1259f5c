// Stands in for the host's interface of a joint role (the name and class of objects a joint makes).
namespace AstSTEELAUTOMATIONLib
{
    public interface IRole
    {
        eClassType ClassType { get; set; }
        void set_Attribute(eAttributeCodes Attribute, int Flag);
    }
}
