namespace Devices
{
    /// <summary>
    /// Any = 0 acts as the wildcard, so a selection filter must never treat it as a real type.
    /// </summary>
    public enum PictureTypeEnum
    {
        /// <summary>
        /// 任何照片
        /// </summary>
        Any = 0,
        /// <summary>
        /// 头相照片
        /// </summary>
        Head = 1,
        /// <summary>
        /// 全身照片
        /// </summary>
        Full = 2,
    }
}
