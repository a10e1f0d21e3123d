namespace Devices
{
    /// <summary>
    /// 变量用途分类
    /// </summary>
    public enum VarietyEnum
    {
        /// <summary>
        /// 任意变量
        /// </summary>
        Any = 0x7f,
        /// <summary>	
        /// 表示 pdwVariety指向的变量接收到磁条卡信息;  
        /// </summary>
        Magnetic = 'M',
        /// <summary>	
        /// 表示 pdwVariety 指向的变量接收到 IC卡信息;
        /// </summary>
        IC = 'C',
        /// <summary>	
        /// 表示 pdwVariety 指向的变量接收到身份证(含二代证)信息;
        /// </summary>
        ID = 'D',
        /// <summary>	
        /// 表示 pdwVariety 指向的变量接收到条码卡信息;
        /// </summary>
        Barcode = 'B',
        /// <summary>	
        /// 保留
        /// </summary>
        EncryptID = 'E',
    }
}
