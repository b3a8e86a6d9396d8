namespace Calrebex.Debugging.BLE.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {

        }

        /// <summary>
        /// Each getter builds a new view model on every read, so two bindings to the same property
        /// get separate instances and share no state.
        /// </summary>
        public MeshMCUViewModel MeshMCU
        {
            get
            {
                return new MeshMCUViewModel();
            }
        }

        public MeshModuleViewModel MeshModule
        {
            get
            {
                return new MeshModuleViewModel();
            }
        }


        public SingleMCUViewModel SingleMCU
        {
            get
            {
                return new SingleMCUViewModel();
            }
        }

        public SingleModuleViewModel SingleModule
        {
            get
            {
                return new SingleModuleViewModel();
            }
        }


        public DoorLockMCUViewModel DoorLockMCU
        {
            get
            {
                return new DoorLockMCUViewModel();
            }
        }

        public DoorLockModuleViewModel DoorLockModule
        {
            get
            {
                return new DoorLockModuleViewModel();
            }
        }

        /// <summary>
        /// Nothing is released here; since no instances are cached, nothing is held to clean up.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
