/*
 * Managed copies of native certificate records and device serial entries, passed by ref to the
 * reader and enumeration calls. Layout is sequential in declaration order, so field order and each
 * SizeConst must match the native side. A ByValTStr field is an inline character array. Its last
 * slot holds the terminator, so SizeConst minus one slots carry text. The default struct CharSet
 * is Ansi, so slots are bytes: szName, with 32 slots, holds at most 31 bytes, which is 15
 * characters under a double-byte code page.
 * CH_CERTINFO, which the Unicode reader fills, is Unicode instead: its slots are UTF-16 chars.
 */
using System;
using System.Runtime.InteropServices;

namespace Devices
{
    /// <summary>
    /// 证件信息结构体
    /// </summary>
    public struct CERTINFO
    {
        public UInt32 cbSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCertificateType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string szCertificateNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szIssuer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBeginTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEndTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szName;
        /// <summary>
        /// Three slots leave two bytes of text plus the terminator, which is one double-byte
        /// character.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string szSex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBirthday;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szNationality;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCountry;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szAddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szNote;
        /// <summary>
        /// These six strings have no MarshalAs, so each is marshalled as a pointer to a separate
        /// ANSI string rather than as inline characters.
        /// </summary>
        public string szPassPortId;
        public string szSignCount;
        public string szCardType;
        public string szEnName;
        public string szChNationality;
        public string szVersion;
    }

    /// <summary>
    /// 证件信息扩展结构体(支持各种证件)
    /// </summary>
    public struct CERTINFOEX
    {
        public UInt32 cbSize;
        public Int32 iType;
        /// <summary>
        /// pCertInfo is a raw address and cbCertInfo is the length of the block behind it. Nothing
        /// behind that address is marshalled automatically; it has to be read separately, for
        /// example with Marshal.PtrToStructure.
        /// </summary>
        public IntPtr pCertInfo;
        public UInt32 cbCertInfo;
    }

    /// <summary>
    /// 二代证信息结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CH_CERTINFO
    {
        /// <summary>
        /// Has the same fields and sizes as the first twelve of CERTINFO. This is the layout that
        /// CertRead fills.
        /// </summary>
        public UInt32 cbSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCertificateType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string szCertificateNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szIssuer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBeginTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szEndTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string szSex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szBirthday;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szNationality;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string szCountry;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szAddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szNote;
    }

    /// <summary>
    /// 设备序列号信息
    /// </summary>
    public struct DevSeries
    {
        public UInt32 cbSize;
        public Byte type;
        /// <summary>
        /// An inline byte array has alignment 1, so it follows type directly. The struct spans 4 +
        /// 1 + 260 = 265 bytes, and padding to the 4-byte alignment of cbSize makes Marshal.SizeOf
        /// 268.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szSeries;
    }
}
