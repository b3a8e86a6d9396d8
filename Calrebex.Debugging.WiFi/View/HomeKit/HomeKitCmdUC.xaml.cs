/*
 * A HomeKit command panel whose instance name doubles as its messenger token. On load it copies
 * that name into its view model and subscribes under it. A HomeKitServiceModel sent with that
 * token replaces the loaded HomeKit data, and an HKCmdInfo removes that entry from the command
 * list. Choosing a service rebuilds the feature list from that service and selects its first
 * feature.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Calrebex.Debugging.Common.View.Controls;
using Calrebex.Debugging.WiFi.Model;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View.HomeKit
{
    /// <summary>
    /// HomeKit命令控件：以控件名称作为上报/下发HomeKit数据的消息ID
    /// </summary>
    public partial class HomeKitCmdUC : UserControlCustom
    {
        public HomeKitCmdUC()
        {
            InitializeComponent();
            DataContext = new ViewModelLocator().HKCmdView;
        }

        /// <summary>
        /// Name is read at load rather than in the constructor, because a name given by the hosting
        /// XAML is applied only after the control is constructed.
        /// </summary>
        private void HomeKitCmdUC_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(() =>
            {
                var vm = DataContext as HomeKitCmdViewModel;
                vm.ControlName = Name;
                //以控件名称接收HomeKit文件和要删除的命令行
                Messenger.Default.Register<HomeKitServiceModel>(this, Name, msg => vm.DataModel.HKModel = msg);
                // Remove matches by the items' equality; a message that is not in the list leaves
                // the list unchanged.
                Messenger.Default.Register<HKCmdInfo>(this, Name, msg => vm.DataModel.HKCmdInfoList.Remove(msg));
            });
        }

        /// <summary>
        /// 服务改变，装载该服务的特征
        /// </summary>
        private void HkService_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var model = (DataContext as HomeKitCmdViewModel)?.DataModel;
            // Nothing is done when the DataContext is not this view model type or when no service
            // is selected.
            if (model?.HkService == null)
                return;
            // Becomes null when the selected service has no Obj.
            model.HKServiceMark = model.HkService.Obj?.ToString();
            // The list is cleared even when the new service has no DataItem, so such a service
            // leaves the list empty and Feature keeps its earlier value.
            model.FeaturesList.Clear();
            model.HkService.DataItem?.Features.ForEach(p => model.FeaturesList.Add(new ComboBoxHKInfoModel<string>()
            {
                Key = p.FeatureMark,
                DisplayName = p.FeatureName,
                FeatureType = p.FeatureType
            }));
            // For example, a service with three features yields three entries and selects the
            // first; with no features, no selection is made.
            if (model.FeaturesList.Count > 0)
                model.Feature = model.FeaturesList[0];
        }
    }
}
