using System;

namespace Devices
{
    /// <summary>
    /// 从读卡器返回的参数
    /// </summary>
    public class ReadCertInfo
    {
        /// <summary>
        /// 读取模式
        /// </summary>
        public int ReadMode { get; set; }
        /// <summary>
        /// 证件类型
        /// </summary>
        public CertTypeEnum CertType { get; set; }
        /// <summary>
        /// 携带的参数
        /// </summary>
        public object ObjStruct { get; set; }
    }
    /// <summary>
    /// Process-wide state shared by every form and reader; each handle stays UIntPtr.Zero until its
    /// device is opened, and there is no locking.
    /// </summary>
    public static class DeviceParams
    {
        /// <summary>
        /// 卡读取器 ID
        /// </summary>
        public static UIntPtr CardHandle = UIntPtr.Zero;
        /// <summary>
        /// 证通读取器 ID
        /// </summary>
        public static UIntPtr CertHandle = UIntPtr.Zero;
        /// <summary>
        /// 活体摄像头 ID
        /// </summary>
        public static UIntPtr CameraHandle = UIntPtr.Zero;
        /// <summary>
        /// 卡读取器 使用驱动
        /// </summary>
        public static string CardDriver;
        /// <summary>
        /// 证通读取器 使用驱动
        /// </summary>
        public static string CertDriver;
        /// <summary>
        /// 活体摄像头 使用驱动
        /// </summary>
        public static string CameraDriver;
        /// <summary>
        /// 卡读取器 操作秘钥
        /// </summary>
        public static string CardKey;
        /// <summary>
        /// 证通读取器 操作秘钥
        /// </summary>
        public static string CertKey;
        /// <summary>
        /// 活体摄像头 操作秘钥
        /// </summary>
        public static string CameraKey;
    }
}
