using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;

namespace IQCSWrap
{
    /// <summary>
    /// Static helpers that build the command line for the IQ executable, run it and return its exit
    /// code. The code may be any int, not only an EReturnCodes value.
    /// </summary>
    public class IQCSWrap
    {
        // The Exit Codes as returned by IQUPDATE.EXE 
        public enum EReturnCodes
        {
            E_RUNEXE_SUCCESS = 0, // Success: Signals the end of a run of the executable.

            E_UNKNOWN_ERROR = -1, // Is a made-up error code that signals a problem in this software. This error code is not returned by the executable or the dll.

            E_IQUPDATE_ERROR = -111,  // As value 111 is already assigned to a success leg the assignment is not one of increment steps.
            E_IQUPDATE_SUCCESS = 111, // 111  Success: Indicates a successful IQPatch install. The File List has been modified.
            E_IQUPDATE_UPTODATE = 112, // 112 Success: Nothing to do.  All Patches are alreay installed.
            E_IQUPDATE_NOT_UPDATED_ALL = 113, // 113  Not Updated To Target Version: Could not determine a Patch Set to bring computer up to Target Version (maybe already on newer release); patch file may be for an outdated release or
            E_IQUPDATE_NOERROR_SEELOG = 114, // Could not determine a Patch Set to bring computer up to Target Version (maybe already on newer release); patch file may be for an outdated release or other reason. Please see IQFullLog.txt or one of
        }



        const string IQExeNameDefault = "IQABBSpec.exe";

        const string RunIQParamsTemplateBase = "-FullLog \"<FullLogParam>\" -ConsoleApp  -DRAVEVIOSpecial  -GUID \"<GUIDParam>\" -AllowRun -NoWait";
        const string RunIQParamsTemplateReqVersion = " -ReqVersion \"<TargetVersionParam>\"";
        const string RunIQParamsTemplateVersionsTxt = " -VersionsTxt \"<VersionsTxtParam>\"";
        const string RunIQParamsTemplatePatchFiles = " -PatchFiles \"<FilePathListParam>\"";
        const string RunIQParamsTemplateDirectPatchPath = " -DirectPatchPath -PatchPath \"<FilePathListParam>\"";



        static string GetAssemblyDirectory()
        {
            string dllFullFileName = Assembly.GetExecutingAssembly().Location;
            string dllDirectory = System.IO.Path.GetDirectoryName(dllFullFileName);
            return dllDirectory;
        }

        public static string GetIQExeFullFileNameDefault()
        {
            try
            {
                return GetAssemblyDirectory() + "\\" + IQExeNameDefault;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // The message is shown and the exception still reaches the caller.
                throw;
            }
        }

        public static string GetIQFullLogFullFileNameDefault()
        {
            try
            {
                return GetAssemblyDirectory() + "\\" + "IQFullLog.txt";
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
                throw;
            }
        }



        private static bool IsPathDirectory(string Path)
        {
            try
            {
                return System.IO.Directory.Exists(Path);
            }
            catch (System.Exception ex)
            {
                // A failing check is reported and then treated as not a directory.
                MessageBox.Show(ex.ToString());
            }
            return false;
        }

        // Values are placed inside quoted arguments, so they must not carry quotes of their own,
        // and trailing backslashes are doubled so that they do not escape the closing quote.
        private static string StripQuotes(string Value)
        {
            if (Value == null)
            {
                return null;
            }
            string stripped = Value.Replace("\"", string.Empty);
            // Trailing backslashes are doubled so the closing quote still ends the argument, e.g.
            // C:\Patches\ becomes C:\Patches\\ and is read back as C:\Patches\.
            return stripped + new string('\\', stripped.Length - stripped.TrimEnd('\\').Length);
        }

        public static int RunIQ(string IQFileName, string Params)
        {
            // This stays -1 (E_UNKNOWN_ERROR) when starting or waiting fails, because the catch
            // only shows a message and does not rethrow.
            int exitCode = (int)EReturnCodes.E_UNKNOWN_ERROR;
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = IQFileName;
                process.StartInfo.Arguments = Params;
                process.StartInfo.UseShellExecute = false;
                process.Start();
                // ExitCode can only be read once the process has exited, so the wait must come
                // first.
                process.WaitForExit();

                exitCode = process.ExitCode;
                // Close releases the process, and ExitCode is no longer readable after it, so the
                // code is copied first.
                process.Close();

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return exitCode;
        }


        public static string FormatParams(
            string GUID,
            string TargetVersion,
            string FilePathList,
            string VersionsTxt = null)
        {
            string sRunIQParams = RunIQParamsTemplateBase;

            sRunIQParams = sRunIQParams.Replace("<FullLogParam>", GetIQFullLogFullFileNameDefault());
            sRunIQParams = sRunIQParams.Replace("<GUIDParam>", StripQuotes(GUID));
            // A null or empty value leaves the whole -ReqVersion switch out, not an empty quoted
            // value.
            if ((TargetVersion != null) && (TargetVersion != string.Empty))
            {
                sRunIQParams += RunIQParamsTemplateReqVersion;
                sRunIQParams = sRunIQParams.Replace("<TargetVersionParam>", StripQuotes(TargetVersion));
            }
            if ((FilePathList != null) && (FilePathList != string.Empty))
            {
                // An existing directory switches to -DirectPatchPath. Anything else, including a
                // path whose check failed, is passed as -PatchFiles.
                if (IsPathDirectory(FilePathList))
                {
                    sRunIQParams += RunIQParamsTemplateDirectPatchPath;
                }
                else
                {
                    sRunIQParams += RunIQParamsTemplatePatchFiles;
                }

                // Both patch templates use the same placeholder, so one Replace fills whichever
                // was appended.
                sRunIQParams = sRunIQParams.Replace("<FilePathListParam>", StripQuotes(FilePathList));
            }
            if ((VersionsTxt != null) && (VersionsTxt != string.Empty))
            {
                sRunIQParams += RunIQParamsTemplateVersionsTxt;
                sRunIQParams = sRunIQParams.Replace("<VersionsTxtParam>", StripQuotes(VersionsTxt));
            }
            return sRunIQParams;
        }


        public static int RunIQ(string IQFullFileName, string GUID, string TargetVersion, string FilePathList, string VersionsTxt = null)
        {
            string IQExeFullFileName = IQFullFileName;

            // A null or empty path falls back to the executable beside this assembly.
            if ((IQFullFileName == null) || (IQFullFileName == string.Empty))
            {
                IQExeFullFileName = GetIQExeFullFileNameDefault();
            }


            // <FullLogParam> is not used and only the default is allowed at all times.
            string RunIQParamsStr = FormatParams(GUID, TargetVersion, FilePathList,VersionsTxt);

            return RunIQ(IQExeFullFileName, RunIQParamsStr);
        }

        /// <summary>
        /// Always runs the default executable.
        /// </summary>
        public static int RunIQ(string GUID, string TargetVersion, string FilePathList, string VersionsTxt = null)
        {
            return RunIQ(null, GUID, TargetVersion, FilePathList, VersionsTxt);
        }


    }

}
