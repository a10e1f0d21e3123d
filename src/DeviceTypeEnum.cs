namespace Devices
{
    /// <summary>
    /// Each value is a device category; the numbers are fixed at 1 to 3.
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// 卡阅读器
        /// </summary>
        Card = 1,
        /// <summary>
        /// 证件阅读器
        /// </summary>
        Cert = 2,
        /// <summary>
        /// 摄像头
        /// </summary>
        Camera = 3,
    }
}
