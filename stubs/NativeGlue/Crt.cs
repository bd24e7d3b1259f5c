// Stands in for the Visual C++ 2008 C runtime's start-up support for mixed-mode modules (msvcmrt.lib,
// namespace <CrtImplementationDetails>): its handle structs and state types.
namespace CrtImplementationDetails
{
    public struct LanguageSupport { }
    public struct GcRoot { }
    public struct PostDllMain { }
    public struct PostRawDllMain { }

    public struct Progress
    {
        public enum State { NotStarted = 0, Started = 1, Completed = 2 }
    }

    public enum __enative_startup_state { __uninitialized = 0, __initializing = 1, __initialized = 2 }
}
