/*
 * Pairs a key of any type with display text for a drop-down; neither property notifies.
 */
using GalaSoft.MvvmLight;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 业务下拉框
    /// </summary>
    public class ComboBoxInfoModel<T>:ObservableObject
    {
        
        public T Key { get; set; }
        public string DisplayName { get; set; }
    }
}
