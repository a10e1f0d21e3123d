namespace Devices
{
    /// <summary>
    /// 证件类别
    /// </summary>
    public enum CertTypeEnum
    {
        /// <summary>
        /// 居民身份证
        /// </summary>
        ID = 111,
        /// <summary>	
        /// 临时居民证
        /// </summary>
        TemporaryID = 112,
        /// <summary>	
        /// 户口本
        /// </summary>
        Registered = 113,
        /// <summary>	
        /// 军官证
        /// </summary>
        Officer = 114,
        /// <summary>	
        /// 警官证
        /// </summary>
        PoliceOfficer = 123,
        /// <summary>	
        /// 学生证
        /// </summary>
        Student = 133,
        /// <summary>	
        /// 护照
        /// </summary>
        Passport = 414,
        /// <summary>	
        /// 其它
        /// </summary>
        Other = 990,
        /// <summary>	
        /// 驾驶证
        /// </summary>
        DrivingLicense = 5,
        /// <summary>	
        /// 港澳台回乡证
        /// </summary>
        GATXZ = 4,
        /// <summary>	
        /// 港澳居住证
        /// </summary>
        GID = 115,
        /// <summary>	
        /// 台湾居住证
        /// </summary>
        FID = 116,
        /// <summary>	
        /// 港澳居住证副证
        /// </summary>
        GIDPASS = 117,
        /// <summary>	
        /// 外国人永久居住身份证
        /// </summary>
        OverseasChinesePassport = 118,
        /// <summary>	
        /// 外国人永久居住身份证
        /// </summary>
        ForeignPassport = 119,
    }
}
