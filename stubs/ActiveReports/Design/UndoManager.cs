// Stand-in for the designer's undo history of DataDynamics.ActiveReports.Design.Designer (kept empty).
namespace DataDynamics.ActiveReports.Design
{
    public class UndoManager
    {
        public void Clear() { }
    }
}
