// Runs the IQ updater beside IQCSWrap.dll through the library and prints the code it returns.
using System;
using static IQCSWrap.IQCSWrap;

namespace RunIQExample
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: RunIQ.exe GUID TargetVersion PatchFileOrFolder [VersionsTxt]");
                return 2;
            }
            // The fourth argument is optional; without it VersionsTxt is passed as null.
            string versionsTxt = args.Length > 3 ? args[3] : null;
            Console.WriteLine(FormatParams(args[0], args[1], args[2], versionsTxt));
            int exitCode = RunIQ(args[0], args[1], args[2], versionsTxt);
            Console.WriteLine(exitCode + " " + (EReturnCodes)exitCode);
            // Exits 0 whatever code the updater returned; only bad usage gives 2.
            return 0;
        }
    }
}
