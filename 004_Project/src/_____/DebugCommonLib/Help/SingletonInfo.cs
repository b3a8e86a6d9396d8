using System.Threading;
using System.Windows;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.Help
{
    public class SingletonInfo
    {
        private static SingletonInfo _singleton = null;

        public int ordinarypasswordcount = 0;//计算和门锁交互的普通密码包数
        public int tmppasswordcount = 0;//计算和门锁交互的临时密码包数
        public int remotepasswordcount = 0;//计算和门锁交互的远程开门密包数
        public byte[] seqremoteopen = new byte[] { 0 };//保存远程开门的系列号
        public int seq = 0;//校验时分辨PC发出和接收到的数据包
        public ResourceDictionary globalresdic;//用来存放字典表的，为了响应程序工具免登录的需求把方法移到BASE

        private SingletonInfo()//该类只能在这个类内new
        {
        }

        #region 单例
        public static SingletonInfo GetInstance()
        {
            if (_singleton == null)
            {
                Interlocked.CompareExchange(ref _singleton, new SingletonInfo(), null);//加锁避免线程安全问题
            }
            return _singleton;
        }
        #endregion

        /// <summary>
        /// 用于记录远程开门的计数
        /// </summary>
        public bool rouseflag = false;

        #region CountTimer更新
        public string CloudDynamicPassword = "";
        public bool timeingsendflag = false;
        #endregion

        #region 记录ZigBee下载OTA时狂按关电需规避升级过程中的崩溃界面
        /// <summary>
        /// 用来记录传大包的模式，0代表用爆包方式进行传送0x08【容易丢包】,1代表用短包方式传送0x09【传完再传最后一小包0x08】
        /// </summary>
        public int ZigbeeMcuDoorClockOTAFlag = 0;
        #endregion
    }
}
