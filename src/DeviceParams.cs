/*
 * Holds process-wide device state in static fields: the handle, driver name and key for the card
 * reader, certificate reader and camera. Handles start as UIntPtr.Zero and strings as null. Any
 * code can read or overwrite them without locking, so all threads share one value per device.
 */
using System;

namespace Devices
{
    public static class DeviceParams
    {
        #region 成员变量
        /// <summary>
        /// 身份证读卡器句柄
        /// </summary>
        public static UIntPtr CardHandle;
        /// <summary>
        /// 二代证读卡器句柄，可单独读地址
        /// </summary>
        public static UIntPtr CertHandle;
        /// <summary>
        /// 摄像头句柄
        /// </summary>
        public static UIntPtr CameraHandle;
        /// <summary>
        /// 身份证读卡器驱动名
        /// </summary>
        public static string CardDriver;
        /// <summary>
        /// 二代证读卡器驱动名
        /// </summary>
        public static string CertDriver;
        /// <summary>
        /// 摄像头驱动名
        /// </summary>
        public static string CameraDriver;
        /// <summary>
        /// 身份证读卡器Key
        /// </summary>
        public static string CardKey;
        /// <summary>
        /// 二代证读卡器Key
        /// </summary>
        public static string CertKey;
        /// <summary>
        /// 摄像头Key
        /// </summary>
        public static string CameraKey;
        /// <summary>
        /// 是否启用FSR，由Device的构造函数置为false
        /// </summary>
        public static bool EnabledFSR;
        #endregion

        #region 连接串
        /// <summary>
        /// 连接串中驱动名的键
        /// </summary>
        public const string VS_DRIVER_NAME = "DriverName";
        /// <summary>
        /// 连接串中接收消息的窗口句柄（十六进制）的键
        /// </summary>
        public const string DEVICE_WM_HANDLE = "WMHandle";
        /// <summary>
        /// 连接串中驱动向窗口发送的消息号的键
        /// </summary>
        public const string DEVICE_WM_MSG = "WMMsg";
        /// <summary>
        /// 连接串中各项之间的分隔符
        /// </summary>
        public const string CHAR_JOIN = ";";
        /// <summary>
        /// 网络摄像头的CameraDriver（Dispose时用CameraCloseEx关闭）
        /// </summary>
        public const string CAMERA_DRIVER_SCHEMA_TWO = "NetCamera";
        /// <summary>
        /// 双目红外摄像头的CameraDriver（Dispose时用IRCameraClose关闭）
        /// </summary>
        public const string CAMERA_DRIVER_SCHEMA_THREE = "IRCamera";
        #endregion
    }
}
