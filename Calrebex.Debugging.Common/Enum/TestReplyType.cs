using System;

namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// AutomaticReply is 0 and the default; ManualReply is 1.
    /// </summary>
    public enum TestReplyType
    {
        /// <summary>
        /// 自动回复
        /// </summary>
        AutomaticReply,
        /// <summary>
        /// 手动回复
        /// </summary>
        ManualReply
    }
}
