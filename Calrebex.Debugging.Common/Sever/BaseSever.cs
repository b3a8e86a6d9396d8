/*
 * Holds the settings each communication service keeps for itself: the messenger token for
 * outgoing-data notices, and whether the target is the MCU or the module. That choice also picks
 * the resource key used later to label sent data.
 */
using Calrebex.Debugging.Common.Enum;
using Calrebex.Util;
using Calrebex.Debugging.Common.Sever;
using Calrebex.Debugging.Common;

namespace Calrebex.Debugging.Common.Sever
{
    public class BaseSever : Calrebex.Module.CommunicationServer
    {
        /// <summary>
        /// 发送数据消息ID
        /// </summary>
        public string SendMessageId { get; set; }
        /// <summary>
        /// 调试Mcu，还是模块
        /// </summary>
        public bool IsMcuDebug
        {
            get { return isMcuDebug; }
            // Setting false selects the module key and true selects the MCU key. The field default
            // matches the default of true, so change the key only through this setter.
            set
            {
                isMcuDebug = value;
                if (!isMcuDebug)
                {
                    messageShowId = "Cmd_ModuleSendData";
                }
                else
                {
                    messageShowId = "Cmd_MCUSendData";
                }
            }
        }
        /// <summary>
        /// 发送数据Message显示ID
        /// </summary>
        protected string messageShowId = "Cmd_MCUSendData";

        private bool isMcuDebug = true;
    }
}
