/*
 * Twenty-four event kinds with implicit values 0 to 23. A member's number is its position, so
 * reordering changes every later value.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum EventInfoType
    {
        /// <summary>
        /// 防撬报警解除
        /// </summary>
        AntiPryingAlarm,
        /// <summary>
        /// 远程开门中
        /// </summary>
        RemoteDoorOpeningRequest,
        /// <summary>
        /// FingerprintDoorOpeningTrialAndError takes value 2.
        /// </summary>
        FingerprintDoorOpeningTrialAndError,
        PasswordDoorOpeningTrialAndError,
        CardDoorOpeningTrialAndError,
        FaceOpening,
        /// <summary>
        /// 掌纹开门试错下线
        /// </summary>
        PalmPrintOpenDoorTrialAndError,
        TrialAndErrorOfFingerVeinOpening,
        /// <summary>
        /// FingerprintOpenTheDoor takes value 8.
        /// </summary>
        FingerprintOpenTheDoor,
        PasswordOpenTheDoor,
        CardUnlock,
        FaceUnlock,
        PalmarVeinUnlocking,
        FingerVeinUnlocking,
        TemporaryPasswordUnlock,
        DynamicPasswordUnlocking,
        RemoteUnlocking,
        OfflinePasswordUnlockingReport,
        /// <summary>
        /// 门铃上报
        /// </summary>
        DoorbellReport,
        /// <summary>
        /// HijackingAlert takes value 19.
        /// </summary>
        HijackingAlert,
        LowBatteryWarning,
        KeyInsertWarning,
        HighTemperatureWarning,
        /// <summary>
        /// DoorbellOpenDoor is the last member, with value 23.
        /// </summary>
        DoorbellOpenDoor
    }
}
