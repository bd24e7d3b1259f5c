using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Program.Tests;
using TorviTo;
using Xunit;

// The list generator keeps its state in statics and runs modal windows: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorviTo.Tests
{
    /// <summary>A model of a few parts, written as the host writes its extract, and the list runs on it.</summary>
    public abstract class BomTestBase
    {
        protected const int VendorPartsList = 1;
        protected const int VendorDstvList = 2;

        protected static readonly string[] Parts =
        {
            "Beam;B1;b1;HEA200;1;S355;3000;127.5",
            "Plate;B1;p1;PL 10x200x300;2;S235;300;4.71;200;10",
            "Beam;B2;b2;IPE300;1;S355;4500;189.9",
            "Plate;P1;p2;PL 20x250x400;1;S355;400;15.7;250;20",
        };

        protected string Folder { get; } = TestEnvironment.NewFolder();

        protected string BomFolder { get { return Path.Combine(Folder, "Model", "BOM"); } }

        protected int WriteExtract(params string[] parts)
        {
            string file = Path.Combine(Folder, "parts.txt");
            File.WriteAllLines(file, parts);
            return Host.Program.WriteBomExtract(Host.Program.ReadBomParts(file), Folder, "Test model");
        }

        /// <summary>Runs AstBomStarter as the host does, with the given operation (2 RDF, 3 XLS, 4 HTML, 6 TXT).</summary>
        protected AstBomStarter Run(int templateKey, int operation, params string[] parts)
        {
            int extract = WriteExtract(parts.Length > 0 ? parts : Parts);
            return Host.Program.RunBomStarter(Folder, extract, templateKey, 0, operation);
        }

        protected string OnlyFile(string pattern)
        {
            string[] files = Directory.GetFiles(BomFolder, pattern);
            Assert.Single(files);
            return files[0];
        }

        /// <summary>The text list's lines below the column titles, without the page footer.</summary>
        protected static List<string> Rows(string text)
        {
            return text.Split('\n').Select(l => l.TrimEnd('\r'))
                       .SkipWhile(l => !l.StartsWith("Mark")).Skip(1)
                       .Where(l => l.Trim().Length > 0 && !l.Contains("Page")).ToList();
        }
    }
}
