/*
 * Holds one DataPointListModel for binding; the constructor creates it so DPModel starts non-null,
 * and each assignment raises a change notification so bound views pick up a replaced model.
 */
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Help;
using GalaSoft.MvvmLight;
using System.Windows;

namespace Calrebex.Debugging.Common.ViewModel
{
    public class DataPointListViewModel : ViewModelBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        private DataPointListModel _dataPointListModel;
        public DataPointListModel DPModel
        {
            get { return _dataPointListModel; }
            set { _dataPointListModel = value; RaisePropertyChanged(() => DPModel); }
        }



        public DataPointListViewModel()
        {
            DPModel = new DataPointListModel();
        }
    }
}
