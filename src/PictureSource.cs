namespace Devices
{
    /// <summary>
    /// Values are ASCII codes: 'D' = 68 and 'U' = 85.
    /// </summary>
    public enum PictureSource
    {
        /// <summary>
        /// 人脸绑定
        /// </summary>
        FaceBind = (int)'D',
        /// <summary>
        /// 人脸识别
        /// </summary>
        FaceRecognition = (int)'U',
    }
}
