/*
 * Declares P/Invoke bindings into mulcamera.dll for the infrared liveness camera, plus the structs
 * used to read its native buffers. CameraOpen returns the handle that the preview, frame-reading
 * and close calls take. Per their comments, frames from ReadImage_Alloc have ReadImage_Free, and
 * the BINARYDATA_T pointer returned by BMP2JPG_Alloc has FreeBinaryData. BytesToFRAME_TStruct
 * turns raw bytes into a FRAME_T. The class keeps no state, so handles and buffers stay with the
 * caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Devices
{
    /// <summary>
    /// 红外活体验证支持库类
    /// </summary>
    public static class IRCamerasDeviceLib
    {
        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns>设备句柄</returns>
        [DllImport("mulcamera.dll", EntryPoint = "CameraOpen")]
        public static extern UIntPtr CameraOpen();

        /// <summary>
        /// 关闭摄像头。
        /// </summary>
        /// <param name="hCamera">设备句柄</param>
        [DllImport("mulcamera.dll", EntryPoint = "CameraClose")]
        public static extern void CameraClose(UIntPtr hCamera);

        /// <summary>
        /// 预览
        /// </summary>
        /// <param name="hCamera">设备句柄</param>
        /// <param name="hParent">父窗口句柄</param>
        [DllImport("mulcamera.dll", EntryPoint = "Preview")]
        public static extern Int32 Preview(UIntPtr hCamera, uint hParent);

        /// <summary>
        /// 读取一帧数据，保存为JPG格式后实时显示到窗口对象中。并返回原始数据。
        /// </summary>
        /// <param name="hCamera">设备句柄</param>
        /// <returns>原始数据缓冲区指针</returns>
        [DllImport("mulcamera.dll", EntryPoint = "ReadImage_Alloc")]
        public static extern UIntPtr ReadImage_Alloc(UIntPtr hCamera);


        /// <summary>
        /// 读取一帧BMP格式数据，保存为JPG格式后实时显示到窗口对象中。并返回原始数据。
        /// </summary>
        /// <param name="hCamera">设备句柄</param>
        /// <returns>原始数据缓冲区指针</returns>
        [DllImport("mulcamera.dll", EntryPoint = "ReadImage_Alloc_bmp")]
        public static extern UIntPtr ReadImage_Alloc_bmp(UIntPtr hCamera);

        /// <summary>
        /// 将要释放原始缓冲区
        /// </summary>
        /// <param name="pFrame">原始数据缓冲区指针</param>
        /// <returns>成功or错误代码</returns>
        [DllImport("mulcamera.dll", EntryPoint = "ReadImage_Free")]
        public static extern UIntPtr ReadImage_Free(UIntPtr pFrame);

        /// <summary>
        ///  停止采集
        /// </summary>
        [DllImport("mulcamera.dll", EntryPoint = "StopPreview")]
        public static extern UInt32 StopPreview(UIntPtr hCamera);

        /// <summary>
        /// 获取采集帧的序列号，xml格式的字符串。
        /// </summary>
        /// <param name="pFrame">原始数据缓冲区指针</param>
        [DllImport("mulcamera.dll", EntryPoint = "GetSerialNumber_Alloc")]
        public static extern IntPtr GetSerialNumber_Alloc(UIntPtr pFrame);

        /// <summary>
        /// 将BMP格式的图像数据转化为JPG图像数据
        /// </summary>
        /// <param name="pBmpData">BMP格式图像数据</param>
        /// <param name="cbBmp">BMP大小</param>
        /// <returns>JPG格式数据指针,这个指针存储的结构体是BINARYDATA_T*</returns>
        [DllImport("mulcamera.dll", EntryPoint = "BMP2JPG_Alloc")]
        public static extern UIntPtr BMP2JPG_Alloc(UIntPtr pBmpData, UInt32 cbBmp);


        /// <summary>
        /// Binds the same native entry point as the pointer overload, but takes a managed byte
        /// array that interop passes as a pointer to its data; cbBmp is passed as given and is not
        /// taken from the array length.
        /// </summary>
        [DllImport("mulcamera.dll", EntryPoint = "BMP2JPG_Alloc")]
        public static extern UIntPtr BMP2JPG_Alloc(Byte[] pBmpData, UInt32 cbBmp);

        /// <summary>
        /// 释放指定的数据
        /// </summary>
        /// <param name="pFrame">数据指针</param>
        [DllImport("mulcamera.dll", EntryPoint = "FreeBinaryData")]
        public static extern UIntPtr FreeBinaryData(UIntPtr pFrame);


        /// <summary>
        /// Rebuilds a FRAME_T by copying the bytes into a temporary unmanaged block sized to the
        /// struct, then marshalling that block back into a managed value.
        /// </summary>
        public static FRAME_T BytesToFRAME_TStruct(Byte[] arr)
        {
            try
            {
                FRAME_T scanfRes = new FRAME_T();
                // The size follows the sequential field layout with padding: 2 + 6 padding + 8 + 4
                // + 4 padding = 24 bytes in a 64-bit process, and 2 + 2 + 4 + 4 = 12 in a 32-bit
                // one.
                int dwSizes = Marshal.SizeOf(scanfRes);
                IntPtr structPtr = Marshal.AllocHGlobal(dwSizes);
                // Copies at most the struct size, so from a 40-byte array in a 64-bit process only
                // the first 24 bytes are used.
                Marshal.Copy(arr, 0, structPtr, Math.Min(arr.Length, dwSizes));
                scanfRes = (FRAME_T)Marshal.PtrToStructure(structPtr, scanfRes.GetType());

                // The returned struct is a separate managed value, so the block can be released
                // right after marshalling.
                Marshal.FreeHGlobal(structPtr);

                return scanfRes;
            }
            catch (Exception ex)
            {
                // Any failure, including a null array, is rethrown as a plain Exception whose
                // message is a fixed prefix plus the original message.
                throw new Exception("字节流转FRAME_T结构体出现错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 实时数据
        /// </summary>
        public struct ARRAYFRAME_T
        {
            public UIntPtr pFrame;   //实时数据内存地址
            public ushort nCount;    //实时数据帧数
        };

        public struct ARRAY_SERIALNUMBER
        {
            public IntPtr pSerialNumber;	//任意字节流内存首地址
            public IntPtr pNext;	//下一个序列号
        }

        /// <summary>
        /// 任意字节流
        /// </summary>
        public struct BINARYDATA_T
        {
            public UIntPtr pData;	//任意字节流内存首地址
            /// <summary>
            /// Pointer-width, so this size field is 4 bytes in a 32-bit process and 8 in a 64-bit
            /// one.
            /// </summary>
            public UIntPtr cbData;	//任意字节流大小
        };

        public struct FRAME_T
        {
            public Int16 type;		//帧类型
            public UIntPtr pFrameData;	//帧数据
            public UInt32 cbFrameData;	//帧数据大小
        };

        /// <summary>
        /// 实时数据类型：彩色、灰度、空
        /// </summary>
        public enum FrameType
        {
            RGB = 0,    //彩色
            Gray = 1,   //灰度
            None = 22,  //空值
            Unknown = 9999,  //未知
        };
    }
}
