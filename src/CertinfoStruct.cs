using System;
using System.Runtime.InteropServices;

namespace Devices
{
    /// <summary>
    /// Sequential ANSI layout. Each ByValTStr SizeConst is an inline char array that includes the
    /// terminating null, so the usable length is SizeConst minus 1 (for example 19 characters for
    /// the number).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct CERTINFO
    {
        public UInt32 cbSize;            //	The size, in bytes, of this structure.
        /// <summary>
        ///NULL-terminated string. 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCertificateType; //Certificate type,	
        /// <summary>
        /// NULL-terminated string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string szCertificateNumber;// Certificate number.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szIssuer;// Certificate Issuer.
        /// <summary>
        ///  NULL-terminated string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBeginTime;// Start time of the validity of certificate.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEndTime;// Expire time of the validity of certificate.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szName;// Name
        /// <summary>
        /// NULL-terminated string.		
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string szSex;// Male or Female
        /// <summary>
        /// NULL-terminated string.		
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBirthday;// Date of birth.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szNationality;//Nationality.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>		
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCountry;//Country,
        /// <summary>
        /// NULL-terminated string.		
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szAddr;// Address.
        /// <summary>
        /// NULL-terminated string.	预留域
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szNote;// Note string 

        /// <summary>
        /// 护照id
        /// </summary>
        public string szPassPortId;
        ///持有通行证签发次数（港澳） 
        public string szSignCount;
        ///港澳通行证类型（港澳） 
        public string szCardType;
        /// 英文名（港澳台）
        public string szEnName;
        /// <summary>
        /// 中文名（港澳台）
        /// </summary>
        public string szChNationality;
        /// <summary>
        /// The fields from szPassPortId onward have no MarshalAs attribute, so each one marshals as
        /// a string pointer rather than an inline buffer. That makes this struct unsuitable
        /// wherever a native fixed-size layout is expected.
        /// </summary>
        public string szVersion;//版本号
    }
    /// <summary>
    /// Wrapper whose payload layout is chosen by iType. pCertInfo points to unmanaged memory
    /// holding a struct of that type, and cbCertInfo is its byte size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct CERTINFOEX
    {
        public UInt32 cbSize;        //The size, in bytes, of this structure.
        /// <summary>
        /// 0 means CH_CERTINFO, 1 means FID_CERTINFO and 2 means GID_CERTINFO. Any other value
        /// leaves the payload layout undefined.
        /// </summary>
        public Int32 iType;          //类型0：CH_CERTINFO，1：FID_CERTINFO，2：GID_CERTINFO
        public IntPtr pCertInfo;
        public UInt32 cbCertInfo;
    }
    /// <summary>
    /// CERTINFOEX.iType的取值：pCertInfo所指结构的类型
    /// </summary>
    public enum CertInfoType
    {
        /// <summary>
        /// CH_CERTINFO
        /// </summary>
        ID = 0,
        /// <summary>
        /// FID_CERTINFO
        /// </summary>
        FID = 1,
        /// <summary>
        /// GID_CERTINFO
        /// </summary>
        GID = 2,
    }
    /// <summary>
    /// Same field order and sizes as CERTINFO, but with Unicode, so each SizeConst counts UTF-16
    /// chars. For example, szAddr takes 512 bytes here compared with 256 in CERTINFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CH_CERTINFO
    {
        /// <summary>
        /// This must be set to Marshal.SizeOf(typeof(CH_CERTINFO)) before it is passed to CertRead.
        /// </summary>
        public UInt32 cbSize;            //	The size, in bytes, of this structure.
        /// <summary>
        ///NULL-terminated string. 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCertificateType; //Certificate type,	
        /// <summary>
        /// NULL-terminated string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string szCertificateNumber;// Certificate number.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szIssuer;// Certificate Issuer.
        /// <summary>
        ///  NULL-terminated string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBeginTime;// Start time of the validity of certificate.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEndTime;// Expire time of the validity of certificate.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szName;// Name
        /// <summary>
        /// NULL-terminated string.		
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string szSex;// Male or Female
        /// <summary>
        /// NULL-terminated string.		
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBirthday;// Date of birth.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szNationality;//Nationality.
        /// <summary>
        /// NULL-terminated string.	
        /// </summary>		
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCountry;//Country,
        /// <summary>
        /// NULL-terminated string.		
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szAddr;// Address.
        /// <summary>
        /// NULL-terminated string.	预留域
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szNote;// Note string 
    }
    /// <summary>
    /// 居住证信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FID_CERTINFO
    {
        /// <summary>
        /// Unicode layout, and SizeConst counts chars. Fields must keep this order and these sizes,
        /// because the native side fills the struct byte by byte.
        /// </summary>
        public uint cbSize;//The size, in bytes, of this structure.
        /// <summary>
        /// 英文名
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szEnName;
        /// <summary>
        /// 中文名
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szChName;
        /// <summary>
        /// 国家地区
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szNationality;
        /// <summary>
        /// 中文地区
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szChNationality;
        /// <summary>
        /// 性别
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string szSex;
        /// <summary>
        /// 生日
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBirthday;
        /// <summary>
        /// 住址
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szAddr;
        /// <summary>
        /// 证件号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szCertificateNumber;
        /// <summary>
        /// 签发机关
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szIssuer;
        /// <summary>
        /// 起始日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBeginTime;
        /// <summary>
        /// 终止日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEndTime;
        /// <summary>
        /// 版本号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szVersion;
    }
   
    /// <summary>
    /// 港澳通行证信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct GID_CERTINFO
    {
        /// <summary>
        /// Set this to Marshal.SizeOf(typeof(GID_CERTINFO)) before the native call fills the
        /// struct.
        /// </summary>
        public UInt32 cbSize;       //!< 本结构大小

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szName;        //!< 姓名

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string szSex;       //!< 性别

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBirthday;    //!< 出生日期

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szAddr;        //!< 地址

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szCertificateNumber;//!< 证件号码

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szIssuer;            //!< 签发机关

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBeginTime;         //!< 有效期开始时间

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEndTime;           //!< 有效期截止时间

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string szPassPortId;        //!< 通行证号码，仅码厂一代证支持

        /// <summary>
        /// Twelve chars including the null terminator, so the count holds at most 11 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public string szSignCount;           //!<  签发次数，部颁格式一代证及二代证支持

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
        public string sztCardType;           //!<  港澳通行证类型，例如极窄式，港澳一代证、港澳二代证、部颁格式二代证支持 
    }
    /// <summary>
    /// ANSI layout passed by ref to CertReadImage. cbSize must be filled in before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,CharSet=CharSet.Ansi)]
    public struct IMAGEPARAM
    {
        public uint cbSize;//The size, in bytes, of this structure.
        /// <summary>
        /// NULL-terminated ANSI string
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCertificateType;// 	Describes various types of certificates. 
        /// <summary>
        /// This is an input-method code; the InputEnum values fit it.
        /// </summary>
        public uint dwInput;// Input method.
        /// <summary>
        /// This is an image-type code; the PictureTypeEnum values fit it.
        /// </summary>
        public uint dwType;// Image type of the output image data.		
    }
}
