/*
 * Carries a device error number and message for an error event; the message starts empty rather
 * than null.
 */
using System;

namespace Devices
{
    /// <summary>
    /// 设备初始化引发事件时需要的参数
    /// </summary>
    public class DeviceErrorEventArgs : EventArgs
    {
        public int ErrorID { get; set; }
        public string Message { get; set; }
        public DeviceErrorEventArgs()
        {
            this.Message = string.Empty;
        }
    }
}
