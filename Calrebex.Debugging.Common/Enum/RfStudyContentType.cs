/*
 * Three members, with identifiers in Chinese characters, carry the explicit values 0, 1 and 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum RfStudyContentType
    {
        学习失败无此字段 = 0,
        学习成功 = 1,
        学习数据上报无固定格式 = 2
    }
}
