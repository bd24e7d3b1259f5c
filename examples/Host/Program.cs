/*
 * Routes the first argument to one command method and hands it the remaining arguments. Exit codes
 * follow one scheme across commands: 2 for a missing or unknown command, 1 for any exception a
 * command lets escape, and otherwise whatever the command itself returns.
 */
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
            // With a single argument the copy is an empty array, so each command sees only its own
            // arguments and checks their count itself.
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            try
            {
                // Command names are matched exactly and case-sensitively; any other word falls to
                // Usage.
                switch (args[0])
                {
                    case "report-xml": return ReportXml(rest);
                    case "report": return Report(rest);
                    case "explorer": return Explorer(rest);
                    case "explorer-model": return ExplorerModel(rest);
                    case "properties": return Properties(rest);
                    case "manager-prompt": return ManagerPrompt(rest);
                    case "manager-news": return ManagerNews(rest);
                    case "manager-units": return ManagerUnits(rest);
                    case "manager-studs-export": return ManagerStudsExport(rest);
                    case "manager-studs-import": return ManagerStudsImport(rest);
                    case "manager-defaults-export": return ManagerDefaultsExport(rest);
                    case "manager-defaults-import": return ManagerDefaultsImport(rest);
                    case "manager-licence": return ManagerLicence(rest);
                    case "bom": return Bom(rest);
                    case "bom-dstv": return BomDstv(rest);
                    case "bom-designer": return BomDesigner(rest);
                    case "bom-preview": return BomPreview(rest);
                    case "dc-report": return DcReport(rest);
                    case "joint": return Joint(rest);
                    case "joint-page": return JointPage(rest);
                    case "rule": return Rule(rest);
                    default:
                        return Usage();
                }
            }
            catch (Exception e)
            {
                // The exception's full text, stack trace included, goes to standard error, so
                // standard output keeps only the command's results.
                Console.Error.WriteLine(e);
                return 1;
            }
        }

        /// <summary>
        /// Exit code 2 matches the usage returns inside the commands and keeps a usage error apart
        /// from 1, a failed run.
        /// </summary>
        private static int Usage()
        {
            Console.Error.WriteLine("usage: host <command> [arguments]; README.md lists the commands.");
            return 2;
        }
    }
}
