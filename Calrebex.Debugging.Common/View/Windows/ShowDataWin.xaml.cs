/*
 * Shows a list of frame records in a DataGrid and lets the user copy one row to the clipboard as
 * text. A right-click over a row stores that row's item in comInfo (serial frame) or zigbeeInfo
 * (ZigBee frame) and opens a one-item context menu. Clicking that item runs CopyRow, which reads
 * the stored item. CopyRow builds the text in the shared showStr buffer and empties it again after
 * each copy.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model.Frame;

namespace Calrebex.Debugging.Common.View.Windows
{
    /// <summary>
    /// 数据显示窗口
    /// </summary>
    public partial class ShowDataWin : Window
    {
        private FrameShowModel<ComFrameModel> comInfo;
        private FrameShowModel<ZigBeeFrameModel> zigbeeInfo;
        /// <summary>
        /// Reused for every copy, so it must be cleared after each use or texts from earlier copies
        /// would pile up.
        /// </summary>
        private StringBuilder showStr = new StringBuilder();
        /// <summary>
        /// Two spaces go after every field, including the last one, so copied text always ends with
        /// this separator.
        /// </summary>
        private readonly string sentenceSeparator = "  ";

        public ShowDataWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示list到datagrid
        /// </summary>
        public void ShowList<T>(List<T> list)
        {
            var count = list.Count;
            // Clearing the source first makes the grid rebind even when the same list object is
            // passed again.
            DataGrid.ItemsSource = null;
            // GetRange returns a new shallow copy, so items added to the caller's list later do
            // not appear until ShowList is called again.
            DataGrid.ItemsSource = list.GetRange(0, count);
        }

        /// <summary>
        /// 给datagrid添加行序列号
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row indexes start at zero, so the header shows one-based numbers: the first row
            // (index 0) is labelled 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// datagrid鼠标右键点击
        /// </summary>
        private void DataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            var p = e.GetPosition(dataGrid);//鼠标点击坐标
            // The hit element is usually a cell part deep inside the row, not the row itself.
            var element = dataGrid.InputHitTest(p);//鼠标点击的控件
            //遍历右键点击的datagrid直到判断是哪一行
            for (var obj = element as DependencyObject; obj != null; obj = VisualTreeHelper.GetParent(obj))
            {
                // If the walk reaches the root without finding a row, as on a header or empty
                // area, no menu opens.
                if (obj is DataGridRow)
                {
                    var row = obj as DataGridRow;
                    // comInfo is overwritten on every row click, so a ZigBee row sets it to null
                    // and CopyRow falls through to zigbeeInfo.
                    comInfo = row.DataContext as FrameShowModel<ComFrameModel>;
                    if (comInfo == null)
                        zigbeeInfo = row.DataContext as FrameShowModel<ZigBeeFrameModel>;
                    // A new menu is built per click, and its item label comes from the shared
                    // resource dictionary.
                    var m = new ContextMenu();
                    var item = new MenuItem();
                    item.Click += CopyRow;
                    item.Header =
                        SingletonInfo.GetInstance().globalresdic["Button_Copy"].ToString();
                    m.Items.Add(item);
                    m.IsOpen = true;
                    break;
                }
            }
        }

        /// <summary>
        /// 复制一整行
        /// </summary>
        private void CopyRow(object sender, RoutedEventArgs e)
        {
            // Serial frames are checked first, so they take precedence when both fields are set.
            if (comInfo != null)
            {
                showStr.Append(comInfo.State.ToString() + sentenceSeparator);
                showStr.Append(comInfo.Timestamp.ToString() + sentenceSeparator);
                showStr.Append(comInfo.Description + sentenceSeparator);
                showStr.Append(comInfo.Details + sentenceSeparator);
                // Without parsed Data, only the summary fields and the raw bytes are copied.
                if (comInfo.Data != null)
                {
                    showStr.Append(Function.ByteToHexStr(comInfo.Data.Header) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(comInfo.Data.Version) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(comInfo.Data.CMD) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(comInfo.Data.DataLength) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(comInfo.Data.Data) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(comInfo.Data.CheckBit) + sentenceSeparator);
                }
                showStr.Append(Function.ByteToHexStr(comInfo.BareData) + sentenceSeparator);
            }
            else if (zigbeeInfo != null)
            {
                showStr.Append(zigbeeInfo.State.ToString() + sentenceSeparator);
                showStr.Append(zigbeeInfo.Timestamp.ToString() + sentenceSeparator);
                showStr.Append(zigbeeInfo.Description + sentenceSeparator);
                showStr.Append(zigbeeInfo.Details + sentenceSeparator);
                if (zigbeeInfo.Data != null)
                {
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.Header) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.Version) + sentenceSeparator);
                    // ZigBee frames carry a serial number field that serial frames lack, placed
                    // between version and command.
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.SerialNumber) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.CMD) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.DataLength) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.Data) + sentenceSeparator);
                    showStr.Append(Function.ByteToHexStr(zigbeeInfo.Data.CheckBit) + sentenceSeparator);
                }
                showStr.Append(Function.ByteToHexStr(zigbeeInfo.BareData) + sentenceSeparator);
            }
            // If neither field was set, an empty string goes to the clipboard.
            Clipboard.Clear();
            Clipboard.SetDataObject(showStr.ToString());
            showStr.Clear();
        }
    }
}
