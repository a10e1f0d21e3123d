/*
 * Event data for a device error. ErrorID stays 0 and Message stays an empty string, not null,
 * until a caller sets them through their plain setters.
 */
using System;

namespace Devices
{
    public class DeviceErrorEventArgs:EventArgs
    {
        /// <summary>
        /// 错误编号
        /// </summary>
        private int mErrorID;
        /// <summary>
        /// 错误编号
        /// </summary>
        public int ErrorID
        {
            get { return mErrorID; }
            set { mErrorID = value; }
        }

        /// <summary>
        /// 错误消息
        /// </summary>
        private string mMessage = string.Empty;
        /// <summary>
        /// 错误消息
        /// </summary>
        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }
    }
}
