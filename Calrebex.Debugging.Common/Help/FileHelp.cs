/*
 * Wraps file and settings access: app.config lookups, reading and writing the send-settings file
 * in the CalrebexDebugPath folder, writing text files, reading whole files as bytes, and showing
 * open-file and folder dialogs. The lookup, dialog and read helpers report a missing key, a cancel
 * or a missing file as null, so callers must check for it.
 */
using System.Configuration;
using System.IO;
using Microsoft.Win32;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.Help
{
    /// <summary>
    /// 文件与配置操作
    /// </summary>
    public static class FileHelp
    {
        /// <summary>
        /// 读取App.config中appSettings的值，未设置时为null
        /// </summary>
        public static string GetAppSetting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 发送设置文件的路径
        /// </summary>
        public static string SettingPath()
        {
            // The path is derived on each call, so changing GlobalParas.CalrebexDebugPath moves
            // where settings are read and written.
            return Path.Combine(GlobalParas.CalrebexDebugPath, "SendDataSet.xml");
        }

        /// <summary>
        /// 保存发送设置
        /// </summary>
        public static void SaveSettingFile(string content)
        {
            SaveFile(content, SettingPath());
        }

        /// <summary>
        /// 读取发送设置，文件不存在或为空时为默认设置
        /// </summary>
        public static SendDataSetModel GetSendDataSetModel()
        {
            // Because of the ?? fallback, this never returns null, whatever Function.ReadConfig
            // yields.
            return Function.ReadConfig<SendDataSetModel>(SettingPath()) ?? new SendDataSetModel();
        }

        /// <summary>
        /// 保存文本到文件（目录不存在时创建）
        /// </summary>
        public static void SaveFile(string content, string path)
        {
            // CreateDirectory does nothing when the folder exists. The path must include a folder
            // part, because an empty directory name makes CreateDirectory throw.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites any existing file and writes the text as UTF-8.
            File.WriteAllText(path, content);
        }

        /// <summary>
        /// 选择文件，取消时为null
        /// </summary>
        public static string BrowseFilePath()
        {
            return Browse("All files (*.*)|*.*");
        }

        /// <summary>
        /// 选择DP文件（json），取消时为null
        /// </summary>
        public static string BrowseRetFilePath()
        {
            return Browse("DP (*.json)|*.json|All files (*.*)|*.*");
        }

        /// <summary>
        /// 选择文件夹，取消时为null
        /// </summary>
        public static string SelectFolder()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // The using block disposes the WinForms dialog after the selected path has been
                // read.
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        /// <summary>
        /// 读取二进制文件（升级固件等）
        /// </summary>
        public static byte[] GetBinContent(string path)
        {
            // Same as GetFileContent, so a missing file gives null.
            return GetFileContent(path);
        }

        /// <summary>
        /// 读取文件内容，文件不存在时为null
        /// </summary>
        public static byte[] GetFileContent(string path)
        {
            // File.Exists also returns false when the path is invalid or cannot be accessed, so
            // those cases give null too.
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>
        /// 读取地图（流服务）文件内容，文件不存在时为null
        /// </summary>
        public static byte[] GetMapContent(string path)
        {
            return GetFileContent(path);
        }

        /// <summary>
        /// The filter is a list of label|pattern pairs; for example "DP (*.json)|*.json" lists only
        /// JSON files under the label DP.
        /// </summary>
        private static string Browse(string filter)
        {
            var dialog = new OpenFileDialog { Filter = filter };
            // ShowDialog returns bool?. Comparing with true treats both a cancel (false) and null
            // as no selection.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
