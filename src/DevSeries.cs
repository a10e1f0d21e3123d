/*
 * Sequential Ansi record of a device series: size header, type byte and a fixed 260-character
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace Devices
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DevSeries
    {
        public UInt32 cbSize;
        public Byte type;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szSeries;
    }
}
