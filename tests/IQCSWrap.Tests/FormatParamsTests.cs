/*
 * Checks the argument string FormatParams builds for the updater: a fixed base holding the default
 * log path and GUID, then the version, patch path or files, and versions file, in that order, each
 * only when given.
 */
using System;
using System.IO;
using Xunit;
using static IQCSWrap.IQCSWrap;

namespace IQCSWrap.Tests
{
    public class FormatParamsTests
    {
        static readonly string Base = "-FullLog \"" + GetIQFullLogFullFileNameDefault() + "\" -ConsoleApp  -DRAVEVIOSpecial  -GUID \"{G}\" -AllowRun -NoWait";

        [Fact]
        public void OnlyGuidGivesTheBaseWithTheDefaultLog()
        {
            Assert.Equal(Base, FormatParams("{G}", "", "", ""));
            // Empty strings and nulls both leave only the base; the three-argument call omits
            // VersionsTxt.
            Assert.Equal(Base, FormatParams("{G}", null, null));
        }

        [Fact]
        public void DirectoryIsPassedAsPatchPathInOrder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The folder must exist; otherwise the path is passed as -PatchFiles.
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Equal(Base + " -ReqVersion \"1.0\" -DirectPatchPath -PatchPath \"" + dir + "\" -VersionsTxt \"v.txt\"",
                    FormatParams("{G}", "1.0", dir, "v.txt"));
            }
            finally
            {
                Directory.Delete(dir);
            }
        }

        [Fact]
        public void OtherPathIsPassedAsPatchFilesQuotesAreRemovedAndTrailingBackslashesDoubled()
        {
            Assert.Equal(Base + " -ReqVersion \"1.0\" -PatchFiles \"a.msp;b.msp\" -VersionsTxt \"v.txt\"",
                FormatParams("\"{G}\"", "\"1.0\"", "\"a.msp;b.msp\"", "v\".txt"));
            // A doubled trailing backslash keeps the closing quote from being read as escaped.
            Assert.Equal(Base + @" -PatchFiles ""C:\patches\\""", FormatParams("{G}", null, @"C:\patches\"));
        }
    }
}
