using System;
using System.Drawing;

namespace Devices
{
    /// <summary>
    /// 读卡器返回数据携带的参数
    /// </summary>
    public class DeviceReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceTypeEnum DeviceType { get; set; }
        /// <summary>
        /// 卡参数
        /// </summary>
        public CardArgs CardData { get; set; }

        /// <summary>
        /// 证参数
        /// </summary>
        public CertArgs CertData { get; set; }
    }

    /// <summary>
    /// 卡阅读器返回的数据
    /// </summary>
    public class CardArgs
    {
        /// <summary>
        /// 句柄
        /// </summary>
        public UIntPtr Handle { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardID { get; set; }
        /// <summary>
        /// 卡类型
        /// </summary>
        public uint CardType { get; set; }
        /// <summary>
        /// 报文
        /// </summary>
        public string Signature { get; set; }
        /// <summary>
        /// Handle, CardID and Signature are set so a partly filled result has no null strings;
        /// CardType stays 0.
        /// </summary>
        public CardArgs()
        {
            this.Handle = UIntPtr.Zero;
            this.CardID = string.Empty;
            this.Signature = string.Empty;
        }
    }
    /// <summary>
    /// 身份证阅读器返回的数据
    /// </summary>
    public class CertArgs
    {
        /// <summary>
        /// 句柄
        /// </summary>
        public UIntPtr Handle { get; set; }
        /// <summary>
        /// 证通读取器返回的信息结构
        /// </summary>
        public CERTINFO CertInfo { get; set; }
        /// <summary>
        /// 信息来源
        /// </summary>
        public uint InfoInputType { get; set; }
        /// <summary>
        /// 模糊度
        /// </summary>
        public uint Dubiety { get; set; }
        /// <summary>
        /// 报文
        /// </summary>
        public string Signature { get; set; }
        /// <summary>
        /// 证件照片
        /// </summary>
        public Image CertImage { get; set; }
        /// <summary>
        /// CertInfo and CertImage are not set here, so they stay null or at their default until a
        /// read fills them.
        /// </summary>
        public CertArgs()
        {
            this.Handle = UIntPtr.Zero;
            this.Signature = string.Empty;
        }
    }
}
