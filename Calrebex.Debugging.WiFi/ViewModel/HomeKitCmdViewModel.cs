/*
 * Backs a HomeKit command editor: it validates a feature value chosen against a HomeKit service,
 * encodes it into a byte record and keeps it in DataModel.HKCmdInfoList, then broadcasts the
 * checked entries over the MVVM Light messenger. The constructor creates the model and its list,
 * then registers messenger handlers that supply the HomeKit data (HKModel) and the selected
 * product's service list. Add, clear and report are exposed as RelayCommands for binding. Reports
 * go out under the ControlName token or the fixed "InitHKReportCmd" token, and ControlName is a
 * public field assigned from outside.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.ViewModel
{
    public class HomeKitCmdViewModel : BaseViewModel
    {
        /// <summary>
        /// Messenger token used by ChangeLanguage and HKReportCmd; nothing in this class assigns
        /// it, so it stays null until the owner sets it.
        /// </summary>
        public string ControlName;
        /// <summary>
        /// Snapshot of the checked commands, rebuilt whenever HKReportCmd or InitHKReportCmd passes
        /// its guard.
        /// </summary>
        public ObservableCollection<HKCmdInfo> sendHKList;
        HomeKitCmdModel dataModel;
        public HomeKitCmdModel DataModel
        {
            get { return dataModel; }
            // Raising the notification lets bindings re-read every nested property when the whole
            // model is replaced.
            set { dataModel = value; this.RaisePropertyChanged(() => DataModel); }
        }
        public HomeKitCmdViewModel()
        {
            DataModel = new HomeKitCmdModel();
            // The list must exist before the add, clear and report paths run, since HKAddCmd adds
            // to it without a null check.
            DataModel.HKCmdInfoList = new ObservableCollection<HKCmdInfo>();
            Register();
            ChangeLanguage(GlobalParas.CurrentConf.Language);
        }
       
        /// <summary>
        /// The handlers overwrite model state, so the "HomeKitProduct" message yields services only
        /// after a "HomeKitMoudleCmdUC" message has delivered HKModel.
        /// </summary>
        public void Register()
        {
            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, msg => ChangeLanguage(msg));
            //模块端导入的HomeKit文件、MCU端选择的HomeKit产品
            Messenger.Default.Register<HomeKitServiceModel>(this, "HomeKitMoudleCmdUC", msg => DataModel.HKModel = msg);
            // Picks the HK_Data entry whose ProNumber equals the product string and maps its
            // services to combobox items (Obj = Mark, Text = Name); a missing HKModel, HK_Data or
            // matching product gives an empty list rather than null.
            Messenger.Default.Register<string>(this, "HomeKitProduct", pro => DataModel.HkServiceList = new ObservableCollection<ComboboxInfoModel_HK>(DataModel.HKModel?.HK_Data?.FirstOrDefault(p => p.ProNumber == pro)?.Services.Select(p => new ComboboxInfoModel_HK { Obj = p.Mark, Text = p.Name, DataItem = p }) ?? Enumerable.Empty<ComboboxInfoModel_HK>()));
        }
        /// <summary>
        /// The language argument is not read; the current HKModel is re-sent under ControlName so
        /// listeners can refresh.
        /// </summary>
        private void ChangeLanguage(LanguageType type)
        {
            Messenger.Default.Send(DataModel.HKModel, ControlName);
        }
        /// <summary>
        /// Builds one command entry from the selected service and feature, encodes the value and
        /// appends it; on any validation failure CheckValue gets a localized message and nothing is
        /// added.
        /// </summary>
        private void HKAddCmd()
        {
            HKCmdInfo hkcmdinfo = new HKCmdInfo()
            {
                Index = DataModel.HKServiceNumber,
                ServiceMark = DataModel.HkService.Obj.ToString(),
                ServiceName = DataModel.HkService.Text,
                Features = DataModel.Feature.DisplayName,
                IsChecked = true

            };
            try
            {
                List<byte> userlist = new List<byte>();
                string value = DataModel.FeatureValue;
                if (string.IsNullOrEmpty(value))
                {
                    DataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                    return;
                }
                else
                {
                    // The record starts with one byte holding the key's character count, then the
                    // key's UTF-8 bytes; the value type comes from the FeaturesList entry with the
                    // same key. A null Key makes strId.Length throw, which the catch reports.
                    string strId = DataModel.Feature.Key?.ToString();
                    string type = DataModel.FeaturesList.FirstOrDefault(p => p.Key == strId)?.FeatureType;
                    userlist.Add((byte)strId.Length);
                    userlist.AddRange(Encoding.UTF8.GetBytes(strId));
                    // Each typed case appends a type byte, a two-byte length with the high byte
                    // first, then the value: bool 0x00 with length 1, uint 0x01 with 4, int 0x02
                    // with 4, ulong 0x03 with 8, float 0x04 with 4, string 0x05 with its byte
                    // count. For example, key "On" with "true" gives 02 'O' 'n' 00 00 01 01.
                    switch (type)
                    {
                        case "bool":
                            // bool.TryParse accepts only "true" or "false" (any case), so "1" or
                            // "yes" is rejected.
                            if (!bool.TryParse(value,out bool resultbool))
                            {
                                DataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                                return;
                            }
                            hkcmdinfo.Value = value;
                            userlist.Add(0x00);
                            userlist.Add(0x00);
                            userlist.Add(0x01);
                            userlist.Add((byte)(resultbool ? 0x01 : 0x00));
                            break;
                        case "int":
                            if (!int.TryParse(value, out int resultInt32))
                            {
                                DataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                                return;
                            }
                            hkcmdinfo.Value = value;
                            byte[] resultInt32byte = Function.Int32toByte(resultInt32);
                            userlist.Add(0x02);
                            userlist.Add(0x00);
                            userlist.Add(0x04);
                            userlist.AddRange(resultInt32byte);
                            break;
                        case "uint":
                            if (!uint.TryParse(value, out uint resultUint32))
                            {
                                DataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                                return;
                            }
                            hkcmdinfo.Value = value;
                            byte[] resultUint32byte = Function.UintToByte(resultUint32);
                            userlist.Add(0x01);
                            userlist.Add(0x00);
                            userlist.Add(0x04);
                            userlist.AddRange(resultUint32byte);
                            break;
                        case "float":
                            // Besides parsing, each dot-separated part is re-read as a short and
                            // rejoined, and the result must equal the parsed float. "12.5" passes,
                            // but "12.05" becomes "12.5", does not match and is rejected, so
                            // fractions with leading zeros are refused.
                            if (!float.TryParse(value,out float resultFloat) || float.Parse(string.Join(".", value.Split('.').Select(short.Parse))) != resultFloat)
                            {
                                DataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                                return;
                            }
                            hkcmdinfo.Value = value;
                            string[] resultFloatarry = value.Split('.');
                            userlist.Add(0x04);
                            userlist.Add(0x00);
                            userlist.Add(0x04);
                            // With no fractional part, two zero bytes take the place of the
                            // fraction after the integer part.
                            if (resultFloatarry.Length==1)
                            {
                                userlist.AddRange(Function.Int2ByteArray(Convert.ToInt16(resultFloatarry[0])));
                                userlist.AddRange(new byte[2]);
                                break;
                            }
                            // Integer part first, then the fraction digits read as a whole number,
                            // so "12.5" is encoded as 12 followed by 5.
                            foreach (var item in resultFloatarry)
                            {
                                userlist.AddRange(Function.Int2ByteArray(Convert.ToInt16(item)));
                            }
                            break;
                        case "ulong":
                            if (!ulong.TryParse(value, out ulong resultulong))
                            {
                                DataModel.CheckValue = SingletonInfo.GetInstance().globalresdic["Msg_CheckHKValue"].ToString();
                                return;
                            }
                            hkcmdinfo.Value = value;
                            byte[] resultulongByte = Function.UlongtoByte(resultulong);
                            userlist.Add(0x03);
                            userlist.Add(0x00);
                            userlist.Add(0x08);
                            userlist.AddRange(resultulongByte);
                            break;
                        case "string":
                            hkcmdinfo.Value = value;
                            byte[] resultStringByte = Encoding.UTF8.GetBytes(value);
                            userlist.Add(0x05);
                            // The length is split into high and low bytes; a 300-byte string gives
                            // 0x01 then 0x2C.
                            userlist.Add((byte)(resultStringByte.Length / 256));
                            userlist.Add((byte)(resultStringByte.Length % 256));
                            userlist.AddRange(resultStringByte);
                            break;
                        // An unknown or missing type encodes only the key; Value stays unset, yet
                        // the entry is still added.
                        default:
                            break;
                    }
                    hkcmdinfo.FeatureConfigBytes = userlist.ToArray();
                }
                // Reached only on success, so clearing CheckValue removes any earlier error
                // message.
                DataModel.HKCmdInfoList.Add(hkcmdinfo);
                DataModel.CheckValue = null;
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or encoding, such as short.Parse overflowing on a float
                // part above 32767, are shown to the user and logged, and the entry is not added.
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
                GlobalParas.Log.Error("添加HomeKi数据失败：" + ex);
            }

        }
        private void HKCleanCmd()
        {
            // The null-conditional makes clearing a no-op when the list is missing.
            DataModel.HKCmdInfoList?.Clear();
        }
        public void HKReportCmd()
        {
            // Reports nothing, only the Msg_CmdIsNull message, unless at least one entry exists
            // and is checked.
            if (DataModel == null || DataModel.HKCmdInfoList == null || DataModel.HKCmdInfoList.Count <= 0 || DataModel.HKCmdInfoList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CmdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            // Copies only the checked entries into a new collection, so receivers do not see later
            // edits to HKCmdInfoList.
            sendHKList = new ObservableCollection<HKCmdInfo>(DataModel.HKCmdInfoList.Where(p => p.IsChecked));
            Messenger.Default.Send<ObservableCollection<HKCmdInfo>>(sendHKList, ControlName);
        }
        /// <summary>
        /// Same guard and filtering as HKReportCmd; only the message token differs.
        /// </summary>
        public void InitHKReportCmd()
        {
            if (DataModel == null || DataModel.HKCmdInfoList == null || DataModel.HKCmdInfoList.Count <= 0 || DataModel.HKCmdInfoList.FirstOrDefault(p => p.IsChecked) == null)
            {
                Messenger.Default.Send<string>(SingletonInfo.GetInstance().globalresdic["Msg_CmdIsNull"].ToString(), GlobalMessageCmd.SendCommonMessageShow);
                return;
            }
            sendHKList = new ObservableCollection<HKCmdInfo>(DataModel.HKCmdInfoList.Where(p => p.IsChecked));
            Messenger.Default.Send<ObservableCollection<HKCmdInfo>>(sendHKList, "InitHKReportCmd");
        }
        RelayCommand hkReportCommand;
        public RelayCommand HKReportCommand
        {
            // While no command has been assigned through the setter, each get builds a new
            // RelayCommand over HKReportCmd; the backing field is filled only by the setter.
            get { return hkReportCommand == null ? new RelayCommand(HKReportCmd) : hkReportCommand; }
            set { hkReportCommand = value; }
        }
        RelayCommand hkCleanCommand;
        public RelayCommand HKCleanCommand
        {
            // Same pattern as HKReportCommand, wrapping HKCleanCmd.
            get { return hkCleanCommand == null ? new RelayCommand(HKCleanCmd) : hkCleanCommand; }
            set { hkCleanCommand = value; }
        }
        RelayCommand hkAddCommand;
        public RelayCommand HKAddCommand
        {
            // Same pattern as HKReportCommand, wrapping HKAddCmd.
            get { return hkAddCommand == null ? new RelayCommand(HKAddCmd) : hkAddCommand; }
            set { hkAddCommand = value; }
        }
    }
}
