namespace Devices
{
    /// <summary>
    /// The values are stored as codes. 0 to 2 are plain numbers, and the rest are ASCII character
    /// codes, for example 'C' = 67 and 'R' = 82.
    /// </summary>
    public enum InputEnum
    {
        /// <summary>
        /// 手动输入
        /// </summary>
        Manual = 0,
        /// <summary>
        /// 一代证
        /// </summary>
        FirstGenarationID = 1,
        /// <summary>
        /// 二代证
        /// </summary>
        SecondGenerationID=2,
        /// <summary>
        /// 摄像头
        /// </summary>
        Camare=(int)'C',
        /// <summary>
        /// 扫描识别
        /// </summary>
        Scan=(int)'O',
        /// <summary>
        /// 读卡器识别
        /// </summary>
        Read=(int)'R',
        /// <summary>
        /// 电子签名扫描
        /// </summary>
        ElectricScan=(int)'S',
        /// <summary>
        /// 扫描阅读器
        /// </summary>
        ScanRead=(int)'T',
    }
}
