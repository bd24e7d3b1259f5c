namespace AstDocReport
{
    /// <summary>
    /// How the RTF report shows a paragraph. A paragraph stores its status as the int of
    /// ParagraphStatus, so each name here has the value of its ParagraphStatus counterpart.
    /// </summary>
    public enum eParagraphStatus
    {
        Description = ParagraphStatus.kNone,
        Success = ParagraphStatus.kCheckOK,
        Fail = ParagraphStatus.kCheckFailed,
        Warning = ParagraphStatus.kWarning,
        Title = ParagraphStatus.kNoneBold,
        Picture = ParagraphStatus.kPicture,
        Data = ParagraphStatus.kWorkRatio,
        Formula = ParagraphStatus.kFormulaOrSimpleText
    }
}
