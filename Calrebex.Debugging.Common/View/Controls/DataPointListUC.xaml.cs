/*
 * Builds and serves a list of data point entries for one named instance of this control. A DpModel
 * arriving on the messenger under the control's Name is turned into DataPointListItem rows in the
 * view model's DPModel.DpCmdList. Each row shows a combo box of allowed values or a text box,
 * depending on its declared type. Large numeric ranges are shown one page at a time, and a range
 * message moves to the next page. A cache request message causes the current rows to be encoded as
 * byte frames and sent back under the Name plus a reply suffix. All handlers share DpCmdList, so a
 * DpModel has to be received before the other handlers have rows to act on.
 */
using CommonTools;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.ViewModel;

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// DataPointListUC.xaml 的交互逻辑
    /// </summary>
    public partial class DataPointListUC : CommonTools.UserControlCustom
    {
        public DataPointListUC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Int模式下，单次最多显示的值个数
        /// </summary>
        private int everyMaxShow = 1000;

        private void UserControlCustom_Loaded(object sender, RoutedEventArgs e)
        {
            // All messenger registrations happen in InitControl, which is handed to LoadControl
            // rather than being called from the constructor.
            LoadControl(InitControl);
        }

        private void InitControl()
        {
            // Using the control's Name as the token means each instance only receives the DpModel
            // addressed to it.
            Messenger.Default.Register<DpModel>(this, this.Name, msg => InitDpInfo(msg));

            // This token is a fixed string rather than one built from Name, so every instance
            // registered here receives each range request.
            Messenger.Default.Register<DataPointListItem>(this, "SendDataPointListRang",
              msg => ShowRangValue(msg));

            // A reply goes out on Name plus SendDpCacheEndPart, which pairs it with this request
            // token.
            Messenger.Default.Register<List<int>>(this, this.Name + GlobalMessageCmd.GetDpCacheEndPart,
                msg => SendDpInfo(msg));

            Messenger.Default.Register<LanguageType>(this, GlobalMessageCmd.LanguageChangeCmd, type => ChangeLanguage(type));
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="type"></param>
        private void ChangeLanguage(LanguageType type)
        {
            // Rebuilds each progress label from the new language's prefix and the old numeric
            // tail, so the percentage survives a language switch.
            var vmdl = this.DataContext as DataPointListViewModel;
            if (vmdl.DPModel.DpCmdList == null || vmdl.DPModel.DpCmdList.Count == 0)
            { return; }

            int commaLocation = 0;//“，”或者“：”的下标
            foreach (var item in vmdl.DPModel.DpCmdList)
            {
                if (string.IsNullOrEmpty(item.ShowPercentage))
                { continue; }
                //获取切换语言前的“进度”部分
                commaLocation = item.ShowPercentage.LastIndexOf("：");
                if (commaLocation < 0)
                {
                    commaLocation = item.ShowPercentage.LastIndexOf(":");
                }
                if (commaLocation < 0) { continue; }
                item.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + item.ShowPercentage.Substring(commaLocation + 1);
            }
        }

        /// <summary>
        /// 获取Dp的值，并发送出去
        /// </summary>
        /// <param name="msg">指定发送的Dp编号集合，如果为null,则缓存中所有编号都发送</param>
        private void SendDpInfo(List<int> msg)
        {
            // Runs on the UI thread because the handler reads the view model's bound collection.
            this.Dispatcher.Invoke(new Action(() =>
            {
                var vmdl = this.DataContext as DataPointListViewModel;
                List<byte[]> dpList = new List<byte[]>();
                // A null or empty id list means every row is encoded.
                if (msg == null || msg.Count <= 0)
                {
                    vmdl.DPModel.DpCmdList.Cast<DataPointListItem>().ToList().ForEach(p => GetDpValue(p, dpList));
                }
                else
                {
                    // Frames follow the order of DpCmdList, not the order of the requested ids.
                    // Ids with no matching row are ignored.
                    vmdl.DPModel.DpCmdList.Cast<DataPointListItem>().ToList().ForEach(p =>
                    {
                        if (msg.IndexOf(p.DpItem.Id) == -1)
                        { return; }
                        GetDpValue(p, dpList);
                    });
                }
                // Sent even when the list is empty, so the requester always gets a reply.
                Messenger.Default.Send(dpList, this.Name + GlobalMessageCmd.SendDpCacheEndPart);
            }));
        }

        /// <summary>
        /// 获取Dp指定编号的信息，并加入列表中
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dpList"></param>
        private void GetDpValue(DataPointListItem item, List<byte[]> dpList)
        {
            // Each frame is built as [id byte][type byte][length high][length low][payload]. An
            // early return discards the partly built frame, so that row contributes nothing.
            List<byte> list = new List<byte>();
            try
            {
                // An id is written as a single byte.
                list.Add((byte)item.DpItem.Id);
                if (item.DpItem.Type == "obj")
                {
                    switch (item.DpItem.Property.Type)
                    {
                        case "bool":
                            list.Add((byte)(Int32)AGDPDataType.BOOL);
                            list.Add((byte)(0));
                            list.Add((byte)(1));
                            // bool and enum payloads are one byte holding the selected Key. For
                            // enum the Key is the option's index in Range.
                            list.Add((byte)(item.DpValue.Key));
                            break;
                        case "enum":
                            list.Add((byte)(Int32)AGDPDataType.ENUM);
                            list.Add((byte)(0));
                            list.Add((byte)(1));
                            list.Add((byte)(item.DpValue.Key));
                            break;
                        case "value":
                            list.Add((byte)(Int32)AGDPDataType.VALUE);
                            list.Add((byte)(0));
                            // The value payload is always four bytes, produced from the selected
                            // Key by Function.Int32toByte.
                            list.Add((byte)(4));
                            list.AddRange(Function.Int32toByte(item.DpValue.Key));
                            break;
                        case "bitmap":
                            list.Add((byte)(Int32)AGDPDataType.BITMAP);
                            list.Add((byte)(0));
                            list.Add((byte)(1));
                            // A bitmap row with no text is skipped. Otherwise only the first byte
                            // of the parsed hex text is sent.
                            if (string.IsNullOrEmpty(item.DpText))
                            { return; }
                            list.Add(Function.HexStringToBytes(item.DpText)[0]);
                            break;
                        case "string":
                            if (string.IsNullOrEmpty(item.DpText))
                            { return; }
                            list.Add((byte)(Int32)AGDPDataType.STRING);
                            var valueBufferTemp = System.Text.Encoding.UTF8.GetBytes(item.DpText);
                            // The UTF-8 byte count is split into high and low bytes. For example,
                            // 300 bytes gives 0x01, 0x2C.
                            list.Add((byte)((valueBufferTemp.Length / 256)));
                            list.Add((byte)((valueBufferTemp.Length % 256)));
                            list.AddRange(valueBufferTemp);
                            break;
                    }
                }
                else if (item.DpItem.Type == "raw")
                {
                    if (string.IsNullOrEmpty(item.DpText))
                    { return; }
                    //去除换行符和空格
                    var dpText = Regex.Replace(item.DpText, @"\s", "");
                    var dpArray = Function.HexStringToBytes(dpText);
                    list.Add((byte)(AGDPDataType.RAW));
                    // On a little-endian machine, GetBytes(300) is 2C 01 00 00. Reversed it
                    // becomes 00 00 01 2C, and the loop from index 2 keeps 01 2C, a two-byte
                    // big-endian length.
                    var lengthByte = BitConverter.GetBytes(dpArray.Length);
                    Array.Reverse(lengthByte);
                    for (int j = 2; j < lengthByte.Length; j++)
                    {
                        list.Add(lengthByte[j]);
                    }
                    list.AddRange(dpArray);
                }
                // A row whose type is neither obj nor raw, or an obj row with an unlisted property
                // type, still adds a frame holding only the id byte.
                dpList.Add(list.ToArray());
            }
            catch (Exception ex)
            {
                // Any failure while encoding is logged and shown to the user, and that row is left
                // out of the result.
                GlobalParas.Log.Error("DP列表控件-获取DP：" + item.DpCmdName + "的值失败：" + ex.Message);
                Messenger.Default.Send<string>(ex.Message, GlobalMessageCmd.SendCommonMessageShow);
            }
        }

        /// <summary>
        /// 初始化Dp指令信息
        /// </summary>
        /// <param name="model"></param>
        private void InitDpInfo(DpModel model)
        {
            var vmdl = this.DataContext as DataPointListViewModel;
            // Clearing keeps the same collection instance when one exists, so bindings to it stay
            // attached.
            if (vmdl.DPModel.DpCmdList == null)
            {
                vmdl.DPModel.DpCmdList = new ObservableCollection<DataPointListItem>();
            }
            else
            {
                vmdl.DPModel.DpCmdList.Clear();
            }
            int index = 0;
            // A null Dp_Data leaves the list empty.
            model.Dp_Data?.ForEach((p) =>
            {
                DataPointListItem comboBoxItem = null;
                if (p.Type == "obj")
                {
                    switch (p.Property.Type)
                    {
                        case "bool":
                            comboBoxItem = TypeBool();
                            break;
                        case "value":
                            comboBoxItem = TypeValue(p);
                            break;
                        case "enum":
                            comboBoxItem = TypeEnum(p);
                            break;
                        case "bitmap":
                            comboBoxItem = TypeBitMap(); 
                            break;
                        case "string":
                            comboBoxItem = TypeString();
                            break;
                    }
                }
                else if (p.Type == "raw")
                {
                    comboBoxItem = new DataPointListItem();
                    comboBoxItem.IsTextBox = true;
                }
                // The builders return null when required property data is missing, and such
                // entries are skipped.
                if (comboBoxItem != null)
                {
                    comboBoxItem.DpItem = p;
                   
                    // The index is one-based and counts only rows actually added, so numbering has
                    // no gaps.
                    comboBoxItem.DpIndex = (++index).ToString();
                    comboBoxItem.DpCmdName = p.Name;
                    vmdl.DPModel.DpCmdList.Add(comboBoxItem);
                }
            });
        }

        /// <summary>
        /// 查看具体的数值范围
        /// </summary>
        /// <param name="msg"></param>
        private void ShowRangValue(DataPointListItem msg)
        {
            // Pages are located from the last entry currently shown, so DpValueList must not be
            // empty.
            var currentV = msg.DpValueList[msg.DpValueList.Count - 1].Key;
            msg.DpValueList.Clear();
            // When the last shown value is already Max, paging wraps back to the first page
            // starting at Min.
            if (currentV == msg.MaxValue)
            {
                for (int i = 0; i < everyMaxShow; i++)
                {
                    currentV = msg.MinValue + i * msg.StepValue;
                    ComboBoxInfoModel<int> range = new ComboBoxInfoModel<int>();
                    range.Key = (int)currentV;
                    range.DisplayName = currentV.ToString() + msg.UnitValue;
                    msg.DpValueList.Add(range);
                }
                // After the wrap loop, currentV is Min + 999 * Step, so the label shows where the
                // first page ends.
                msg.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)((double)(currentV - msg.MinValue) / (msg.MaxValue - msg.MinValue) * 100)).ToString() + "%";
                if (msg.DpValueList.Count > 0)
                {
                    msg.DpValue = msg.DpValueList[0];
                }
                return;
            }
            // Continues from the last shown value. For example, with Min 0, Max 5000 and Step 1, a
            // page ending at 999 is followed by 1000 to 1999, labelled 39%. Values are clamped to
            // Max and the page stops there.
            for (int i = 0; i < everyMaxShow; i++)
            {
                currentV += msg.StepValue;
                if (currentV > msg.MaxValue)
                {
                    currentV = msg.MaxValue;
                }
                ComboBoxInfoModel<int> rang = new ComboBoxInfoModel<int>();
                rang.Key = (int)currentV;
                rang.DisplayName = currentV.ToString() + msg.UnitValue;
                msg.DpValueList.Add(rang);
                if (currentV == msg.MaxValue)
                {
                    break;
                }
            }
            // The selection is reset to the first entry of the new page.
            if (msg.DpValueList.Count > 0)
            {
                msg.DpValue = msg.DpValueList[0];
            }
            msg.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)((double)(currentV - msg.MinValue) / (msg.MaxValue - msg.MinValue) * 100)).ToString() + "%";
        }

        /// <summary>
        /// 生成Bool类型信息
        /// </summary>
        /// <returns></returns>
        private DataPointListItem TypeBool()
        {
            // Offers On (Key 1) and Off (Key 0), with On selected by default.
            var model = new DataPointListItem();
            model.DpValueList = new ObservableCollection<ComboBoxInfoModel<int>>();
            model.IsComboBox = true;
            var info = new ComboBoxInfoModel<int>();
            info.Key = 1;
            info.DisplayName = "On";
            var info1 = new ComboBoxInfoModel<int>();
            info1.Key = 0;
            info1.DisplayName = "Off";
            model.DpValueList.Add(info);
            model.DpValueList.Add(info1);
            model.DpValue = info;
            return model;
        }

        /// <summary>
        /// 生成Value类型信息的下拉选择数据
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        private DataPointListItem TypeValue(DpDataItem dp)
        {
            // Returning null makes InitDpInfo skip this data point.
            if (dp.Property == null)
            { return null; }
            var model = new DataPointListItem();
            model.DpValueList = new ObservableCollection<ComboBoxInfoModel<int>>();
            model.IsComboBox = true;
            model.IsShowPercentage = false;
            model.MaxValue = dp.Property.Max;
            model.MinValue = dp.Property.Min;
            model.StepValue = dp.Property.Step;
            model.UnitValue = dp.Property.Unit;
            // For example, Min 0, Max 5000 and Step 1 gives 5000 > 1000, so only 0 to 999 are
            // listed. The label reads (999 - 0) / 5000 * 100 = 19.98, truncated to 19%.
            if ((dp.Property.Max - dp.Property.Min) / dp.Property.Step > everyMaxShow)
            {
                // The percentage label is only enabled when the range is paged.
                model.IsShowPercentage = true;
                double currentV = 0;
                for (int i = 0; i < everyMaxShow; i++)
                {
                    currentV = dp.Property.Min + i * dp.Property.Step;
                    ComboBoxInfoModel<int> range = new ComboBoxInfoModel<int>();
                    range.Key = (int)currentV;
                    range.DisplayName = currentV.ToString() + dp.Property.Unit;
                    model.DpValueList.Add(range);
                }
                model.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)((currentV - dp.Property.Min) / (dp.Property.Max - dp.Property.Min) * 100)).ToString() + "%";
            }
            else
            {
                // A small range is listed in full, Max included when reachable. For example, Min
                // 0, Max 10 and Step 2 gives 0, 2, 4, 6, 8 and 10.
                for (int i = dp.Property.Min; i <= dp.Property.Max; i += dp.Property.Step)
                {
                    ComboBoxInfoModel<int> range = new ComboBoxInfoModel<int>();
                    range.Key = i;
                    range.DisplayName = i.ToString() + dp.Property.Unit;
                    model.DpValueList.Add(range);
                }
            }
            if (model.DpValueList.Count > 0)
            {
                model.DpValue = model.DpValueList[0];
            }
            return model;
        }

        /// <summary>
        /// 生成Enum类型信息
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        private DataPointListItem TypeEnum(DpDataItem dp)
        {
            // Without a Range list there are no options, so the data point is skipped.
            if (dp.Property.Range == null)
            { return null; }
            var model = new DataPointListItem();
            model.DpValueList = new ObservableCollection<ComboBoxInfoModel<int>>();
            model.IsComboBox = true;
            for (int i = 0; i < dp.Property.Range.Count; i++)
            {
                ComboBoxInfoModel<int> range = new ComboBoxInfoModel<int>();
                // The option's position in Range becomes its Key, which is the byte GetDpValue
                // sends.
                range.Key = i;
                range.DisplayName = dp.Property.Range[i];
                model.DpValueList.Add(range);
            }
            if (model.DpValueList.Count > 0)
            {
                model.DpValue = model.DpValueList[0];
            }
            return model;
        }
        /// <summary>
        /// Bitmap input is free text. GetDpValue parses it as hex and uses only the first byte.
        /// </summary>
        private DataPointListItem TypeBitMap()
        {
            var model = new DataPointListItem();
            model.IsTextBox = true;
            return model;
        }
        /// <summary>
        /// String input is free text. GetDpValue sends it UTF-8 encoded with a two-byte length and
        /// skips the row when the text is empty.
        /// </summary>
        private DataPointListItem TypeString()
        {
            var model = new DataPointListItem();
            model.IsTextBox = true;
            return model;
        }
    }
}
