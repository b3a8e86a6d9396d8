/*
 * Non-generic drop-down entry with an int key, text and a free object slot; the DP subclass adds a
 * data-point item and its command bytes.
 */
namespace Calrebex.Debugging.Common.Model
{
    /// <summary> 业务下拉框值的key值和text的绑定模型</summary>
    public class ComboboxInfoModel
    {
        /// <summary> 键Key</summary>
        public int Key { get; set; }

        /// <summary> 文本值</summary>
        public string Text { get; set; }
        /// <summary> 其他值</summary>
        public object Obj { get; set; }
    }


    public class ComboboxInfoModel_DP : ComboboxInfoModel
    {
        public DpDataItem DataItem { get; set; }
        public byte[] FunctionCmd { get; set; }
    }

}
