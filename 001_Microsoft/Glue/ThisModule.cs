namespace CrtImplementationDetails
{
    /// <summary>
    /// The C++/CLI start-up code's marker type for this module: GetThisModuleHandle resolves method
    /// tokens against the module that declares it, so it lives in this assembly.
    /// </summary>
    internal class ThisModule
    {
    }
}
