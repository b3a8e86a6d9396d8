/*
 * Builds the list of choices for the data-point command picked in a combo box and switches which
 * input controls are visible for it, as the code-behind of a WPF user control. On load it caches
 * the DoorLockMCUViewModel from DataContext. The selection handler and the Type methods read and
 * write through that cached field. On each command change PropertyList is cleared and refilled
 * with ComboboxInfoModel_DP items whose FunctionCmd holds the bytes for each choice, according to
 * the command's data type and property type. Separate handlers toggle grid row selection, filter
 * typed characters and show a description hint when the text box is empty.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View.DoorLock
{
    /// <summary>
    /// photolockuc.xaml 的交互逻辑
    /// </summary>
    public partial class PhotoLockUC : UserControl
    {
        public PhotoLockUC()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set in PhotoLockUC_Load and used by the combo-box handler and every Type method, so a
        /// selection change before the control has loaded would find it null.
        /// </summary>
        DoorLockMCUViewModel dpModel;//后面不断往里面放内容，必须设置为全局
        /// <summary>
        /// dpModel is refreshed above this check, so each Loaded event re-reads DataContext even
        /// after the first load has set this flag.
        /// </summary>
        protected bool isLoaded = false;
        private void DataGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                DataGrid dg = sender as DataGrid;
                Point mousePoint = e.GetPosition(dg);                   // 获取鼠标点击位置
                IInputElement elementHit = dg.InputHitTest(mousePoint);  // 命中测试

                // 逐层上溯，直到找到 DataGridRow
                for (DependencyObject p = elementHit as DependencyObject; p != null; p = VisualTreeHelper.GetParent(p))
                {
                    if (p is DataGridRow)
                    {
                        DataGridRow dg_row = p as DataGridRow;
                        NeedUploadPhotoModel model = dg_row.DataContext as NeedUploadPhotoModel;
                        // Selection is driven from the bound model and then copied back, so both
                        // end up agreeing. For example, IsChecked false makes the row selected and
                        // sets IsChecked to true.
                        dg_row.IsSelected = !model.IsChecked;//修改dg源数据也实际被改变
                        model.IsChecked = dg_row.IsSelected;
                        break;
                    }
                }
            }
        }
        //过滤输入的值
        private void TexBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any run of characters other than digits, '.' and '-' matches, and setting Handled
            // blocks that input. So "7" passes and "a" is rejected, though the position of '.' or
            // '-' is not checked.
            Regex re = new Regex("[^0-9.-]+"); //此处验证输入项
            e.Handled = re.IsMatch(e.Text);
        }
        private void PhotoLockUC_Load(object sender, RoutedEventArgs e)
        {
            dpModel = this.DataContext as DoorLockMCUViewModel;
            if (this.isLoaded) return;
            this.isLoaded = true;
        }

        private void DpCmdComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing first lets every Type method append to an empty list. With no command
            // selected, the handler returns leaving the list empty.
            dpModel.DpModel.PropertyList.Clear();
            if (dpModel.DpModel.DpCmd == null) return;
            // For "obj" commands the combo box is the default input. Bitmap and string switch to
            // the text box, and an unrecognised property type leaves the list empty.
            if (dpModel.DpModel.DpCmd.DataItem.Type == "obj")
            {
                this.ProCmb.Visibility = Visibility.Visible;
                this.TextBox.Visibility = Visibility.Hidden;
                this.DescTextBox.Visibility = Visibility.Hidden;
                this.ShowPercBtn.Visibility = Visibility.Hidden;
                switch (dpModel.DpModel.DpCmd.DataItem.Property.Type)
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
                        this.ProCmb.Visibility = Visibility.Hidden;
                        this.TextBox.Visibility = Visibility.Visible;
                        this.DescTextBox.Visibility = Visibility.Visible;
                        TypeLabel();
                        break;
                    case "string":
                        this.ProCmb.Visibility = Visibility.Hidden;
                        this.TextBox.Visibility = Visibility.Visible;
                        TypeString();
                        break;
                    default:
                        break;
                }
            }
            else if (dpModel.DpModel.DpCmd.DataItem.Type == "raw")
            {
                this.ProCmb.Visibility = Visibility.Hidden;
                this.TextBox.Visibility = Visibility.Visible;
                this.ShowPercBtn.Visibility = Visibility.Hidden;
                this.DescTextBox.Visibility = Visibility.Visible;//这行需要保留，判断是否要显示属性描述，现在是判断文本框是否为空
                TypeRaw();
            }
        }

        private void TypeBool()
        {
            int index = 0;
            // On comes first with byte 0x01 and Off second with 0x00, and On is preselected.
            var boolItemOn = new ComboboxInfoModel_DP()
            {
                Key = index++,
                Text = "On",
                FunctionCmd = new byte[] { 0x01 }
            };
            var boolItemOff = new ComboboxInfoModel_DP()
            {
                Key = index++,
                Text = "Off",
                FunctionCmd = new byte[] { 0x00 }
            };
            dpModel.DpModel.PropertyList.Add(boolItemOn);
            dpModel.DpModel.PropertyList.Add(boolItemOff);
            dpModel.DpModel.Property = dpModel.DpModel.PropertyList[0];
        }

        private void TypeValue()
        {
            int index = 0;
            if (dpModel.DpModel.DpCmd.DataItem.Property == null)
            {
                return;
            }
            // Integer division counts the steps in the range. With Min 0, Max 1000, Step 1 and
            // EveryShowNum 100, 1000 > 100, so only values 0 to 99 are listed and the percentage
            // button is shown.
            if ((dpModel.DpModel.DpCmd.DataItem.Property.Max - dpModel.DpModel.DpCmd.DataItem.Property.Min) / dpModel.DpModel.DpCmd.DataItem.Property.Step > dpModel.EveryShowNum)
            {
                this.ShowPercBtn.Visibility = Visibility.Visible;
                int value = 0;//记录最后一个值，方便后面显示百分比进度用
                for (int i = 0; i < dpModel.EveryShowNum; i++)
                {
                    value = dpModel.DpModel.DpCmd.DataItem.Property.Min + (i * dpModel.DpModel.DpCmd.DataItem.Property.Step);
                    var valueItem = new ComboboxInfoModel_DP()
                    {
                        Key = index++,
                        Text = value.ToString() + dpModel.DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(value)
                    };
                    // BitConverter yields four bytes in machine order. On a little-endian machine
                    // reversing gives big-endian, e.g. 300 becomes 00 00 01 2C.
                    Array.Reverse(valueItem.FunctionCmd);
                    dpModel.DpModel.PropertyList.Add(valueItem);
                }
                // Shows how far through the range the last listed value reaches. Continuing the
                // example, (99 - 0) / (1000 - 0) * 100 = 9.9, truncated to 9, so the text is the
                // resource prefix followed by "9%".
                dpModel.DpModel.ShowPercentage = SingletonInfo.GetInstance().globalresdic["Button_ShowPercentage"].ToString() + ((int)((double)(value - dpModel.DpModel.DpCmd.DataItem.Property.Min) / (double)(dpModel.DpModel.DpCmd.DataItem.Property.Max - dpModel.DpModel.DpCmd.DataItem.Property.Min) * 100)).ToString() + "%";
            }
            else
            {
                // Lists every step from Min to Max inclusive, e.g. Min 0, Max 10, Step 5 gives 0,
                // 5 and 10.
                for (int value = dpModel.DpModel.DpCmd.DataItem.Property.Min; value <= dpModel.DpModel.DpCmd.DataItem.Property.Max; value += dpModel.DpModel.DpCmd.DataItem.Property.Step)
                {
                    var valueItem = new ComboboxInfoModel_DP()
                    {
                        Key = index++,
                        Text = value.ToString() + dpModel.DpModel.DpCmd.DataItem.Property.Unit,
                        FunctionCmd = BitConverter.GetBytes(value)
                    };
                    Array.Reverse(valueItem.FunctionCmd);
                    dpModel.DpModel.PropertyList.Add(valueItem);
                }
            }
            // The list stays empty when Min is greater than Max, so it is checked before
            // preselecting.
            if (dpModel.DpModel.PropertyList.Count > 0)
            {
                dpModel.DpModel.Property = dpModel.DpModel.PropertyList[0];
            }
        }

        private void TypeEnum()
        {
            if (dpModel.DpModel.DpCmd.DataItem.Property?.Range != null)
            {
                int index = 0;
                // Each enum entry's code is its position in Range as a single byte, so "a", "b",
                // "c" get 0x00, 0x01, 0x02. The byte wraps to 0 after 256 entries.
                byte i = 0;
                foreach (var value in dpModel.DpModel.DpCmd.DataItem.Property.Range)
                {
                    var valueItem = new ComboboxInfoModel_DP()
                    {
                        Key = index++,
                        Text = value,
                        FunctionCmd = new byte[] { i }
                    };
                    dpModel.DpModel.PropertyList.Add(valueItem);
                    i++;
                }
                dpModel.DpModel.Property = dpModel.DpModel.PropertyList[0];
            }
        }
        private void TypeLabel()
        {
            // Bitmap values come only from the text box, so no list items are added.
            dpModel.DpModel.TxtCmd = "";
        }

        private void TypeString()
        {
            // Unlike the other types, this adds one item with empty text and no FunctionCmd, and
            // Property is not assigned.
            dpModel.DpModel.TxtCmd = "";
            if (dpModel.DpModel.DpCmd.DataItem != null)
            {
                int index = 0;
                var itemLabel = new ComboboxInfoModel_DP()
                {
                    Key = index++,
                    Text = dpModel.DpModel.TxtCmd
                };
                dpModel.DpModel.PropertyList.Add(itemLabel);
            }
        }
        private void TypeRaw()
        {
            // Same as TypeString: the value is typed into the text box and the single list item
            // carries empty text.
            dpModel.DpModel.TxtCmd = "";
            if (dpModel.DpModel.DpCmd.DataItem != null)
            {
                int index = 0;
                var itemLabel = new ComboboxInfoModel_DP()
                {
                    Key = index++,
                    Text = dpModel.DpModel.TxtCmd
                };
                dpModel.DpModel.PropertyList.Add(itemLabel);
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // DescTextBox works as a placeholder hint, shown when focus leaves an empty box and
            // hidden once text is present.
            if (string.IsNullOrEmpty(this.TextBox.Text))
                this.DescTextBox.Visibility = Visibility.Visible;
            else
                this.DescTextBox.Visibility = Visibility.Hidden;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Hidden on focus so the hint does not cover what the user types.
            this.DescTextBox.Visibility = Visibility.Hidden;
        }
    }
}
