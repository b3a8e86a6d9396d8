using System;
using System.IO;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.Main
{
    /// <summary>
    /// What of the main program's start runs without WPF: the configuration file and the debug helper names.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ConfigFileWrittenAtStartIsReadBackAndAnEmptyOneFallsBackToDefaults()
        {
            var confFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-DebugHelper.xml");
            try
            {
                FileHelp.SaveFile(Function.XmlSerialize(new ConfigDataModel { Language = LanguageType.English, ToolType = ToolType.Cat1 }), confFile);
                var conf = Function.ReadConfig<ConfigDataModel>(confFile);
                Assert.Equal(LanguageType.English, conf.Language);
                Assert.Equal(ToolType.Cat1, conf.ToolType);
                Assert.Equal("9600,115200", conf.BaudRate);

                File.WriteAllText(confFile, "");
                Assert.Null(Function.ReadConfig<ConfigDataModel>(confFile));
            }
            finally
            {
                File.Delete(confFile);
            }
        }

        [Fact]
        public void DebugHelperNamesFollowTheToolType()
        {
            DebugHelp.GetDebugHelperName(ToolType.ZigbeeDoorLock);

            Assert.StartsWith("ZigbeeDoorLock", GlobalParas.DebugMCUName);
            Assert.StartsWith("ZigbeeDoorLock", GlobalParas.DebugModuleName);
            Assert.NotEqual(GlobalParas.DebugMCUName, GlobalParas.DebugModuleName);
        }
    }
}
