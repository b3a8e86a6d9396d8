/*
 * Backs a list of hex commands that the user can edit, save to one XML file per ToolType, and
 * send. The owner sets ControlName and ToolType, then calls Register and InitData. ControlName is
 * the messenger token for outgoing byte lists and the prefix of the token for single-row deletes,
 * and ToolType names the file under CalrebexHexSendPath. Rows come from the add command, from
 * data-point lists posted on the token given to Register, or from the saved file. Sending turns
 * each ticked row into bytes, posts them, and raises the shared timeingsendflag, which StopSendCmd
 * clears.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.ViewModel
{
    /// <summary>
    /// HexSend窗口
    /// </summary>
    public class HexSendViewModel : ViewModelBase
    {
        /// <summary>
        /// 哪个页面用到HexSend
        /// </summary>
        public string ControlName;
        public ToolType ToolType;
        /// <summary>
        /// Set by InitData. Save, both DelCmd overloads and SaveHexSendToLocal write or delete this
        /// file, so InitData must run before them.
        /// </summary>
        private string hexDataPath;
        private RelayCommand _addCmdCommand;
        private RelayCommand _saveCommand;
        private RelayCommand _sendCmdCommand;
        private RelayCommand _stopsendCmdCommand;
        private RelayCommand _delCmdCommand;

        private HexSendModel hexSendModel;

        public HexSendModel HexSendmodel
        {
            get { return hexSendModel; }
            set
            {
                hexSendModel = value;
                RaisePropertyChanged(() => HexSendmodel);
            }
        }


        /// <summary>
        /// 注册
        /// </summary>
        public void Register(string msgId)
        {
            if (!string.IsNullOrEmpty(msgId))
            {
                // An empty msgId skips the data-point subscription. The single-row delete
                // subscription on ControlName plus DpDelMsgEndPart is made in every case, so
                // ControlName must be set first.
                Messenger.Default.Register<ObservableCollection<DpExceptionInfoModel>>(this, msgId, (msg) => AddDpCmd(msg));
            }
            Messenger.Default.Register<HexSendCmdInfo>(this, ControlName + GlobalMessageCmd.DpDelMsgEndPart, (msg) => DelCmd(msg));
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Example: a ToolType of WiFi gives the file WiFi.xml inside CalrebexHexSendPath.
            hexDataPath = GlobalParas.CalrebexHexSendPath + "\\" + ToolType.ToString() + ".xml";
            if (File.Exists(hexDataPath))
            {
                HexSendmodel = Function.ReadConfig<HexSendModel>(hexDataPath);
            }
            // Covers both a missing file and a null result from ReadConfig. After this,
            // HexSendmodel and its CmdInfoList are non-null, which the other methods rely on.
            if (HexSendmodel == null)
                HexSendmodel = new HexSendModel();
            if (HexSendmodel.CmdInfoList == null)
                HexSendmodel.CmdInfoList = new ObservableCollection<HexSendCmdInfo>();
        }
        /// <summary>
        /// 添加DP指令
        /// </summary>
        /// <param name="list"></param>
        private void AddDpCmd(ObservableCollection<DpExceptionInfoModel> list)
        {
            // Appends one ticked row per data-point entry. Index is the 1-based position, so
            // appending to 3 existing rows numbers the new ones 4, 5 and so on. The rows are not
            // saved to the file here.
            list.ToList().ForEach(p =>
            {
                HexSendCmdInfo cmdinfo = new HexSendCmdInfo()
                {
                    HexCmdShow = p.Cmd,
                    Remark = p.CmdRemarks,
                    CheckSum = string.Empty,
                    IsChecked = true,
                    Index = HexSendmodel.CmdInfoList.Count + 1
                };
                HexSendmodel.CmdInfoList.Add(cmdinfo);
            });
        }

        /// <summary>
        /// 添加一条指令
        /// </summary>
        public RelayCommand AddCmdCommand
        {
            get { return _addCmdCommand ?? (new RelayCommand(AddCmd, false)); }
            set { _addCmdCommand = value; }
        }
        /// <summary>
        /// 保存命令
        /// </summary>
        public RelayCommand SaveCommand
        {
            get { return _saveCommand ?? (new RelayCommand(Save, false)); }
            set { _saveCommand = value; }
        }

        /// <summary>
        /// 发送指令
        /// </summary>
        public RelayCommand SendCmdCommand
        {
            get { return _sendCmdCommand ?? (new RelayCommand(SendCmd, false)); }
            set { _sendCmdCommand = value; }
        }

        /// <summary>
        /// 停止发送指令
        /// </summary>
        public RelayCommand StopsendCmdCommand
        {
            get { return _stopsendCmdCommand ?? (new RelayCommand(StopSendCmd, false)); }
            set { _stopsendCmdCommand = value; }
        }

        /// <summary>
        /// 清空指令
        /// </summary>
        public RelayCommand DelCmdCommand
        {
            get { return _delCmdCommand ?? (new RelayCommand(DelCmd, false)); }
            set { _delCmdCommand = value; }
        }

        /// <summary>
        /// 添加一条指令
        /// </summary>
        private void AddCmd()
        {
            // Adds a blank ticked row for the user to fill in, with Index following the same
            // 1-based numbering as AddDpCmd.
            HexSendCmdInfo cmdinfo = new HexSendCmdInfo()
            {
                HexCmdShow = string.Empty,
                Remark = string.Empty,
                CheckSum = string.Empty,
                IsChecked = true,
                Index = HexSendmodel.CmdInfoList.Count + 1
            };
            HexSendmodel.CmdInfoList.Add(cmdinfo);
        }
        /// <summary>
        /// 发送指令
        /// </summary>
        private void SendCmd()
        {
            // At least one ticked row is needed. A ticked row with blank hex text stops the whole
            // send with a message; unticked rows are ignored.
            if (HexSendmodel.CmdInfoList == null || HexSendmodel.CmdInfoList.Count <= 0 || HexSendmodel.CmdInfoList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CmdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }

            try
            {
                if (HexSendmodel.CmdInfoList.ToList().FirstOrDefault(p => p.IsChecked && (p.HexCmdShow == null || p.HexCmdShow.Trim() == "")) != null)
                {
                    Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CmdInfoNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                    return;
                }
                List<byte[]> data = new List<byte[]>();
                HexSendmodel.CmdInfoList.ToList().ForEach(p =>
                {
                    if (p.IsChecked)
                    {
                        // All whitespace is removed, so "55 AA 01" becomes "55AA01".
                        string hexStr = Regex.Replace(p.HexCmdShow, @"\s", "");
                        //校验和
                        var checkSum = p.CheckSum.TrimEnd("".ToCharArray());
                        string hexstrall = hexStr + checkSum;
                        byte[] buffer = Function.HexStringToBytes(hexstrall);
                        data.Add(buffer);
                    }
                });
                // The flag is raised before the list is posted on ControlName, so the receiving
                // page sees it set. StopSendCmd is the only place here that lowers it.
                if (data.Count > 0)
                {
                    SingletonInfo.GetInstance().timeingsendflag = true;
                    Messenger.Default.Send<List<byte[]>>(data, ControlName);
                }
            }
            catch (Exception ex)
            {
                // A conversion error in any row lands here before anything is posted, so no rows
                // are sent.
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-将HexCmd数据分发到各自处理页面失败：{ex}");
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_DataErr"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 停止发送指令
        /// </summary>
        private void StopSendCmd()
        {
            SingletonInfo.GetInstance().timeingsendflag = false;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            // An empty list is not written, so a file left from earlier keeps its old content.
            if (HexSendmodel.CmdInfoList == null || !(HexSendmodel.CmdInfoList.Count > 0))
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_SaveContentIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            bool saveResult = SaveHexSendToLocal();
            if (saveResult)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_SaveSuccess"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
            }
            else
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_SaveError"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
        }

        /// <summary>
        /// 清空指令
        /// </summary>
        private void DelCmd()
        {
            try
            {
                // Clears the rows in memory and removes the saved file, so the next InitData
                // starts empty. Errors are only logged.
                HexSendmodel.CmdInfoList.Clear();
                if (File.Exists(hexDataPath))
                    File.Delete(hexDataPath);
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-清除Hex Send数据失败：{ex}，文件：{hexDataPath}");
            }
        }
        /// <summary>
        /// 删除单指令
        /// </summary>
        private void DelCmd(HexSendCmdInfo info)
        {
            try
            {
                // Example: removing the row with Index 2 from rows numbered 1 to 4 frees position
                // 1. The loop then renumbers the later rows from 3 and 4 to 2 and 3, keeping Index
                // equal to position plus one.
                int index = HexSendmodel.CmdInfoList.IndexOf(info);
                HexSendmodel.CmdInfoList.Remove(info);
                for (int i = index; i < HexSendmodel.CmdInfoList.Count; i++)
                {
                    HexSendCmdInfo temp = (HexSendCmdInfo)HexSendmodel.CmdInfoList[i];
                    var newindex = --((HexSendCmdInfo)HexSendmodel.CmdInfoList[i]).Index;
                    ((HexSendCmdInfo)HexSendmodel.CmdInfoList[i]).Index = newindex;
                    temp.Index = newindex;
                }
                // The file is updated only if one already exists, so an unsaved list stays
                // unsaved. Removing the last row deletes the file rather than writing an empty
                // list.
                if (File.Exists(hexDataPath))
                {
                    if (HexSendmodel.CmdInfoList.Count == 0)
                        File.Delete(hexDataPath);
                    else
                        SaveHexSendToLocal();
                }
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-删除单Hex Send数据失败：{ex}，文件：{hexDataPath}");
            }
        }
        /// <summary>
        /// 保存Hex数据到本地
        /// </summary>
        /// <returns></returns>
        private bool SaveHexSendToLocal()
        {
            FileStream fs = null;
            StreamWriter sw = null;
            bool result = false;
            try
            {
                string data = Function.XmlSerialize<HexSendModel>(HexSendmodel);
                // FileMode.Create replaces any earlier content. The writer is closed in finally,
                // which flushes the buffered text to the file.
                fs = new FileStream(hexDataPath, FileMode.Create, System.IO.FileAccess.ReadWrite);
                sw = new StreamWriter(fs);
                sw.WriteLine(data);
                result = true;
            }
            catch (Exception ex)
            {
                GlobalParas.Log.Error($"{GlobalParas.DebugMCUName}-将HexCmd数据保存到文件失败：{ex}");
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
            return result;
        }
    }

}
