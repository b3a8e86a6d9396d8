using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.WiFi.Model
{
    /// <summary>
    /// Wi-Fi门锁MCU数据模型
    /// </summary>
    public class DoorLockMCUModel : BaseModel
    {
    }
}
