using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.View.Controls;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View.HomeKit
{
    /// <summary>
    /// 套装设置界面
    /// </summary>
    public partial class SetParasUC : UserControlCustom
    {
        /// <summary>
        /// One flag per folding section. Each click handler flips its flag, the fold and show
        /// icons, and the matching DataModel detail property together.
        /// </summary>
        private bool isOpen = false;
        private bool isSerConfigOpen = false;
        private bool isHKConfigOpen = false;
        private bool isFeatureValueOpen = false;

        /// <summary>
        /// Replaced from DataContext in the handlers. The "?? model" fallbacks keep the previous
        /// instance when DataContext is not a HomeKitMCUViewModel.
        /// </summary>
        HomeKitMCUViewModel model = new HomeKitMCUViewModel();

        /// <summary>
        /// Initializes a new instance of the <see cref="SetParasUC"/> class.
        /// </summary>
        public SetParasUC()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the DropDownOpened event of the SerialPortComboBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SerialPortComboBox_DropDownOpened(object sender, EventArgs e)
        {
            (this.DataContext as HomeKitMCUViewModel).ChangeSerialPort();
        }

        /// <summary>
        /// Handles the Loaded event of the UserControlCustom control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControlCustom_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl((this.DataContext as HomeKitMCUViewModel).InitSetControl);
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the ServiceGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void ServiceGrid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Toggles the service settings section: the fold icon shows while it is closed, the
            // show icon while it is open.
            model = this.DataContext as HomeKitMCUViewModel;
            if (isSerConfigOpen)
            {
                this.HKFlodImage.Visibility = System.Windows.Visibility.Visible;
                this.HKShowImage.Visibility = System.Windows.Visibility.Collapsed;
                model.DataModel.IsServiceSetDetail = false;
                isSerConfigOpen = false;
            }
            else
            {
                this.HKFlodImage.Visibility = System.Windows.Visibility.Collapsed;
                this.HKShowImage.Visibility = System.Windows.Visibility.Visible;
                model.DataModel.IsServiceSetDetail = true;
                isSerConfigOpen = true;
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same toggle for the general settings section, driving IsShowSetDetail.
            model = this.DataContext as HomeKitMCUViewModel;
            if (isOpen)
            {
                this.FlodImage.Visibility = System.Windows.Visibility.Visible;
                this.ShowImage.Visibility = System.Windows.Visibility.Collapsed;
                model.DataModel.IsShowSetDetail = false;
                isOpen = false;
            }
            else
            {
                this.FlodImage.Visibility = System.Windows.Visibility.Collapsed;
                this.ShowImage.Visibility = System.Windows.Visibility.Visible;
                model.DataModel.IsShowSetDetail = true;
                isOpen = true;
            }
        }

        /// <summary>
        /// 服务选择修改
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void CmbServiceChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebuilds the optional-feature checklist from the chosen service. Only features
            // flagged "optional" are offered, all unchecked. With no service, the list is just
            // cleared.
            model = this.DataContext as HomeKitMCUViewModel ?? model;
            //写服务代码
            model.DataModel.ServiceMark = model.DataModel.Service?.Obj?.ToString();
            model.DataModel.OptionalFeaturesList?.Clear();
            model.DataModel.Service?.DataItem?.Features.ForEach(p =>
            {
                if (p.FeatureFlag == "optional")
                {
                    CommonCheckModel<string> list = new CommonCheckModel<string>()
                    {
                        Key = p.FeatureMark,
                        DisplayName = p.FeatureName,
                        IsChecked = false
                    };
                    model.DataModel.OptionalFeaturesList.Add(list);
                }
            });
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the HomeKitGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void HomeKitGrid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same toggle for the HomeKit command section, driving IsHomeKitSetDetail.
            model = this.DataContext as HomeKitMCUViewModel;
            if (isHKConfigOpen)
            {
                this.HKCmdFlodImage.Visibility = System.Windows.Visibility.Visible;
                this.HKCmdShowImage.Visibility = System.Windows.Visibility.Collapsed;
                model.DataModel.IsHomeKitSetDetail = false;
                isHKConfigOpen = false;
            }
            else
            {
                this.HKCmdFlodImage.Visibility = System.Windows.Visibility.Collapsed;
                this.HKCmdShowImage.Visibility = System.Windows.Visibility.Visible;
                model.DataModel.IsHomeKitSetDetail = true;
                isHKConfigOpen = true;
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the ServiceDataGrid control.
        /// </summary>
        /// <param name="sender">选中行CheckBox的checked触发</param>
        /// <param name="e">选中列整行数据变更</param>
        private void ServiceDataGrid_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking anywhere on a service row flips its check. Row selection is set to the
            // inverse of IsChecked, then IsChecked copies it back.
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Released)
                return;
            DataGrid dataGrid = sender as DataGrid;
            var pos = e.GetPosition(dataGrid);
            var item = dataGrid.InputHitTest(pos);
            var parent = item as DependencyObject;
            // Walks up from the hit element. A click on a header or blank area reaches no
            // DataGridRow and changes nothing.
            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var row = parent as DataGridRow;
                    var statusInfo = row.DataContext as HKServiceInfo;
                    row.IsSelected = !statusInfo.IsChecked;
                    statusInfo.IsChecked = row.IsSelected;
                    return;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the HkDataGrid control.
        /// </summary>
        /// <param name="sender">选中行CheckBox的checked触发</param>
        /// <param name="e">选中列整行数据变更</param>
        private void HkDataGrid_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same row toggle as the service grid, for HKCmdInfo rows.
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Released)
                return;
            DataGrid dataGrid = sender as DataGrid;
            var pos = e.GetPosition(dataGrid);
            var item = dataGrid.InputHitTest(pos);
            var parent = item as DependencyObject;
            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var row = parent as DataGridRow;
                    var statusInfo = row.DataContext as HKCmdInfo;
                    row.IsSelected = !statusInfo.IsChecked;
                    statusInfo.IsChecked = row.IsSelected;
                    return;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the CmbHKServiceChange control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void CmbHKServiceChange_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            model = this.DataContext as HomeKitMCUViewModel ?? model;
            // With no service chosen, the feature list and CheckValue are left as they are.
            if (model.DataModel.InitDataModel.HkService == null)
                return;
            model.DataModel.InitDataModel.FeaturesList?.Clear();
            model.DataModel.InitDataModel.HKServiceMark = model.DataModel.InitDataModel.HkService?.Obj?.ToString();
            // CheckValue is reset on every service change.
            model.DataModel.InitDataModel.CheckValue = null;

            //获取特征列表
            model.DataModel.InitDataModel.HkService?.DataItem?.Features.ForEach(p =>
            {
                ComboBoxHKInfoModel<string> list = new ComboBoxHKInfoModel<string>()
                {
                    Key = p.FeatureMark,
                    DisplayName = p.FeatureName,
                    FeatureType = p.FeatureType
                };
                model.DataModel.InitDataModel.FeaturesList.Add(list);
            });

            // The previously chosen feature is matched by DisplayName in the new list; if no
            // feature has that name, the first one is taken.
            string feature = model.DataModel.InitDataModel.Feature?.DisplayName;
            if (model.DataModel.InitDataModel.FeaturesList?.Count() > 0)
            {
                model.DataModel.InitDataModel.Feature = model.DataModel.InitDataModel.FeaturesList
                    .FirstOrDefault(p => p.DisplayName == feature) ?? model.DataModel.InitDataModel.FeaturesList[0];
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtSerMark control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void txtSerMark_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while the controls are still being created, before txtSerTip
            // exists. Editing the mark shows the tip.
            if (this.txtSerTip == null)
                return;
            txtSerTip.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles the TextChanged event of the txtSerNum control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void txtSerNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Editing the number hides the tip that editing the mark shows.
            if (this.txtSerTip == null)
                return;
            txtSerTip.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the TextChanged event of the txtFeaMark control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void txtFeaMark_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same null guard as above. Editing the feature mark shows its tip.
            if (this.txtFeaTip == null)
                return;
            txtFeaTip.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles the TextChanged event of the txtFeaNum control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void txtFeaNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Editing the feature number hides the tip that editing the feature mark shows.
            if (this.txtFeaTip == null)
                return;
            txtFeaTip.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the CharactEffectValueGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void CharactEffectValueGrid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same toggle for the feature value section, driving IsFeatureValueDetail.
            model = this.DataContext as HomeKitMCUViewModel;
            if (isFeatureValueOpen)
            {
                this.FeatureValueFlodImage.Visibility = System.Windows.Visibility.Visible;
                this.FeatureValueShowImage.Visibility = System.Windows.Visibility.Collapsed;
                model.DataModel.IsFeatureValueDetail = false;
                isFeatureValueOpen = false;
            }
            else
            {
                this.FeatureValueFlodImage.Visibility = System.Windows.Visibility.Collapsed;
                this.FeatureValueShowImage.Visibility = System.Windows.Visibility.Visible;
                model.DataModel.IsFeatureValueDetail = true;
                isFeatureValueOpen = true;
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the cmbBoxHKPro control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cmbBoxHKPro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing a product clears both service lists and refills them with the same items
            // from the product's HK_Data entry.
            model = this.DataContext as HomeKitMCUViewModel ?? model;
            model.DataModel.InitDataModel.HkServiceList?.Clear();
            model.DataModel.ServiceList?.Clear();
            string strPro = model.DataModel.HomeKitProType?.Key;
            // If no entry has this ProNumber, or no product is selected, both lists stay empty.
            var proDataItem = model.DataModel.InitDataModel?.HKModel?.HK_Data.FirstOrDefault(p => p.ProNumber == strPro);

            proDataItem?.Services.ForEach(p =>
            {
                ComboboxInfoModel_HK list = new ComboboxInfoModel_HK() { Obj = p.Mark, Text = p.Name, DataItem = p };
                model.DataModel.InitDataModel.HkServiceList.Add(list);
                model.DataModel.ServiceList.Add(list);
            });

            // Each list keeps its previously chosen service when one with the same Obj exists;
            // otherwise its first service is selected.
            var ser1 = model.DataModel.InitDataModel.HkService?.Obj;
            if (model.DataModel.InitDataModel.HkServiceList?.Count() > 0)
            {
                model.DataModel.InitDataModel.HkService = model.DataModel.InitDataModel.HkServiceList
                    .FirstOrDefault(p => p.Obj == ser1) ?? model.DataModel.InitDataModel.HkServiceList[0];
            }
            var ser2 = model.DataModel.Service?.Obj;
            if (model.DataModel.ServiceList?.Count() > 0)
            {
                model.DataModel.Service = model.DataModel.ServiceList
                    .FirstOrDefault(p => p.Obj == ser2) ?? model.DataModel.ServiceList[0];
            }

            // Sends the product key under the token "HomeKitProduct"; this is null when no product
            // is selected.
            Messenger.Default.Send(strPro, "HomeKitProduct");
        }
    }
}
