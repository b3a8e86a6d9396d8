/*
 * Language keys for popup messages; Msg_SelectWeather is the only one defined.
 */
namespace Calrebex.Debugging.CAT
{
    /// <summary>
    /// 弹窗提示的语言键
    /// </summary>
    public enum GlobalSendMessageShow
    {
        Msg_SelectWeather
    }
}
