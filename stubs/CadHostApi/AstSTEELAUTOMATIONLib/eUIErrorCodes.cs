// Stands in for the host's pick result codes (eUIErrorOk: an object was picked; eUIErrorNone: nothing was picked).
namespace AstSTEELAUTOMATIONLib
{
    public enum eUIErrorCodes
    {
        eUIErrorOk = 0,
        eUIErrorEsc = 1,
        eUIErrorNone = 2,
        eUIErrorTimeout = 3,
        eUIErrorBadKeyWord = 4,
        eUIErrorBadObject = 5
    }
}
