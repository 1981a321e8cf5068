using CompactLogManager;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace MobileApp.Tests
{
    public class SpecificLoggerTests
    {
        [Fact]
        public void OnlyEnabledTypesAreWritten()
        {
            MemoryTarget target = new MemoryTarget { Layout = "${message}" };
            LoggingConfiguration config = new LoggingConfiguration();
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, target);
            LogManager.Configuration = config;

            SpecificLogger.Debug(SpecificLogger.Type.SYNC, "off");
            SpecificLogger.EnableLogging(SpecificLogger.StringToType("SYNC"));
            SpecificLogger.Debug(SpecificLogger.Type.SYNC, "on");
            SpecificLogger.Debug(SpecificLogger.Type.Clock, "other type");
            Assert.True(SpecificLogger.GetLogger(SpecificLogger.Type.SYNC).IsEnabled);
            SpecificLogger.DisableLogging(SpecificLogger.Type.SYNC);
            SpecificLogger.Debug(SpecificLogger.Type.SYNC, "off again");

            Assert.Equal(new[] { "[SYNC] on" }, target.Logs);
        }
    }
}
