namespace Calrebex.Debugging.Common.Enum
{
    /// <summary>
    /// Values start at 1, so default(UnlockMethodType) is 0 and matches no unlock method.
    /// </summary>
    public enum UnlockMethodType
    {
        /// <summary>
        /// 密码
        /// </summary>
        Password = 1,
        /// <summary>
        /// 门卡开门
        /// </summary>
        DoorCard = 2,
        /// <summary>
        /// 指纹开门
        /// </summary>
        Fingerprint = 3,
        /// <summary>
        /// 人脸开门
        /// </summary>
        HumanFace = 4,
        /// <summary>
        /// 遥控开门
        /// </summary>
        RemoteControl = 5
    }
}
