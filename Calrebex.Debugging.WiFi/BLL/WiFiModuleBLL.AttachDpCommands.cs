/*
 * Keeps the state shared by WiFiModuleBLL's module file transfer (byte offsets, retry and package
 * counters, interrupt flags and a file list) and forwards raw payloads to the port service under
 * command 0x36 with the class's PortVer.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Enum;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Debugging.WiFi.Model;

namespace Calrebex.Debugging.WiFi.BLL
{
    public partial class WiFiModuleBLL : BaseBLL
    {
        private byte otaVer = 0x04;
        #region 模块文件传输
        /// <summary>
        /// 已成功的文件的总byte数量
        /// </summary>
        private int fileOffset = 0;
        /// <summary>
        /// MBOOT文件的总byte数量
        /// </summary>
        private int mcuFileOffset = 0;
        /// <summary>
        /// 下位机要求重录数据的次数
        /// </summary>
        private int repeatTime = 0;
        #region Calrebex.generic.dat核心包传输
        /// <summary>
        /// Initialised to an empty list, so it is not null when the object is constructed.
        /// </summary>
        private List<WiFiFileTransferModel> fileList = new List<WiFiFileTransferModel>();
        #endregion
        /// <summary>
        /// 当前文件已传输的所有包的个数
        /// </summary>
        private int currentPackageNo = 0;
        /// <summary>
        /// 当前文件传输的已传输大小
        /// </summary>
        private int currentPackageOffset = 0;
        /// <summary>
        /// 中断传输
        /// </summary>
        private bool interruptTransfer = false;
        /// <summary>
        /// 中断当前阶段传输
        /// </summary>
        private bool interruptCurrTransfer = false;
        #endregion
        /// <summary>
        /// Passes obj unchanged and returns the bool reported by PortSever.SendData; nothing here
        /// checks for a null or empty array.
        /// </summary>
        public bool SendAttachDpInfo(byte[] obj)
        {
            return PortSever.SendData<byte[]>(0x36, obj, PortVer);
        }

    }
}
