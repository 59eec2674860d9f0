using System;
using System.IO;
using Xunit;
using static IQCSWrap.IQCSWrap;

namespace IQCSWrap.Tests
{
    // Each RunIQ overload starts the stand-in IQABBSpec.exe that the build copies beside IQCSWrap.dll.
    // RunIQ(null, GUID, TargetVersion, FilePathList) with four arguments binds to RunIQ(GUID, TargetVersion, FilePathList, VersionsTxt),
    // so the overload taking the updater's file name is called with all five.
    public class RunIQTests
    {
        [Fact]
        public void GivenExeAndParamsNamingNoPatchIsUpToDate()
        {
            Assert.Equal((int)EReturnCodes.E_IQUPDATE_UPTODATE, RunIQ(GetIQExeFullFileNameDefault(), FormatParams("{G}", "1.0", null)));
        }

        [Fact]
        public void DefaultExeWithExistingPatchFolderSucceedsAndLogsBesideTheLibrary()
        {
            string guid = Guid.NewGuid().ToString("B");
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Equal((int)EReturnCodes.E_IQUPDATE_SUCCESS, RunIQ(null, guid, "1.0", dir, null));
            }
            finally
            {
                Directory.Delete(dir);
            }
            string log = Path.Combine(Path.GetDirectoryName(typeof(IQCSWrap).Assembly.Location), "IQFullLog.txt");
            Assert.Contains(guid, File.ReadAllText(log));
        }

        [Fact]
        public void MissingPatchFileIsNotUpdated()
        {
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".msp");
            Assert.Equal((int)EReturnCodes.E_IQUPDATE_NOT_UPDATED_ALL, RunIQ("{G}", "1.0", missing));
        }
    }
}
