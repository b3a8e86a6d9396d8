/*
 * Gives views one property per debugging screen; each read creates a new view model, so two
 * bindings to the same property never share state.
 */
namespace Calrebex.Debugging.ZigBee.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {

        }

        public ApartmentMCUViewModel ApartmentMCU => new ApartmentMCUViewModel();
        public ApartmentModuleViewModel ApartmentModule => new ApartmentModuleViewModel();

        public ZigBeeMCUViewModel ZigBeeMCU => new ZigBeeMCUViewModel();
        public ZigBeeModuleViewModel ZigBeeModule => new ZigBeeModuleViewModel();

        public DoorLockMCUViewModel DoorLockMCU => new DoorLockMCUViewModel();
        public DoorLockModuleViewModel DoorLockModule => new DoorLockModuleViewModel();

    }
}
