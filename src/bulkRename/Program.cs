/*
 * Renames the files directly inside one folder, not its subfolders, by regular expression. Main
 * reads the -r, -t, -c and -n switches through Arguments, checks that the -c pattern compiles,
 * then lists the folder's files. Each full path that -c matches is rewritten with -n as the
 * replacement. The change is printed, and the file is moved unless -t was given.
 */
using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;

namespace bulkRename
{
    class Program
    {
        static void Main(string[] args)
        {
            CommandLine.Utility.Arguments CommandLine = new CommandLine.Utility.Arguments(args);

            Console.Out.WriteLine("\nbulkRename v2.0 by Sam Sample - 2011/11/29");
            Console.Out.WriteLine("=========================================");


            string rootFolder = Environment.CurrentDirectory;

            // The indexer returns null for a switch that was not given, so the working directory
            // stays the default folder.
            if (CommandLine["r"] != null) rootFolder = CommandLine["r"];

            if( rootFolder == null || CommandLine["c"] == null || CommandLine["n"] == null)
            {
                string progNameShort = Process.GetCurrentProcess().MainModule.FileName;
                progNameShort = progNameShort.Substring(progNameShort.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                Console.Out.WriteLine("Syntax: " + progNameShort + " [-r=\"<folder>\"] [-t] -c=\"<regex>\" -n=\"<regex>\"");
                Console.Out.WriteLine("Options:");
                Console.Out.WriteLine(" -r ==> Folder to search [OPTIONAL]");
                Console.Out.WriteLine(" -t ==> Test only (do not rename) [OPTIONAL]");
                Console.Out.WriteLine(" -c ==> Current naming convention (regex pattern)");
                Console.Out.WriteLine(" -n ==> New naming convention (regex pattern)");
                Console.Out.WriteLine("NOTE: The quotation marks are important!");
                return;
            }

            // test our pattern
            try
            {
                // Matching against an empty string makes Regex parse the -c pattern, so a bad
                // pattern is reported here, before any file is read or renamed.
                Regex.Match("", CommandLine["c"]);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Error: " + e.Message);
                return;
            }


            // Remove a trailing separator
            if (rootFolder.EndsWith(Path.DirectorySeparatorChar)) rootFolder = rootFolder.Substring(0, rootFolder.Length-1);

            string[] files = null;

            // Get all the files
            try 
            {
                // The returned names are paths under rootFolder, so -c and -n work on the whole
                // path. Example: -c="(.*)\.jpeg$" -n="$1.jpg" turns "C:\pics\a.jpeg" into
                // "C:\pics\a.jpg".
                files = Directory.GetFiles(rootFolder);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Error: " + e.Message);
                return;
            }


            // Arguments stores a bare -t as "true", and any value given with it also turns on test
            // mode.
            if (CommandLine["t"] != null)  Console.Out.WriteLine("*** TEST ONLY, WILL NOT RENAME ***");
            

            int filesRenamed = 0;
            bool errs=false;

            Console.Out.WriteLine("* Root Folder: " + rootFolder);

            foreach (string file in files)
            {
                if (Regex.Match(file, CommandLine["c"]).Success)
                {
                    // Singleline lets "." in the pattern also match newline characters.
                    string newName = Regex.Replace(file, CommandLine["c"], CommandLine["n"], RegexOptions.Singleline);


                    // The +1 skips the separator after the root. Example: root "C:\pics" and file
                    // "C:\pics\a.jpg" give "a.jpg". This is why the trailing separator was removed
                    // above. A new name outside the root is shown whole.
                    string oldFilename = file.Substring(rootFolder.Length+1);  // remove the root part, to make more readable
                    string newFilename = newName.StartsWith(rootFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? newName.Substring(rootFolder.Length + 1) : newName;

                    Console.Out.WriteLine(oldFilename + " ==> " + newFilename);

                    if (CommandLine["t"] == null)
                    {
                        try
                        {
                            // A failed move, such as one whose target already exists, is reported,
                            // and the loop carries on with the next file.
                            File.Move(file, newName);
                            filesRenamed++;
                        }
                        catch (Exception e) 
                        {
                            Console.Out.WriteLine("Error: " + e.Message);
                            errs = true;
                        }
                    }
                }

            }

            // In test mode nothing is moved, so the count is not printed.
            if (CommandLine["t"] == null) Console.Out.WriteLine("* Files renamed: " + filesRenamed);
            if (errs) Console.Out.WriteLine("NOTE: There were errors encountered while processing the batch");

        }
    }
}
