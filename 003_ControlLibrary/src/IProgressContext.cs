/*
 * Progress reporting contract: set a step count, advance with optional status, finish.
 */
namespace ControlLibrary
{
    public interface IProgressContext
    {
        void SetSteps(double steps);

        void Step();

        void Step(string status);

        void Finish();
    }
}
