// A plain stand-in for the IQ updater IQABBSpec.exe, a Windows patch installer that cannot be had here.
// It installs nothing: it reads the arguments that IQCSWrap.FormatParams writes, checks that the named
// patches exist, appends what it got and the code it returns to the -FullLog file, and returns
// 112 (no patch named), 111 (every patch exists) or 113 (a patch is missing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IQABBSpec
{
    static class Program
    {
        static readonly string[] ValueOptions = { "-FullLog", "-GUID", "-ReqVersion", "-PatchFiles", "-PatchPath", "-VersionsTxt" };

        static int Main(string[] args)
        {
            var values = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (Array.IndexOf(ValueOptions, args[i]) >= 0)
                {
                    values[args[i]] = args[++i];
                }
            }

            int exitCode = 112; // E_IQUPDATE_UPTODATE
            string patchFiles, patchPath, fullLog;
            if (values.TryGetValue("-PatchFiles", out patchFiles))
            {
                exitCode = patchFiles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).All(File.Exists) ? 111 : 113;
            }
            else if (values.TryGetValue("-PatchPath", out patchPath))
            {
                exitCode = Directory.Exists(patchPath) ? 111 : 113;
            }

            if (values.TryGetValue("-FullLog", out fullLog))
            {
                // The library joins the log path with '\', as on Windows.
                fullLog = fullLog.Replace('\\', Path.DirectorySeparatorChar);
                File.AppendAllLines(fullLog, args.Concat(new[] { "ExitCode " + exitCode }));
            }
            return exitCode;
        }
    }
}
