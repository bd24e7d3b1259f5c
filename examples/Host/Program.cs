using System;

namespace Host
{
    /// <summary>
    /// Does the CAD host's part for the hosted jobs: one typed command per job (see README.md).
    /// </summary>
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
                return Usage();
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            try
            {
                switch (args[0])
                {
                    case "rule": return Rule(rest);
                    default:
                        return Usage();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: host <command> [arguments]; README.md lists the commands.");
            return 2;
        }
    }
}
