/*
 * Defines the event data raised when a device produces a result. DeviceReceivedEventArgs names the
 * device kind and carries a CardArgs or a CertArgs payload. Each payload is a plain property bag,
 * and whichever was not set stays null. CardArgs holds the reader handle, card number, type and
 * signature. CertArgs holds the handle, the parsed CERTINFO, the input method, the dubiety code,
 * the signature and the photo.
 */
using System;
using System.Drawing;

namespace Devices
{
    /// <summary>
    /// Starts at 1, so default(DeviceTypeEnum), which is 0, matches no member and shows that
    /// DeviceType was never set.
    /// </summary>
    public enum DeviceTypeEnum
    {
        Card=1,//身份证读卡器
        Cert,//二代证读卡器
        Camera//摄像头
    }


    public class DeviceReceivedEventArgs:EventArgs
    {
        private DeviceTypeEnum mDeviceType;
        private CardArgs mCardData;
        private CertArgs mCertData;
        public DeviceTypeEnum DeviceType
        {
            get { return mDeviceType; }
            set { mDeviceType = value; }
        }
        public CardArgs CardData
        {
            get { return mCardData; }
            set { mCardData = value; }
        }
        public CertArgs CertData
        {
            get { return mCertData; }
            set { mCertData = value; }
        }
    }

    /// <summary>
    /// 身份证读卡器参数
    /// </summary>
    public class CardArgs
    {
        private UIntPtr mHandle = UIntPtr.Zero;
        /// <summary>
        ///读卡器句柄
        /// </summary>
        public UIntPtr Handle
        {
            get { return mHandle; }
            set { mHandle = value; }
        }

        private string mCardID = String.Empty;
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string CardID
        {
            get { return mCardID; }
            set { mCardID = value; }
        }

        private uint mCardType = 0;
        public uint CardType
        {
            get { return mCardType; }
            set { mCardType = value; }
        }

        private string mSignature = string.Empty;
        public string Signature
        {
            get { return mSignature; }
            set { mSignature = value; }
        }
    }

    /// <summary>
    /// 二代证读卡器参数
    /// </summary>
    public class CertArgs
    {
        private UIntPtr mHandle = UIntPtr.Zero;
        /// <summary>
        /// 读卡器句柄
        /// </summary>
        public UIntPtr Handle
        {
            get { return mHandle; }
            set { mHandle = value; }
        }
        /// <summary>
        /// CERTINFO is a struct, so the getter returns a copy. Assigning to a field through the
        /// property is a compile error. To change a field, copy the struct to a local, change it
        /// there, then assign it back.
        /// </summary>
        private CERTINFO mCertInfo;
        /// <summary>
        /// 证件信息结构体
        /// </summary>
        public CERTINFO CertInfo
        {
            get { return mCertInfo; }
            set { mCertInfo = value; }
        }

        /// <summary>
        /// Per CertRead's pdwInput, 1 means keyboard input and 2 means fingerprint.
        /// </summary>
        private uint mInfoInputType = 0;
        /// <summary>
        ///验证码输入方式
        /// </summary>
        public uint InfoInputType
        {
            get { return mInfoInputType; }
            set { mInfoInputType = value; }
        }

        /// <summary>
        /// Per CertRead's pdwDubiety, 0 means a normal read, 1 means the fingerprint could not be
        /// verified and 2 means it did not match.
        /// </summary>
        private uint mDubiety = 0;
        /// <summary>
        /// 可疑度
        /// </summary>
        public uint Dubiety
        {
            get { return mDubiety; }
            set { mDubiety = value; }
        }

        /// <summary>
        /// 签名
        /// </summary>
        private string mSignature = string.Empty;
        public string Signature
        {
            get { return mSignature; }
            set { mSignature = value; }
        }

        /// <summary>
        /// The setter neither copies nor disposes anything. The same Image object is shared with
        /// the code that assigned it, and a replaced Image is not disposed here.
        /// </summary>
        private Image mCertImage;
        /// <summary>
        /// 证件图片
        /// </summary>
        public Image CertImage
        {
            get { return mCertImage; }
            set { mCertImage = value; }
        }
    }
}
