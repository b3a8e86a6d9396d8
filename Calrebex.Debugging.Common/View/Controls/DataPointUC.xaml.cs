/*
 * Hosts a data-point command picker bound to a DataPointViewModel and filled by MVVM Light
 * Messenger messages whose tokens start with the control's Name. On Loaded, InitControl takes the
 * view model from DataContext and subscribes. Incoming DpModel messages go to InitDpInfo, which
 * fills DpCmdList. Picking a command in DpCmdComboBox_SelectionChanged builds PropertyList and
 * sets which inputs are visible. Sub-device messages keep dpCacheList and DevIdList in step, and
 * selecting a device reloads its commands. DpUseType and IsDown decide which extra fields are
 * shown, and status choices are sent back through Messenger.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Ink;
using Calrebex.Debugging.Common.ViewModel;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Enum.BLE;
using Calrebex.Debugging.Common.Help;
using System.Data;
using Calrebex.Debugging.Common.Enum.WiFi;

namespace Calrebex.Debugging.Common.View.Controls
{
    /// <summary>
    /// DataPointUC.xaml 的交互逻辑
    /// </summary>
    public partial class DataPointUC : UserControlCustom
    {
        /// <summary>
        /// Assigned only in InitControl; every handler below reads it without a null check, so they
        /// rely on Loaded having run first.
        /// </summary>
        private DataPointViewModel dataPointVM = null;

        /// <summary>
        /// WPF runs the callback only when the value actually changes, so leaving it at Default
        /// never runs it.
        /// </summary>
        public static readonly DependencyProperty DpUseTypeProperty =
        DependencyProperty.Register("DpUseType", typeof(DpUseType), typeof(DataPointUC), new PropertyMetadata(DpUseType.Default, DpUseTypePropertyChangedCallback));

        public DpUseType DpUseType
        {
            get { return (DpUseType)GetValue(DpUseTypeProperty); }
            set { SetValue(DpUseTypeProperty, value); }
        }

        /// <summary>
        /// Does nothing if DataContext is not yet a DataPointViewModel, so the visibility set here
        /// depends on the binding already being in place when the value is set. The branches only
        /// set visibilities; they do not hide elements that an earlier value made visible.
        /// </summary>
        private static void DpUseTypePropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var uc = sender as DataPointUC;
            if (uc == null) return;
            var vm = uc.DataContext as DataPointViewModel;
            if (vm == null) return;
            // Default leaves the XAML visibilities as they are and skips SetSelectType.
            if (uc.DpUseType == DpUseType.Default) return;
            // These three are shown for every non-default type; the branches below then add a
            // type-specific time box, while NB and WiFiCommon hide some of them again.
            uc.DpTypeBlock.Visibility = Visibility.Visible;
            uc.DpTypeBox.Visibility = Visibility.Visible;
            uc.TimeTypeBlock.Visibility = Visibility.Visible;
            if (uc.DpUseType == DpUseType.ZigBeeApartmentDoorLock)
            {
                uc.TimeTypeBox.Visibility = Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.WiFiDoorLock)
            {
                uc.WiFiDoorLockTimeTypeBox.Visibility = Visibility.Visible;
                uc.ReportTypeBlock.Visibility = Visibility.Visible;
                uc.ReportTypeBox.Visibility = Visibility.Visible;
                uc.txtTime.Visibility = Visibility.Visible;
                uc.dtTime.Visibility= Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.BleDoorLock)
            {
                uc.BleDoorLockTimeTypeBox.Visibility = Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.BleSinglePoint)
            {
                uc.BleDoorLockTimeTypeBox.Visibility = Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.WiFiLowPower)
            {
                uc.WiFiLowPowerTimeTypeBox.Visibility = Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.NB)
            {
                // NB hides the time label shown just above and adds no time box.
                uc.TimeTypeBlock.Visibility = Visibility.Hidden;
            }
            else if (uc.DpUseType == DpUseType.Gateway)
            {
                uc.GatewayTimeTypeBox.Visibility = Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.ZigBeeDoorLock)
            {
                uc.TimeTypeBox.Visibility = Visibility.Visible;
            }
            else if (uc.DpUseType == DpUseType.WiFiCommon)
            {
                //标准wifi需要展示variable信息
                uc.txtSourceType.Visibility = Visibility.Visible;
                uc.cmbSourceType.Visibility = Visibility.Visible;
                // WiFiCommon shows the source-type pair instead and hides the DP type and time
                // labels that were made visible above.
                uc.DpTypeBlock.Visibility = Visibility.Hidden;
                uc.DpTypeBox.Visibility = Visibility.Hidden;
                uc.TimeTypeBlock.Visibility = Visibility.Hidden;
            }

            // Runs after the visibilities are set and passes the use type and the current DPModel
            // to the view model.
            vm.SetSelectType(uc.DpUseType,vm.DPModel);
        }

        /// <summary>
        /// IsDown picks send mode over report mode. It also filters the commands in InitDpInfo and
        /// turns off the door-lock status fields in the selection handler. The callback only acts
        /// when the value becomes true; setting it back to false does not restore ReportBtn.
        /// </summary>
        public static readonly DependencyProperty IsDownProperty =DependencyProperty.Register("IsDown", typeof(bool), typeof(DataPointUC), new PropertyMetadata(false, IsDownPropertyChangedCallback));
        public bool IsDown
        {
            get { return (bool)GetValue(IsDownProperty); }
            set { SetValue(IsDownProperty, value); }
        }

        private static void IsDownPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var uc = sender as DataPointUC;
            if (uc == null) return;
            if (uc.IsDown)
            {
                uc.ReportBtn.Visibility= Visibility.Hidden;
                uc.DownBtn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sub-device data points keyed by SubId, kept in the same order as DPModel.DevIdList. Both
        /// get inserts at index 0 in InitDevIdList, and both are trimmed the same way in
        /// InitSubDevIdList, which keeps a leading "0000" entry.
        /// </summary>
        private List<SubDevTempDpModel> dpCacheList = new List<SubDevTempDpModel>();

        public DataPointUC()
        {
            InitializeComponent();
        }

        private void DpUC_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(InitControl);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            dataPointVM = this.DataContext as DataPointViewModel;
            // The Name is also the messaging token in Register, so it has to match what senders
            // use.
            dataPointVM.ControlName = this.Name;
            // Resets the percentage text to the resource prefix plus "0%" until TypeValue
            // recomputes it.
            dataPointVM.DPModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + "0%";
            Register();

            //网关面板区分子设备
            if (this.Name.ToLower().IndexOf("gateway") == 0)
            {
                DevIdBlock.Visibility = Visibility.Visible;
                DevIdBox.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 订阅消息
        /// </summary>
        private void Register()
        {
            // Four subscriptions with this control as recipient. The command set uses the bare
            // Name. A single sub-device and the full sub-device list share Name+DpMsgDevEndPart
            // and are told apart by message type. Deletions use Name+DpDelMsgEndPart.
            Messenger.Default.Register<DpModel>(this, this.Name, msg => InitDpInfo(msg));
            Messenger.Default.Register<SubDevTempDpModel>(this, this.Name + GlobalMessageCmd.DpMsgDevEndPart, msg => InitDevIdList(msg));
            Messenger.Default.Register<List<SubDevTempDpModel>>(this, this.Name + GlobalMessageCmd.DpMsgDevEndPart, msg => InitSubDevIdList(msg));
            Messenger.Default.Register<DPCmdInfo>(this, this.Name + GlobalMessageCmd.DpDelMsgEndPart, msg => DelDpInfo(msg));
        }

        /// <summary>
        /// 初始化命令合集
        /// </summary>
        /// <param name="model">网关上传子设备上下线消息展示dp</param>
        private void InitDpInfo(DpModel model)
        {
            // Clears the lists and text before the null check, so a null model leaves the control
            // empty. InitSubDevIdList relies on this when no device is left.
            dataPointVM.DPModel.DpCmdList.Clear();
            dataPointVM.DPModel.DPCmdInfoList.Clear();
            dataPointVM.DPModel.TxtCmd = "";

            // Works on Function.Clone's result rather than on the message object itself.
            DpModel msg = model == null ? null : Function.Clone(model);
            if (msg == null)
            {
                GlobalParas.Log.Warn("装载上报控件数据时，数据为空");
                return;
            }

            // In send mode it keeps Mode DpAll or DpOnlyDown; otherwise it keeps DpAll or
            // DpOnlyReport. A null Dp_Data gives a null list, so DpCmdList stays empty.
            var dpCmdList = IsDown ? msg.Dp_Data?.Where(p => p.Mode == GlobalParas.DpAll || p.Mode == GlobalParas.DpOnlyDown).ToList() : msg.Dp_Data?.Where(p => p.Mode == GlobalParas.DpAll || p.Mode == GlobalParas.DpOnlyReport).ToList();
            // Keys are positions in the filtered order: 0, 1, 2, and so on.
            int i = 0;
            dpCmdList?.ForEach(p =>
            {
                ComboboxInfoModel_DP cmb = new ComboboxInfoModel_DP() { Key = i, Text = p.Name,DataItem = p };
                dataPointVM.DPModel.DpCmdList.Add(cmb);
                i++;
            });

            //设置dp命令列表的默认项
            if (dataPointVM.DPModel.DpCmdList.Count > 0)
            {
                dataPointVM.DPModel.DpCmd = dataPointVM.DPModel.DpCmdList[0];
            }
            
        }

        /// <summary>
        /// Handles one sub-device update. A known SubId keeps its old Pro_Key as pid and takes the
        /// new data point. A new SubId is put at the front of both DevIdList and dpCacheList. It
        /// then calls InitSubDevIdList with a null list, so that method only reselects and reloads
        /// when the product key differs. For example, if cached "A1" had Pro_Key "p1" and the
        /// update also has "p1", no reload happens while A1 is selected.
        /// </summary>
        private void InitDevIdList(SubDevTempDpModel model)
        {
            var item = dpCacheList.FirstOrDefault(p=>p.SubId==model.SubId);
            var pid = "";
            if (item!=null)
            {
                pid = item.DataPoint?.Pro_Key;
                item.DataPoint = model.DataPoint == null ? null : Function.Clone(model.DataPoint);
            } else
            {
                var temp = new SubDevTempDpModel() { SubId = model.SubId };
                temp.DataPoint = model.DataPoint == null ? null : Function.Clone(model.DataPoint);
                ComboBoxInfoModel<string> cmb = new ComboBoxInfoModel<string>();
                cmb.Key = model.SubId;
                cmb.DisplayName = model.SubId;
                dataPointVM.DPModel.DevIdList.Insert(0, cmb);
                dpCacheList.Insert(0, temp);
                    
            }
            InitSubDevIdList(null, pid);

        }

        /// <summary>
        /// 更新devList
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pid"></param>
        private void InitSubDevIdList(List<SubDevTempDpModel> list, string pid = "")
        {
            // The current selection key, or "" when nothing is selected, used to restore the
            // selection after rebuilding.
            string devIdKey = dataPointVM.DPModel.DevId?.Key ?? "";
            // For a full list, this reads the selected device's Pro_Key from the cache before the
            // cache is trimmed. For a single update it is the pid passed in, which is "" for a new
            // device.
            var prdKey = list!=null?dpCacheList.FirstOrDefault(p => p.SubId == devIdKey)?.DataPoint?.Pro_Key??"":pid;

            // A full list replaces everything except a leading "0000" entry, which survives in
            // both collections. Each list item is then appended with a cloned data point.
            if (list != null)
            {
                if (dpCacheList.Count>0)
                {
                    if (dpCacheList[0].SubId != "0000")
                    {
                        dpCacheList.Clear();
                    }
                    else
                    {
                        if (dpCacheList.Count>1)
                        {
                            dpCacheList.RemoveRange(1, dpCacheList.Count - 1);
                        }
                    }
                }

                if (dataPointVM.DPModel.DevIdList.Count>0)
                {
                    if (dataPointVM.DPModel.DevIdList[0].Key != "0000")
                    {
                        dataPointVM.DPModel.DevIdList.Clear();
                    }
                    else
                    {
                        if (dataPointVM.DPModel.DevIdList.Count>1)
                        {
                            // Removes from the end down to index 1, so only the "0000" entry at
                            // index 0 stays.
                            for (int i = dataPointVM.DPModel.DevIdList.Count-1; i >0; i--)
                            {
                                dataPointVM.DPModel.DevIdList.RemoveAt(i);
                            }
                        }
                    }
                }

                list.ForEach(p =>
                {
                    ComboBoxInfoModel<string> cmb = new ComboBoxInfoModel<string>();
                    cmb.Key = p.SubId;
                    cmb.DisplayName = p.SubId;
                    dataPointVM.DPModel.DevIdList.Add(cmb);
                    var temp = new SubDevTempDpModel() { SubId = p.SubId };
                    temp.DataPoint = p.DataPoint == null ? null : Function.Clone(p.DataPoint);
                    dpCacheList.Add(temp);
                });
            }
            
            // Reselects the previous key if it is still present; otherwise it takes the first
            // item, or null when the list is empty.
            dataPointVM.DPModel.DevId = dataPointVM.DPModel.DevIdList.FirstOrDefault(p => p.Key == devIdKey)??(dataPointVM.DPModel.DevIdList.Count > 0 ? dataPointVM.DPModel.DevIdList[0] : null);
            if (dataPointVM.DPModel.DevId == null)
            {
                InitDpInfo(null);
                return;
            }

            // A selected device other than "0000" that has no cached data point falls back to the
            // first DevIdList item.
            if (dataPointVM.DPModel.DevId.Key!="0000"&&dpCacheList.FindIndex(p=>p.SubId==dataPointVM.DPModel.DevId.Key && p.DataPoint!=null)==-1)
            {
                dataPointVM.DPModel.DevId = dataPointVM.DPModel.DevIdList[0];
            }

            // Reloads commands only when no cache entry for the selected key has a data point with
            // the remembered Pro_Key. For example, if "B2" was selected with Pro_Key "x" and the
            // new list gives B2 "x", nothing reloads; with "y", B2's data point is loaded. First
            // requires the selected key to exist in dpCacheList.
            if (dpCacheList.FindIndex(p=>p.SubId== dataPointVM.DPModel.DevId.Key && p.DataPoint!=null&&p.DataPoint.Pro_Key== prdKey) == -1)
            {
                InitDpInfo(dpCacheList.First(p=>p.SubId== dataPointVM.DPModel.DevId.Key).DataPoint);
            }
        }


        /// <summary>
        /// 从控件中删除指定命令
        /// </summary>
        /// <param name="dpInfo"></param>
        private void DelDpInfo(DPCmdInfo dpInfo)
        {
            // Removes the entry and shifts the Index of every later entry down by one. For
            // example, with Index values 0, 1, 2 and the middle one deleted, the former 2 becomes
            // 1 and the numbering stays contiguous.
            var index = dataPointVM.DPModel.DPCmdInfoList.IndexOf(dpInfo);
            dataPointVM.DPModel.DPCmdInfoList.Remove(dpInfo);
            for (int i = index; i < dataPointVM.DPModel.DPCmdInfoList.Count; i++)
            {
                dataPointVM.DPModel.DPCmdInfoList[i].Index = --dataPointVM.DPModel.DPCmdInfoList[i].Index;
            }
        }

        /// <summary>
        /// 点选整行
        /// </summary>
        private void DpDataGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Continues whenever the left button is not held at the time of this mouse-up.
            if (e.LeftButton != MouseButtonState.Released) return;

            DataGrid dg = sender as DataGrid;
            Point pt = e.GetPosition(dg);
            IInputElement o = dg.InputHitTest(pt);
            DependencyObject d = o as DependencyObject;
            // Walks up the visual tree from the hit element until it reaches the DataGridRow that
            // holds it.
            while (d != null)
            {
                if (d is DataGridRow)
                {
                    DataGridRow rowContainer = d as DataGridRow;
                    DPCmdInfo dpData = rowContainer.DataContext as DPCmdInfo;
                    // Toggles from the row's checked state, not from its current selection. An
                    // unchecked row becomes selected and checked, and a second click clears both.
                    rowContainer.IsSelected = !dpData.IsChecked;
                    dpData.IsChecked = rowContainer.IsSelected;
                    return;
                }
                d = VisualTreeHelper.GetParent(d);
            }
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        private void DpCmdComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // PropertyList is cleared first so entries from the previous command never mix with
            // the new ones. A DataItem.Type other than "obj" or "raw" leaves the visibilities as
            // they were.
            dataPointVM.DPModel.PropertyList.Clear();
            if (dataPointVM.DPModel.DpCmd == null) return;
            if (dataPointVM.DPModel.DpCmd.DataItem.Type == "obj")
            {
                ProCmb.Visibility = Visibility.Visible;
                TextBox.Visibility = Visibility.Hidden;
                DescTextBox.Visibility = Visibility.Hidden;
                ShowPercBtn.Visibility = Visibility.Hidden;

                // A property type not listed here leaves ProCmb visible with an empty list.
                switch (dataPointVM.DPModel.DpCmd.DataItem.Property.Type)
                {
                    case "bool":
                        TypeBool();
                        break;
                    case "value":
                        TypeValue();
                        break;
                    case "enum":
                        TypeEnum();
                        break;
                    case "bitmap":
                        ProCmb.Visibility = Visibility.Hidden;
                        TextBox.Visibility = Visibility.Visible;
                        DescTextBox.Visibility = Visibility.Visible;
                        TypeLabel();
                        break;
                    case "string":
                        ProCmb.Visibility = Visibility.Hidden;
                        TextBox.Visibility = Visibility.Visible;
                        TypeString();
                        break;
                }
            }
            else if (dataPointVM.DPModel.DpCmd.DataItem.Type == "raw")
            {
                ProCmb.Visibility = Visibility.Hidden;
                TextBox.Visibility = Visibility.Visible;
                ShowPercBtn.Visibility = Visibility.Hidden;
                DescTextBox.Visibility = Visibility.Visible;
                TypeRaw();
            }

            // In BLE door-lock report mode, the return-status pair is shown only while the command
            // Id is 61. The WiFi door-lock block below does the same for Id 50.
            if (this.DpUseType == DpUseType.BleDoorLock && !IsDown)
            {
                if (dataPointVM.DPModel.DpCmd.DataItem.Id == 61)
                {
                    this.ReturnStatusBlock.Visibility = Visibility.Visible;
                    this.ReturnStatusBox.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ReturnStatusBlock.Visibility = Visibility.Hidden;
                    this.ReturnStatusBox.Visibility = Visibility.Hidden;
                }

            }

            if (this.DpUseType == DpUseType.WiFiDoorLock && !IsDown)
            {
                if (dataPointVM.DPModel.DpCmd.DataItem.Id == 50)
                {
                    this.WiFiRetStatusBlock.Visibility = Visibility.Visible;
                    this.WiFiRetStatusBox.Visibility = Visibility.Visible;
                }
                else
                {
                    this.WiFiRetStatusBlock.Visibility = Visibility.Hidden;
                    this.WiFiRetStatusBox.Visibility = Visibility.Hidden;
                }

            }

        }

        /// <summary>
        /// 加载Bool型命令
        /// </summary>
        private void TypeBool()
        {
            // Two fixed choices, On with byte 0x01 and Off with byte 0x00, with On selected by
            // default.
            int k = 0;
            ComboboxInfoModel_DP onItem = new ComboboxInfoModel_DP { Key = k++, Text = "On", FunctionCmd = new byte[] { 0x01 } };
            ComboboxInfoModel_DP offItem = new ComboboxInfoModel_DP { Key = k++, Text = "Off", FunctionCmd = new byte[] { 0x00 } };
            dataPointVM.DPModel.PropertyList.Add(onItem);
            dataPointVM.DPModel.PropertyList.Add(offItem);
            dataPointVM.DPModel.Property = dataPointVM.DPModel.PropertyList[0];
        }

        /// <summary>
        /// 加载Value型命令
        /// </summary>
        private void TypeValue()
        {
            // Needs Property to build any items, and selects the first item only when at least one
            // was built.
            int dpKey = 0;
            if (dataPointVM.DPModel.DpCmd.DataItem.Property == null)
                return;

            // Integer step count. For example, Min 0, Max 1000, Step 1 gives 1000; if that is
            // above EveryShowNum, only the first EveryShowNum values are listed and the percentage
            // button appears.
            if ((dataPointVM.DPModel.DpCmd.DataItem.Property.Max - dataPointVM.DPModel.DpCmd.DataItem.Property.Min) / dataPointVM.DPModel.DpCmd.DataItem.Property.Step > dataPointVM.EveryShowNum)
            {
                ShowPercBtn.Visibility = Visibility.Visible;
                int dpValue = 0;
                for (int i = 0; i < dataPointVM.EveryShowNum; i++)
                {
                    dpValue = dataPointVM.DPModel.DpCmd.DataItem.Property.Min + i * dataPointVM.DPModel.DpCmd.DataItem.Property.Step;
                    ComboboxInfoModel_DP item = new ComboboxInfoModel_DP { Key = dpKey++, Text = dpValue.ToString() + dataPointVM.DPModel.DpCmd.DataItem.Property.Unit, FunctionCmd = BitConverter.GetBytes(dpValue) };
                    // BitConverter gives the int's four bytes in machine order. On a little-endian
                    // machine, 300 gives 2C 01 00 00, and reversing it gives big-endian 00 00 01
                    // 2C.
                    Array.Reverse(item.FunctionCmd);
                    dataPointVM.DPModel.PropertyList.Add(item);
                }

                // Shows how far through the range the last listed value is. For example, with
                // EveryShowNum 100, the last value is 99, and 99/1000*100 = 9.9 truncates to "9%".
                dataPointVM.DPModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)(((double)(dpValue - dataPointVM.DPModel.DpCmd.DataItem.Property.Min) /
                    ((double)(dataPointVM.DPModel.DpCmd.DataItem.Property.Max - dataPointVM.DPModel.DpCmd.DataItem.Property.Min))) *100)).ToString()+"%";
            }
            else
            {
                // Lists the whole range inclusive. For example, Min 0, Max 10, Step 2 gives 0, 2,
                // 4, 6, 8, 10.
                for (int i = dataPointVM.DPModel.DpCmd.DataItem.Property.Min; i <= dataPointVM.DPModel.DpCmd.DataItem.Property.Max; i = i + dataPointVM.DPModel.DpCmd.DataItem.Property.Step)
                {
                    ComboboxInfoModel_DP item = new ComboboxInfoModel_DP { Key = dpKey++, Text = i.ToString() + dataPointVM.DPModel.DpCmd.DataItem.Property.Unit, FunctionCmd = BitConverter.GetBytes(i) };
                    Array.Reverse(item.FunctionCmd);
                    dataPointVM.DPModel.PropertyList.Add(item);
                }
            }
            
            if (dataPointVM.DPModel.PropertyList.Count > 0)
            {
                dataPointVM.DPModel.Property = dataPointVM.DPModel.PropertyList[0];
            }
        }

        /// <summary>
        /// 加载Enum型命令
        /// </summary>
        private void TypeEnum()
        {
            // Each Range text gets a one-byte value equal to its position: 0, 1, 2, and so on. The
            // byte counter wraps to 0 after 255.
            if (dataPointVM.DPModel.DpCmd.DataItem.Property?.Range != null)
            {
                int k = 0;
                byte v = 0;
                foreach (var item in dataPointVM.DPModel.DpCmd.DataItem.Property.Range)
                {
                    ComboboxInfoModel_DP cmbItem = new ComboboxInfoModel_DP { Key = k++, Text = item, FunctionCmd = new byte[] { v } };
                    dataPointVM.DPModel.PropertyList.Add(cmbItem);
                    ++v;
                }
                dataPointVM.DPModel.Property = dataPointVM.DPModel.PropertyList[0];
            }
        }

        /// <summary>
        /// 加载Label型命令
        /// </summary>
        private void TypeLabel()
        {
            // A bitmap command only clears the text; the user types the value.
            dataPointVM.DPModel.TxtCmd = "";
        }

        /// <summary>
        /// 加载Utf8型命令
        /// </summary>
        private void TypeString()
        {
            // Clears the text, then adds one entry whose Text is that just-cleared value, so the
            // entry is empty and has no FunctionCmd.
            dataPointVM.DPModel.TxtCmd = "";
            if (dataPointVM.DPModel.DpCmd.DataItem != null)
            {
                int k = 0;
                ComboboxInfoModel_DP cmbItem = new ComboboxInfoModel_DP { Key = k++, Text = dataPointVM.DPModel.TxtCmd };
                dataPointVM.DPModel.PropertyList.Add(cmbItem);
            }
        }

        /// <summary>
        /// 加载Raw型命令
        /// </summary>
        private void TypeRaw()
        {
            // Same as TypeString: the text is cleared and one empty entry with no FunctionCmd is
            // added.
            dataPointVM.DPModel.TxtCmd = "";
            if (dataPointVM.DPModel.DpCmd.DataItem != null)
            {
                int k = 0;
                ComboboxInfoModel_DP cmbItem = new ComboboxInfoModel_DP { Key = k++, Text = dataPointVM.DPModel.TxtCmd };
                dataPointVM.DPModel.PropertyList.Add(cmbItem);
            }
        }

        private void DevIdBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataPointVM.DPModel.DevId==null)
            {
                return;
            }

            // Loads the commands cached for the chosen sub-device. If it has no data point, this
            // clears the same lists and text that InitDpInfo clears, without logging.
            var temp = dpCacheList.FirstOrDefault(p => p.SubId == dataPointVM.DPModel.DevId.Key);

            if (temp!=null&&temp.DataPoint!=null)
            {
                InitDpInfo(temp.DataPoint);
            } else
            {
                dataPointVM.DPModel.DpCmdList.Clear();
                dataPointVM.DPModel.DPCmdInfoList.Clear();
                dataPointVM.DPModel.TxtCmd = "";
            }
        }

        /// <summary>
        /// 输入框失去焦点时执行
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            //如果 输入内容为空，则显示hint
            if (string.IsNullOrEmpty(TextBox.Text))
                DescTextBox.Visibility = Visibility.Visible;
            else DescTextBox.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 输入框获得焦点时执行
        /// </summary>  
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DescTextBox.Visibility = Visibility.Hidden;//输入框内的提示文字不显示
        }



        /// <summary>
        /// BLE门锁状态选择框
        /// </summary>
        private void ReturnStatusBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sends the chosen BLE status key under Name+DpMsgEndPart. The WiFi handler below uses
            // the same token with a different message type, so receivers tell them apart by type.
            var retDp61Status = this.dataPointVM?.DPModel.BLEDP61RetStatus;
            if (retDp61Status != null)
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<DoorLockDPStatusType>(retDp61Status.Key, this.Name + GlobalMessageCmd.DpMsgEndPart);
        }

        /// <summary>
        /// WiFi门锁状态选择框
        /// </summary>
        private void WiFiRetStatusBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing is sent until the view model exists and a WiFi status is selected.
            var retDp50Status = this.dataPointVM?.DPModel.WiFiDp50RetStatus;
            if (retDp50Status != null)
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<DoorLockDpStatus>(retDp50Status.Key, this.Name + GlobalMessageCmd.DpMsgEndPart);
        }

    }
}
