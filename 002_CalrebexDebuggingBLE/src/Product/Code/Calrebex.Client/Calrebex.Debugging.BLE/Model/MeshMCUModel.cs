using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    public class MeshMCUModel : BaseModel
    {
        public MeshMCUModel() { }
    }
}
