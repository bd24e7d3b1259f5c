// Part of the stand-in for the host's command runner (CastorCommand): one command run, with its parameters and result.
namespace GCSNetLib
{
    public class CommandRecord
    {
        public CommandRecord(string name, ParametersContainer parameters, int result)
        {
            Name = name;
            Parameters = parameters;
            Result = result;
        }

        public string Name { get; }
        public ParametersContainer Parameters { get; }
        public int Result { get; }
    }
}
