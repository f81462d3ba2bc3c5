/*
 * Runs the program's entry point end to end against a fresh temporary folder, then checks the
 * files left on disk and the text written to the console. Make seeds the folder with files, Run
 * invokes Main while capturing its output, Exists inspects the result, and Dispose deletes the
 * folder after each test.
 */
using System;
using System.IO;
using Xunit;

namespace bulkRename.Tests
{
    // Every test here swaps Console.Out, so they stay in one class and never run in parallel.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own empty
        /// folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("bulkRename").FullName;

        public void Dispose() => Directory.Delete(folder, true);

        private void Make(params string[] names)
        {
            // Each file's content is its own name, but the tests only check names, not contents.
            foreach (string name in names) File.WriteAllText(Path.Combine(folder, name), name);
        }

        private bool Exists(string name) => File.Exists(Path.Combine(folder, name));

        private static string Run(params string[] args)
        {
            // Console.Out is restored in the finally block so that a run which throws doesn't
            // leave later output captured.
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Args is wrapped in an object array so that it reaches Main as its single
                // string[] parameter instead of being spread out as separate arguments.
                typeof(CommandLine.Utility.Arguments).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }

        [Fact]
        public void MissingNewPatternPrintsUsageAndRenamesNothing()
        {
            Make("a.jpeg");
            // Only -r and -c are given, so the run prints the syntax help instead of renaming
            // anything.
            string output = Run("-r=" + folder, @"-c=(.*)\.jpeg$");

            Assert.Contains("Syntax: ", output);
            Assert.Contains(" -n ==> New naming convention (regex pattern)", output);
            Assert.True(Exists("a.jpeg"));
        }

        [Fact]
        public void TestOnlyListsMatchingFilesAndRenamesNothing()
        {
            Make("a.jpeg", "b.jpeg", "c.png");
            // The root ends in a separator, yet the printed lines still contain the bare file
            // names.
            string output = Run("-r=" + folder + Path.DirectorySeparatorChar, "-t", @"-c=(.*)\.jpeg$", "-n=$1.jpg");

            Assert.Contains("*** TEST ONLY, WILL NOT RENAME ***", output);
            Assert.Contains("a.jpeg ==> a.jpg", output);
            Assert.Contains("b.jpeg ==> b.jpg", output);
            Assert.DoesNotContain("c.png", output);
            Assert.DoesNotContain("Files renamed", output);
            Assert.True(Exists("a.jpeg") && Exists("b.jpeg") && !Exists("a.jpg"));
        }

        [Fact]
        public void RenamesMatchingFilesOnly()
        {
            Make("a.jpeg", "b.jpeg", "c.png");
            string output = Run("-r=" + folder, @"-c=(.*)\.jpeg$", "-n=$1.jpg");

            Assert.True(Exists("a.jpg") && Exists("b.jpg") && Exists("c.png"));
            Assert.False(Exists("a.jpeg") || Exists("b.jpeg"));
            Assert.Contains("* Files renamed: 2", output);

            // A new name outside the root, shorter than the root's path, is shown whole and moved.
            string sub = Path.Combine(folder, "subfolder"), moved = Path.Combine(folder, "d.jpg");
            Directory.CreateDirectory(sub);
            Make(Path.Combine("subfolder", "d.jpeg"));
            output = Run("-r=" + sub, @"-c=^.*\.jpeg$", "-n=" + moved);
            Assert.Contains("d.jpeg ==> " + moved, output);
            Assert.True(Exists("d.jpg"));
        }

        [Fact]
        public void ErrorsAreReported()
        {
            // a.jpg already exists, so the third run's move of a.jpeg onto it fails, while b.jpeg
            // still becomes b.jpg.
            Make("a.jpeg", "a.jpg", "b.jpeg");

            // An invalid -c pattern stops the run before any file is touched.
            string output = Run("-r=" + folder, "-c=(", "-n=x");
            Assert.Contains("Error: ", output);
            Assert.True(Exists("a.jpeg") && Exists("b.jpeg"));

            // A folder that doesn't exist.
            output = Run("-r=" + Path.Combine(folder, "missing"), "-c=a", "-n=b");
            Assert.Contains("Error: ", output);

            // A failed move is reported and the batch goes on.
            output = Run("-r=" + folder, @"-c=(.*)\.jpeg$", "-n=$1.jpg");
            Assert.Contains("Error: ", output);
            Assert.True(Exists("a.jpeg") && Exists("b.jpg"));
            // When any move fails, the closing note must be the last line written.
            Assert.EndsWith("NOTE: There were errors encountered while processing the batch" + Environment.NewLine, output);
        }
    }
}
