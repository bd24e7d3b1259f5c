/// <summary>
/// The managed object the pane's PropertyGrid shows (held by Module1 in an msclr auto_gcroot and disposed
/// when replaced). Its code is not among the sources; Module1 only holds and disposes it.
/// </summary>
internal class CurShowPropData
{
}
