/*
 * Drives the main window. At construction it reads app settings, creates the working folders and
 * default XML files, loads the saved configuration into GlobalParas.CurrentConf, merges the
 * language resource dictionary and then builds the page for the saved tool type. The order
 * matters: the title and the page loader read strings from the dictionary that SetResource stores
 * in SingletonInfo, and SetResource reads the file path that Create sets. Commands bound by the
 * view switch language, swap the tool page, or forward requests over the MvvmLight Messenger to
 * whatever listens on each GlobalMessageCmd. Configuration changes are written back to the XML
 * file through SaveConfigInfo.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using SyteMex.Model;
using static Calrebex.Styles.Operation.HandyControlOperation;

namespace SyteMex.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Language dictionary currently merged into the application resources; it is always added
        /// last, which the language switchers rely on when they remove the last merged dictionary.
        /// </summary>
        private ResourceDictionary resdic;

        /// <summary>
        /// 配置文件
        /// </summary>
        private string confFile = string.Empty;

        /// <summary>
        /// Maps each tool type to the CreatePage method of a page instance built in InitPageDict;
        /// LoadFuncPage invokes the entry with that same tool type to get the frame content.
        /// </summary>
        private Dictionary<ToolType, Func<ToolType, Page>> pageDict;

        /// <summary>
        /// 软件版本
        /// </summary>
        private string ver;

        private MainWindowModel _mainModel;

        /// <summary>
        /// 联动模型
        /// </summary>
        public MainWindowModel MainModel
        {
            get => _mainModel;
            set
            {
                _mainModel = value;
                RaisePropertyChanged(() => MainModel);
            }
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainViewModel()
        {
            // An exception in any step below skips the remaining steps, is logged with its full
            // text and has its message shown to the user.
            try
            {
                // Built first so the page table exists before LoadFuncPage runs at the end; a
                // duplicate key would throw from Dictionary.Add and land in the catch below.
                InitPageDict();

                InitMaxShowNum();

                _mainModel = new MainWindowModel();
                _mainModel.IotUrl = FileHelp.GetAppSetting("iotUrl");

                //创建相关文件
                Create();

                //设置语言
                SetResource();

                // Must follow SetResource, since it reads the software name from the dictionary
                // SetResource stores.
                InitVersion();

                //加载默认界面
                LoadFuncPage(GlobalParas.CurrentConf.ToolType);
            }
            catch (Exception e)
            {
                GlobalParas.Log.Error("初始化加载页面出错：" + e);
                Messenger.Default.Send<string>(e.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }


        private void InitVersion()
        {
            // Takes the version of the application's resource assembly in four-part form, such as
            // 1.2.3.4.
            ver = Application.ResourceAssembly.GetName().Version.ToString();
            MainModel.TitleVersion = SingletonInfo.GetInstance().globalresdic["Title_SoftName"].ToString() + " V" + ver.Substring(0, ver.LastIndexOf("."));
        }

        /// <summary>
        /// 获取相关的配置信息：信息展示最大条数
        /// </summary>
        private void InitMaxShowNum()
        {
            try
            {
                // A missing or empty setting only logs a warning and leaves GlobalParas.MaxShowNum
                // at its existing value.
                string num = FileHelp.GetAppSetting("maxShowNum");
                if (string.IsNullOrEmpty(num))
                {
                    GlobalParas.Log.Warn("信息展示最大条数：maxShowNum未设置");
                    return;
                }
                // Only positive numbers are accepted: "200" sets the limit to 200, while "0" or
                // "-5" are ignored; text that is not an integer makes int.Parse throw, and the
                // catch logs it.
                if (int.Parse(num) > 0)
                {
                    GlobalParas.MaxShowNum = int.Parse(num);
                }
            }
            catch (Exception e)
            {
                GlobalParas.Log.Error("信息展示最大条数，maxShowNum数据错误：" + e);
            }
        }

        private void InitPageDict()
        {
            // Several tool types share a page class, but each entry holds the CreatePage method of
            // its own page instance constructed here.
            pageDict = new Dictionary<ToolType, Func<ToolType, Page>>();
            pageDict.Add(ToolType.UARTCommon, new Calrebex.Debugging.ZigBee.View.MainPage().CreatePage);
            pageDict.Add(ToolType.ZigbeeDoorLock, new Calrebex.Debugging.ZigBee.View.MainPage().CreatePage);
            pageDict.Add(ToolType.ApartmentDoorLock, new Calrebex.Debugging.ZigBee.View.MainPage().CreatePage);
            pageDict.Add(ToolType.ZigBeeApartmentDoorLock, new Calrebex.Debugging.ZigBee.View.MainPage().CreatePage);
            pageDict.Add(ToolType.BLEMesh, new Calrebex.Debugging.BLE.View.MainPage().CreatePage);
            pageDict.Add(ToolType.BLE, new Calrebex.Debugging.BLE.View.MainPage().CreatePage);
            pageDict.Add(ToolType.BLEDoorLock, new Calrebex.Debugging.BLE.View.MainPage().CreatePage);
            pageDict.Add(ToolType.WiFi, new Calrebex.Debugging.WiFi.View.MainPage().CreatePage);
            pageDict.Add(ToolType.WiFiDoorLock, new Calrebex.Debugging.WiFi.View.MainPage().CreatePage);
            pageDict.Add(ToolType.WiFiLowPower, new Calrebex.Debugging.WiFi.View.MainPage().CreatePage);
            pageDict.Add(ToolType.NB, new Calrebex.Debugging.NB.View.MainPage().CreatePage);
            pageDict.Add(ToolType.DorriLix, new Calrebex.Debugging.DorriLix.View.MainPage().CreatePage);
            pageDict.Add(ToolType.HomeKit, new Calrebex.Debugging.WiFi.View.MainPage().CreatePage);
            pageDict.Add(ToolType.Cat1, new Calrebex.Debugging.CAT.View.MainPage().CreatePage);
        }

        private Frame _myControlFrame;

        /// <summary>
        /// Frame the window shows as the tool area; LoadFuncPage replaces it with a new Frame on
        /// the dispatcher thread, and a non-null value lets it skip reloading the current tool.
        /// </summary>
        public Frame MyControlFrame
        {
            get => _myControlFrame;
            set
            {
                _myControlFrame = value;
                RaisePropertyChanged(() => MyControlFrame);
            }
        }

        private RelayCommand languageCnCommand;

        /// <summary>
        /// Like the command properties below, it returns the backing field if set, otherwise a new
        /// RelayCommand wrapping the handler.
        /// </summary>
        public RelayCommand LanguageCnCommand
        {
            get
            {
                return languageCnCommand ?? new RelayCommand(LanguageCn);
            }
            set => languageCnCommand = value;
        }

        private RelayCommand languageUsCommand;

        public RelayCommand LanguageUsCommand
        {
            get
            {
                return languageUsCommand ?? new RelayCommand(LangeuageEn);
            }
            set => languageUsCommand = value;
        }

        private RelayCommand sendDataSetCommand;

        public RelayCommand SendDataSetCommand
        {
            get
            {
                return sendDataSetCommand ?? new RelayCommand(SendDataSet);
            }
            set => sendDataSetCommand = value;
        }

        private RelayCommand<ToolType> loadPageCommand;

        /// <summary>
        /// Generic command whose parameter is the tool type to load, passed unchanged to LoadPage.
        /// </summary>
        public RelayCommand<ToolType> LoadPageCommand
        {
            get
            {
                return loadPageCommand ?? new RelayCommand<ToolType>(LoadPage);
            }
            set => loadPageCommand = value;
        }

        private RelayCommand aboutCommand;

        public RelayCommand AboutCommand
        {
            get
            {
                return aboutCommand ?? new RelayCommand(OpenAbout);
            }
            set => aboutCommand = value;
        }

        private RelayCommand helpDocCommand;

        public RelayCommand HelpDocCommand
        {
            get
            {
                return helpDocCommand ?? new RelayCommand(ToHelpDoc);
            }
            set => helpDocCommand = value;
        }

        private RelayCommand upgradeCommand;

        public RelayCommand UpgradeCommand
        {
            get
            {
                return upgradeCommand ?? new RelayCommand(UpgradeSoftware);
            }
            set => upgradeCommand = value;
        }

        private RelayCommand exportLogCommand;

        public RelayCommand ExportLogCommand
        {
            get
            {
                return exportLogCommand ?? new RelayCommand(ExportLog);
            }
            set => exportLogCommand = value;
        }

        private RelayCommand linkageSheetCommand;

        public RelayCommand LinkageSheetCommand
        {
            get
            {
                return linkageSheetCommand ?? new RelayCommand(ToLinkageSheet);
            }
            set => linkageSheetCommand = value;
        }

        #endregion

        #region 创建相关文件

        private void Create()
        {
            // All three paths sit under the roaming application-data folder: the debug folder
            // inside the root, and the hex-data folder inside the debug folder.
            GlobalParas.RootPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Tuya";
            GlobalParas.CalrebexDebugPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Tuya\TYDEBUG";
            GlobalParas.CalrebexHexSendPath = GlobalParas.CalrebexDebugPath + @"\HexData";
            if (!Directory.Exists(GlobalParas.RootPath))
            {
                //创建文件夹
                Directory.CreateDirectory(GlobalParas.RootPath);
            }
            if (!Directory.Exists(GlobalParas.CalrebexDebugPath))
            {
                //创建文件夹
                Directory.CreateDirectory(GlobalParas.CalrebexDebugPath);
            }
            if (!Directory.Exists(GlobalParas.CalrebexHexSendPath))
            {
                //创建文件夹
                Directory.CreateDirectory(GlobalParas.CalrebexHexSendPath);
            }
            // Must be set before SetResource runs, because SetResource reads the configuration
            // from this path.
            confFile = Path.Combine(GlobalParas.CalrebexDebugPath, "DebugHelper.xml");
            // On first run the send-settings file is seeded with a serialized default
            // SendDataSetModel; an existing file is never overwritten here.
            if (!File.Exists(FileHelp.SettingPath()))
            {
                SendDataSetModel model = new SendDataSetModel();
                string context = Function.XmlSerialize(model);
                FileHelp.SaveSettingFile(context);
            }

            #region config
            // The main configuration is seeded the same way: a missing DebugHelper.xml gets a
            // default ConfigDataModel, which SetResource then reads back.
            if (!File.Exists(confFile))
            {
                ConfigDataModel model = new ConfigDataModel();
                string context = Function.XmlSerialize(model);
                FileHelp.SaveFile(context, confFile);
            }


            #endregion
        }
        #endregion

        #region 设置主题、语言资源

        private void SetResource()
        {
            // Loads the configuration written or seeded by Create into the shared
            // GlobalParas.CurrentConf.
            GlobalParas.CurrentConf = Function.ReadConfig<ConfigDataModel>(confFile);
            // A null result, which the log message ties to an empty file, is replaced by defaults
            // and saved so the next start finds valid content.
            if (GlobalParas.CurrentConf == null)
            {
                GlobalParas.Log.Info("程序启动时，DebugHelper.xml文件内容为空，采用默认配置");
                GlobalParas.CurrentConf = new ConfigDataModel();
                SaveConfigInfo();
            }
            resdic = new ResourceDictionary();
            string source = string.Empty;
            // Any language other than English falls back to the Chinese dictionary.
            if (GlobalParas.CurrentConf.Language == LanguageType.English)
            {
                source = @"Language/en-us.xaml";
                //切换 HandyControl 语言
                ChangeHandyControlLanguage(LanguageType.English);
            }
            else
            {
                source = @"Language/zh-cn.xaml";
                ChangeHandyControlLanguage(LanguageType.Chinese);
            }
            // Pack URI into the Calrebex.Styles assembly; for English it resolves to
            // component/Language/en-us.xaml.
            resdic.Source = new Uri("pack://application:,,,/Calrebex.Styles;component/" + source, UriKind.Absolute);
            // Appended at the end of MergedDictionaries, the position that LanguageCn and
            // LangeuageEn later remove.
            Application.Current.Resources.MergedDictionaries.Add(resdic);
            // Shared through SingletonInfo so other code looks up localized strings such as
            // Title_SoftName and the Msg_ keys from the active dictionary.
            SingletonInfo.GetInstance().globalresdic = resdic;


        }

        #endregion

        #region 中英文
        private void LanguageCn()
        {
            // Returns early when Chinese is already active, so choosing the current language
            // changes nothing.
            if (GlobalParas.CurrentConf.Language == LanguageType.Chinese)
            {
                return;
            }
            #region 设置中英文
            // Relies on the language dictionary being the last merged entry, as SetResource and
            // each switch leave it; whatever sits last is what gets removed.
            Application.Current.Resources.MergedDictionaries.Remove(Application.Current.Resources.MergedDictionaries.Last());
            resdic = new ResourceDictionary();
            resdic.Source = new Uri(@"pack://application:,,,/Calrebex.Styles;component/Language/zh-cn.xaml", UriKind.Absolute);
            Application.Current.Resources.MergedDictionaries.Add(resdic);
            // Must be updated before the title is rebuilt below, which reads Title_SoftName from
            // this dictionary.
            SingletonInfo.GetInstance().globalresdic = resdic;

            #endregion 设置中英文

            GlobalParas.CurrentConf.Language = LanguageType.Chinese;
            SaveConfigInfo();

            GlobalParas.CurrentConf.Language = LanguageType.Chinese;
            string context = Function.XmlSerialize(GlobalParas.CurrentConf);

            FileHelp.SaveFile(context, confFile);

            // Broadcasts the new language on LanguageChangeCmd so registered listeners can refresh
            // their own text.
            Messenger.Default.Send<LanguageType>(LanguageType.Chinese, GlobalMessageCmd.LanguageChangeCmd);

            //刷新工具名称
            DebugHelp.GetDebugHelperName(GlobalParas.CurrentConf.ToolType);

            //切换 HandyControl 语言
            ChangeHandyControlLanguage(LanguageType.Chinese);

            MainModel.TitleVersion = SingletonInfo.GetInstance().globalresdic["Title_SoftName"].ToString() + " V" + ver.Substring(0, ver.LastIndexOf("."));

        }

        /// <summary>
        /// Mirrors LanguageCn for English: same early return, dictionary swap, save, broadcast and
        /// title refresh.
        /// </summary>
        private void LangeuageEn()
        {
            if (GlobalParas.CurrentConf.Language == LanguageType.English)
            {
                return;
            }
            #region 设置中英文
            Application.Current.Resources.MergedDictionaries.Remove(Application.Current.Resources.MergedDictionaries.Last());
            resdic = new ResourceDictionary();
            resdic.Source = new Uri(@"pack://application:,,,/Calrebex.Styles;component/Language/en-us.xaml", UriKind.Absolute);
            Application.Current.Resources.MergedDictionaries.Add(resdic);
            SingletonInfo.GetInstance().globalresdic = resdic;

            #endregion 设置中英文

            GlobalParas.CurrentConf.Language = LanguageType.English;
            SaveConfigInfo();

            GlobalParas.CurrentConf.Language = LanguageType.English;
            string context = Function.XmlSerialize(GlobalParas.CurrentConf);
            FileHelp.SaveFile(context, confFile);

            Messenger.Default.Send<LanguageType>(LanguageType.English, GlobalMessageCmd.LanguageChangeCmd);
            //刷新工具名称
            DebugHelp.GetDebugHelperName(GlobalParas.CurrentConf.ToolType);

            //切换 HandyControl 语言
            ChangeHandyControlLanguage(LanguageType.English);

            MainModel.TitleVersion = SingletonInfo.GetInstance().globalresdic["Title_SoftName"].ToString() + " V" + ver.Substring(0, ver.LastIndexOf("."));

        }

        /// <summary>
        /// Maps the language to the culture name passed to HandyControlOperation.ChangeLanguage:
        /// English gives "en", anything else gives "zh-cn".
        /// </summary>
        private void ChangeHandyControlLanguage(LanguageType type)
        {
            if (type == LanguageType.English)
                ChangeLanguage("en");
            else
                ChangeLanguage("zh-cn");
        }

        private void SaveConfig(string value)
        {
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None); //获取当前程序的执行程序，也可以通过 appname.exe 指定某个程序

            cfa.AppSettings.Settings["defalueLanguage"].Value = value; //设置某个键的值，这个键在 appSettings 中已经存在
            cfa.Save();
        }
        #endregion

        #region 发送设置
        private void SendDataSet()
        {
            // Sends the current tool type on OpenSetWindowCmd; handling is left to the receiver.
            Messenger.Default.Send<ToolType>(GlobalParas.CurrentConf.ToolType, GlobalMessageCmd.OpenSetWindowCmd);
        }
        #endregion

        #region 加载功能界面
        private void LoadFuncPage(ToolType type)
        {
            // The whole load runs on a pool task so the sleeps and the wait loop below do not
            // block the UI thread.
            Task.Run(() =>
            {
                try
                {
                    // Skips reloading when the requested type is already active and a frame
                    // exists; at startup the frame is still null, so the saved type loads.
                    if (type == GlobalParas.CurrentConf.ToolType && MyControlFrame != null)
                    {
                        return;
                    }
                    // A missing or empty page table and an unknown tool type both show the
                    // localized Msg_ToolTypeErr message and leave the page unchanged.
                    if (pageDict == null || !(pageDict.Count > 0))
                    {
                        Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ToolTypeErr"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                        return;
                    }
                    if (!pageDict.ContainsKey(type))
                    {
                        Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_ToolTypeErr"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                        return;
                    }

                    //当前调试助手发生变化
                    Messenger.Default.Send<string>("", GlobalMessageCmd.DebuggingAssistantChangeCmd);

                    // Shows the waiting indicator, then pauses 500 ms before building the page.
                    MainModel.IsShowWaiting = true;
                    Thread.Sleep(500);
                    bool isLoadOk = false;
                    ThreadPool.QueueUserWorkItem(e =>
                    {
                        // Installs a dispatcher-backed context on the pool thread so the Post
                        // below runs the callback on the UI thread, where WPF controls such as
                        // Frame must be created.
                        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));
                        SynchronizationContext.Current.Post(p =>
                        {
                            try
                            {
                                //创建主界面
                                MyControlFrame = new Frame
                                {
                                    Content = pageDict[type].Invoke(type),
                                    BorderThickness = new Thickness(0)
                                };
                                // Replaces the initial left message background color once a page
                                // exists.
                                MainModel.LeftMsgBackColor = "#19191A";
                            }
                            catch (Exception ex)
                            {
                                GlobalParas.Log.Error("创建主界面异常：" + ex);
                            }
                            finally
                            {
                                // Set in finally so the wait loop ends even when page creation
                                // throws; that error is only logged, and the steps after the loop
                                // still run.
                                isLoadOk = true;
                            }


                        }, null);


                    });

                    // Polls every 100 ms until the UI callback has finished.
                    while (!isLoadOk)
                    {
                        Thread.Sleep(100);
                        if (isLoadOk)
                        {
                            break;
                        }
                    };
                    // The tool type is recorded and saved only after the frame attempt, so the
                    // check at the top sees the previous type while a load is in progress.
                    GlobalParas.CurrentConf.ToolType = type;
                    SaveConfigInfo();

                    DebugHelp.GetDebugHelperName(type);

                    // Forces a garbage collection after the page swap, once the previous frame is
                    // no longer referenced by this view model.
                    GC.Collect();
                }
                catch (Exception e)
                {
                    GlobalParas.Log.Error("加载主界面异常：" + e);
                    Messenger.Default.Send<string>(e.Message, GlobalMessageCmd.SendCommonMessageShow);
                }
                finally
                {
                    // Runs on every exit path; the check writes the property only when the
                    // indicator is on.
                    if (MainModel.IsShowWaiting)
                        MainModel.IsShowWaiting = false;
                }

            });
        }

        /// <summary>
        /// Command target for LoadPageCommand; LoadFuncPage returns at once and does its work on a
        /// background task.
        /// </summary>
        private void LoadPage(ToolType type)
        {
            LoadFuncPage(type);
        }
        #endregion

        #region 相关帮助操作
        private void OpenAbout()
        {
            Messenger.Default.Send<string>("", GlobalMessageCmd.OpenAboutWinCmd);
        }
        private void ToHelpDoc()
        {
            try
            {
                // The URL comes from the helpDocUrl app setting; an empty value shows
                // Msg_HelpDocNull instead of starting anything.
                string url = FileHelp.GetAppSetting("helpDocUrl");
                if (string.IsNullOrEmpty(url))
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_HelpDocNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                // Hands the URL to Process.Start; a failure to start is shown and logged by the
                // catch.
                Process.Start(url);
            }
            catch (Exception e)
            {
                Messenger.Default.Send<string>(e.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("打开帮助网址失败：" + e);
            }
        }
        private void UpgradeSoftware()
        {
            Messenger.Default.Send<string>("", GlobalMessageCmd.UpgradeSoftwareCmd);
        }
        private void ExportLog()
        {
            // An empty or null folder selection ends the export without a message.
            string filePath = FileHelp.SelectFolder();
            if (string.IsNullOrEmpty(filePath)) return;
            // The log folder is the logs subfolder of the debug folder that Create builds.
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Tuya\TYDEBUG\logs";
            if (!Directory.Exists(dir))
            {
                //日志不存在
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LogNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            DirectoryInfo info = new DirectoryInfo(dir);
            var files = info.GetFiles();
            if (files.Length == 0)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LogNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            foreach (var cs in files)
            {
                // Copies each log under its own name, overwriting same-named files in the chosen
                // folder.
                File.Copy(cs.FullName, Path.Combine(filePath, cs.Name), true);
            }
            Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LogSuccess"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            // Opens the copy of the last file in the order GetFiles returned them.
            Process.Start(Path.Combine(filePath, files[files.Length - 1].Name));
        }

        /// <summary>
        /// 快捷跳转
        /// </summary>
        private void ToLinkageSheet()
        {
            try
            {
                // Follows the ToHelpDoc pattern, using the linkageSheet setting and the
                // Msg_LinkageSheetNull message.
                string url = FileHelp.GetAppSetting("linkageSheet");
                if (string.IsNullOrEmpty(url))
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_LinkageSheetNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                Process.Start(url);
            }
            catch (Exception e)
            {
                Messenger.Default.Send<string>(e.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("打开联动工单网址失败：" + e);
            }
            
        }

        #endregion

        private void SaveConfigInfo()
        {
            // Serializes the whole shared configuration and overwrites the file at confFile, so
            // Create must have set confFile first.
            string context = Function.XmlSerialize(GlobalParas.CurrentConf);
            FileHelp.SaveFile(context, confFile);
        }


    }
}
