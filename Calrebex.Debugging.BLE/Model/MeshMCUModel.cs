/*
 * Subclasses SingleMCUModel with no added members, only an empty public constructor.
 */
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.BLE.Model
{
    public class MeshMCUModel : SingleMCUModel
    {
        public MeshMCUModel() { }
    }
}
