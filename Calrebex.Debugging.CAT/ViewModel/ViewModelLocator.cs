/*
 * Each property read builds a new view model, so no instance is shared between callers.
 */
namespace Calrebex.Debugging.CAT.ViewModel
{
    public class ViewModelLocator
    {
        public CatMCUViewModel CatMCU => new CatMCUViewModel();
        public CatModuleViewModel CatModule => new CatModuleViewModel();
    }
}
