namespace Calrebex.Debugging.WiFi.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {

        /// <summary>
        /// The locator itself holds no state, so creating several locators changes nothing.
        /// </summary>
        public ViewModelLocator()
        {
        }

        /// <summary>
        /// WIFI类型MCU模块VM
        /// </summary>
        public WiFiMCUViewModel WiFiMCU
        {
            get
            {
                // Each read builds a new view model, so two bindings to this property get separate
                // instances that share no state. Reading it again from code gives a fresh object,
                // not the one a view is showing.
                return new WiFiMCUViewModel();
            }
        }

        /// <summary>
        /// WIFI类型模块VM
        /// </summary>
        public WiFiModuleViewModel WiFiModule
        {
            get
            {
                // Like WiFiMCU and every other property here, a new instance is created per read
                // and none is kept by the locator.
                return new WiFiModuleViewModel();
            }
        }

        /// <summary>
        /// WIFI类型门锁MCU模块VM
        /// </summary>
        public DoorLockMCUViewModel DoorLockMCU
        {
            get
            {
                return new DoorLockMCUViewModel();
            }
        }

        /// <summary>
        /// WIFI类型门锁模块VM
        /// </summary>
        public DoorLockModuleViewModel DoorLockModule
        {
            get
            {
                return new DoorLockModuleViewModel();
            }
        }

        /// <summary>
        /// 低功耗MCU模块VM
        /// </summary>
        public LowPowerMCUViewModel LowPowerMCU
        {
            get
            {
                return new LowPowerMCUViewModel();
            }
        }

        /// <summary>
        /// 低功耗模块VM
        /// </summary>
        public LowPowerModuleViewModel LowPowerModule
        {
            get
            {
                return new LowPowerModuleViewModel();
            }
        }

        
        /// <summary>
        /// HomeKit命令
        /// </summary>
        public HomeKitCmdViewModel HKCmdView
        {
            get
            {
                return new HomeKitCmdViewModel();
            }
        }

        /// <summary>
        /// HomeKit的MCU模式
        /// </summary>
        public HomeKitMCUViewModel HomeKitMCU
        {
            get
            {
                return new HomeKitMCUViewModel();
            }
        }

        /// <summary>
        /// HomeKit的模块模式
        /// </summary>
        public HomeKitModuleViewModel HomeKitModule
        {
            get
            {
                return new HomeKitModuleViewModel();
            }
        }
        public static void Cleanup()
        {
        }
    }
}
