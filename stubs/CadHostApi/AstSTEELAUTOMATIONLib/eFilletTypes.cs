// Stands in for the host's plate fillet types.
namespace AstSTEELAUTOMATIONLib
{
    public enum eFilletTypes
    {
        eFilletType_ALLEN_KEY_TO_EXTERNAL_BORDER = 0
    }
}
