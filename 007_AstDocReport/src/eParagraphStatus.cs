namespace AstDocReport
{
    /// <summary>The RTF writer's names for the ParagraphStatus values.</summary>
    public enum eParagraphStatus
    {
        Description = ParagraphStatus.kNone,
        Success = ParagraphStatus.kCheckOK,
        Fail = ParagraphStatus.kCheckFailed,
        Warning = ParagraphStatus.kWarning,
        Title = ParagraphStatus.kNoneBold,
        Picture = ParagraphStatus.kPicture,
        Data = ParagraphStatus.kWorkRatio,
    }
}
