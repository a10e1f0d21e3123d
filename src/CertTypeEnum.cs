/*
 * Lists document-type codes as explicit, non-contiguous values. No member is 0, so
 * default(CertTypeEnum) or any unlisted code cast to this enum is an unnamed value that
 * Enum.IsDefined rejects.
 */
namespace Devices
{
    /// <summary>
    /// 证件类型
    /// </summary>
    public enum CertTypeEnum
    {
        /// <summary>
        /// 居民身份证
        /// </summary>
        ID = 111,
        /// <summary>
        /// 临时身份证
        /// </summary>
        TemporaryID = 112,
        /// <summary>
        /// 外国人居出证
        /// </summary>
        Registered = 113,
        /// <summary>
        /// 警官证
        /// </summary>
        Officer = 114,
        /// <summary>
        /// 人民警察证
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
        /// 其他证件
        /// </summary>
        Other = 990,
        /// <summary>
        /// 驾驶证
        /// </summary>
        DrivingLicense = 5,
        /// <summary>
        /// GATXZ and GID through ForeignPassport carry no description. Casting a reader's code
        /// gives one of these names only on an exact numeric match.
        /// </summary>
        GATXZ = 4,
        GID = 115,
        FID = 553,
        GIDPASS = 117,
        OverseasChinesePassport = 118,
        ForeignPassport = 119
    }
}
