/*
 * Holds process-wide settings and shared state as static members. These cover the active
 * configuration, the MCU and module log prefixes, data folders, display limits, send intervals, DP
 * mode strings, and the brushes used to colour messages by state. CreateLog builds the logger
 * once, when the class is first touched; it adds a daily rolling file appender unless this
 * assembly's log4net repository is already configured. Apart from the constants, the logger and
 * the brush getters, every member has a public setter, so any code can change it for the whole
 * process.
 */
using System;
using System.IO;
using System.Windows.Media;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common
{
    /// <summary>
    /// 全局参数
    /// </summary>
    public static class GlobalParas
    {
        /// <summary>
        /// 日志，写入%AppData%\Tuya\TYDEBUG\logs
        /// </summary>
        public static readonly ILog Log = CreateLog();

        /// <summary>
        /// 当前配置（语言、工具类型、波特率）
        /// </summary>
        public static ConfigDataModel CurrentConf { get; set; } = new ConfigDataModel();

        /// <summary>
        /// 当前MCU调试助手名称（日志前缀）
        /// </summary>
        public static string DebugMCUName { get; set; } = "MCU";

        /// <summary>
        /// 当前模组调试助手名称（日志前缀）
        /// </summary>
        public static string DebugModuleName { get; set; } = "Module";

        /// <summary>
        /// There is no initializer, so this stays null until some code assigns it; the same holds
        /// for CalrebexHexSendPath.
        /// </summary>
        public static string RootPath { get; set; }

        /// <summary>
        /// Points to a folder under the user's roaming application data. FileHelp.SettingPath
        /// builds the send-settings file path from it.
        /// </summary>
        public static string CalrebexDebugPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tuya", "TYDEBUG");

        public static string CalrebexHexSendPath { get; set; }

        /// <summary>
        /// 信息展示最大条数
        /// </summary>
        public static int MaxShowNum { get; set; } = 1000;

        /// <summary>
        /// 默认发送间隔(ms)
        /// </summary>
        public static int DefaultSendInterval { get; set; } = 100;

        /// <summary>
        /// 默认定时发送间隔(ms)
        /// </summary>
        public static int DefaultSendTiming { get; set; } = 1000;

        /// <summary>
        /// DP模式：可下发可上报
        /// </summary>
        public const string DpAll = "rw";

        /// <summary>
        /// DP模式：只下发
        /// </summary>
        public const string DpOnlyDown = "wr";

        /// <summary>
        /// DP模式：只上报
        /// </summary>
        public const string DpOnlyReport = "ro";

        /// <summary>
        /// 文件传输是否被中断
        /// </summary>
        public static bool IsInterruptionLin { get; set; }

        /// <summary>
        /// Each getter returns one of the shared brushes from System.Windows.Media.Brushes. They
        /// give normal, warning and error colours for a message's frame, description and time, plus
        /// the normal circle colour.
        /// </summary>
        public static Brush CircleNormalColor => Brushes.LimeGreen;
        public static Brush FrameNormalColor => Brushes.LightGray;
        public static Brush FrameWarnColor => Brushes.Orange;
        public static Brush FrameErrorColor => Brushes.Red;
        public static Brush DescNormalColor => Brushes.White;
        public static Brush DescWarnColor => Brushes.Orange;
        public static Brush DescErrorColor => Brushes.Red;
        public static Brush TimeNormalColor => Brushes.Gray;
        public static Brush TimeWarnColor => Brushes.Orange;
        public static Brush TimeErrorColor => Brushes.Red;

        /// <summary>
        /// Static initializers run in textual order and Log comes first. That is why this builds
        /// the log path itself instead of reading CalrebexDebugPath, which would still be null at
        /// that point.
        /// </summary>
        private static ILog CreateLog()
        {
            var repository = (Hierarchy)LogManager.GetRepository(typeof(GlobalParas).Assembly);
            // If the repository was already configured, for example from a config file, nothing is
            // added and the existing setup decides where logs go.
            if (!repository.Configured)
            {
                var layout = new PatternLayout("%date [%thread] %-5level - %message%newline");
                // log4net objects take their settings only after ActivateOptions is called. The
                // layout is activated here before the appender that uses it is built.
                layout.ActivateOptions();
                // With Date rolling and the yyyyMMdd pattern, a new file starts each day and the
                // finished day's file keeps the name debug.log with that date appended.
                var appender = new RollingFileAppender
                {
                    File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tuya", "TYDEBUG", "logs", "debug.log"),
                    AppendToFile = true,
                    LockingModel = new FileAppender.MinimalLock(),   //每次写完即关闭文件，导出日志时可复制当前日志
                    RollingStyle = RollingFileAppender.RollingMode.Date,
                    DatePattern = "yyyyMMdd",
                    Layout = layout
                };
                appender.ActivateOptions();
                // Attaches the appender to the repository's root logger and marks the repository
                // as configured, so a later call skips this block.
                log4net.Config.BasicConfigurator.Configure(repository, appender);
            }
            // The logger is named after this class's full type name.
            return LogManager.GetLogger(typeof(GlobalParas));
        }
    }
}
