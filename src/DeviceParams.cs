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
        #endregion
    }
}
