// Stands in for the host's user-interaction object (picking objects in the model).
namespace AstSTEELAUTOMATIONLib
{
    public interface AstUI
    {
        void ClearClassFilter();
        IClassFilter GetClassFilter();
        IAstObject AcquireSingleObject(int PromptNo, ref eUIErrorCodes ErrorCode);
        AstObjectsArr AcquireMultipleObjects(int PromptNo, ref eUIErrorCodes ErrorCode);
        IAstObject AcquireBeamWithEnd(int PromptNo, ref eUIErrorCodes ErrorCode, ref eBeamEnd BeamEnd);
    }
}
