/*
 * Declares the native interface for an infrared camera and managed copies of its data structures.
 * A caller opens a camera to get a handle, then passes that handle to Preview, StopPreview or
 * ReadImage_Alloc, and finally to CameraClose. Every pointer that an _Alloc function returns is
 * native memory, and it is paired with a release call: ReadImage_Free for frames and
 * FreeBinaryData for JPG buffers. The structs use the default sequential layout, so their field
 * order must match the native definitions. BytesToFRAME_TStruct rebuilds a FRAME_T from raw bytes
 * by passing them through unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;

namespace Devices
{
    /// <summary>
    /// IR Camera class
    /// </summary>
    public static class IRCamerasDeviceLib
    {
        /// <summary>
        /// 摄像头二进制数据结构
        /// </summary>
        public struct BINARYDATA_T
        {
            /// <summary>
            /// 摄像头二进制数据缓冲区地址
            /// </summary>
            public UIntPtr pData;
            /// <summary>
            /// 摄像头二进制数据缓冲区长度
            /// </summary>
            public UIntPtr cbData;
        }
        /// <summary>
        /// 帧数据结构
        /// </summary>
        public struct FRAME_T
        {
            /// <summary>
            /// 0:RGB图片,1:灰度图片
            /// </summary>
            public Int16 type;
            /// <summary>
            /// 图片数据内存块地址指针
            /// </summary>
            public UIntPtr pFrameData;
            /// <summary>
            /// 图片数据内存块长度
            /// </summary>
            public UInt32 cbFrameData;
        }

        /// <summary>
        /// 帧数据指针数组
        /// </summary>
        public struct ARRAYFRAME_T
        {
            /// <summary>
            /// Native address of the frame data, paired with nCount, the number of entries found
            /// there.
            /// </summary>
            public UIntPtr pFrame;
            /// <summary>
            /// Unsigned 16-bit, so the largest count this field can report is 65535.
            /// </summary>
            public UInt16 nCount;
        }
        /// <summary>
        /// 序列号链表指针数组
        /// </summary>
        public struct ARRAY_SERIALNUMBER
        {
            /// <summary>
            /// 序列号字符串
            /// </summary>
            public IntPtr pSerialNumber;
            /// <summary>
            /// 下一个数据
            /// </summary>
            public IntPtr pNext;
        }

        /// <summary>
        /// FRAME_T.type is an Int16, so mapping it to this enum needs an explicit cast. RGB and
        /// Gray match the 0 and 1 values documented on that field, and None and Unknown lie outside
        /// those two.
        /// </summary>
        public enum FrameType
        {
            /// <summary>
            /// RGB图片
            /// </summary>
            RGB = 0,
            /// <summary>
            /// 灰度图片
            /// </summary>
            Gray = 1,
            /// <summary>
            /// 无效图片
            /// </summary>
            None = 22,
            /// <summary>
            /// 未知数据
            /// </summary>
            Unknown = 9999
        }

        /// <summary>
        /// 打开虹膜摄像头
        /// </summary>
        /// <returns>摄像头句柄</returns>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr CameraOpen();

        /// <summary>
        /// 关闭虹膜摄像头
        /// </summary>
        /// <param name="hCamera">摄像头句柄</param>
        [DllImport("mulcamera.dll")]
        public static extern void CameraClose(UIntPtr hCamera);

        /// <summary>
        /// 预览虹膜摄像头
        /// </summary>
        /// <param name="hCamera">摄像头句柄</param>
        /// <param name="hParent">使用哪个窗体的指针作为预览窗口画布</param>
        /// <returns></returns>
        [DllImport("mulcamera.dll")]
        public static extern Int32 Preview(UIntPtr hCamera, UInt32 hParent);

        /// <summary>
        /// 读虹膜摄像头缓冲区的图像（TYPE_MODE=TYPE_FRAME）
        /// </summary>
        /// <param name="hCamera">摄像头句柄</param>
        /// <returns>帧数据结构的指针,详见“FRAME_T结构”</returns>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr ReadImage_Alloc(UIntPtr hCamera);

        /// <summary>
        /// Has the same shape as ReadImage_Alloc. It takes the handle from CameraOpen and returns a
        /// native address as UIntPtr rather than a managed buffer, so the data behind it has to be
        /// read through Marshal.
        /// </summary>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr ReadImage_Alloc_bmp(UIntPtr hCamera);

        /// <summary>
        /// 释放ReadImage_Alloc读出的图像占用的内存
        /// </summary>
        /// <param name="pFrame">需要释放的帧数据结构的指针</param>
        /// <returns>帧数据结构的指针,详见“FRAME_T结构”</returns>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr ReadImage_Free(UIntPtr pFrame);

        /// <summary>
        /// 关闭摄像头预览
        /// </summary>
        /// <param name="hCamera">摄像头句柄</param>
        /// <returns></returns>
        [DllImport("mulcamera.dll")]
        public static extern UInt32 StopPreview(UIntPtr hCamera);

        /// <summary>
        /// 获取设备列表【保留接口】
        /// </summary>
        /// <param name="pFrame"></param>
        /// <returns></returns>
        [DllImport("mulcamera.dll")]
        public static extern IntPtr GetSerialNumber_Alloc(UIntPtr pFrame);

        /// <summary>
        /// 将BMP图像转换成JPG格式图片
        /// </summary>
        /// <param name="pBmpData">BMP图像缓冲区指针</param>
        /// <param name="cbBmp">缓冲区长度</param>
        /// <returns></returns>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr BMP2JPG_Alloc(UIntPtr pBmpData, UInt32 cbBmp);

        /// <summary>
        /// 将BMP图像转换成JPG格式图片
        /// </summary>
        /// <param name="pBmpData">BMP图像缓冲区</param>
        /// <param name="cbBmp">缓冲区长度</param>
        /// <returns></returns>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr BMP2JPG_Alloc(Byte[] pBmpData, UInt32 cbBmp);

        /// <summary>
        /// 释放JPG图像缓冲区的内存
        /// </summary>
        /// <param name="pFrame"></param>
        /// <returns></returns>
        [DllImport("mulcamera.dll")]
        public static extern UIntPtr FreeBinaryData(UIntPtr pFrame);

        /// <summary>
        /// Byte[] 转结构体
        /// </summary>
        public static FRAME_T BytesToFRAME_TStruct(Byte[] arr)
        {
            // Any exception from the steps below is turned into the plain Exception thrown in the
            // catch. For example, a null arr makes the copy throw, and that ends up there.
            try
            {
                // The default instance only supplies the type for SizeOf and PtrToStructure, and
                // its zeroed fields are overwritten.
                FRAME_T structure = new FRAME_T();
                // The marshalled size depends on pointer width and padding. It is 12 bytes in a
                // 32-bit process (2 type, 2 padding, 4 pointer, 4 length) and 24 in a 64-bit one
                // (2, 6 padding, 8, 4, 4 trailing padding).
                Int32 size = Marshal.SizeOf(structure);
                // AllocHGlobal does not zero the block, so it is zeroed here: bytes that a
                // shorter arr does not overwrite stay zero.
                IntPtr buffer = Marshal.AllocHGlobal(size);
                Marshal.Copy(new byte[size], 0, buffer, size);
                // Copies at most one FRAME_T laid out for the current process bitness; a longer
                // arr is cut to size, so the copy stays inside the block.
                Marshal.Copy(arr, 0, buffer, Math.Min(arr.Length, size));
                // pFrameData keeps the address carried in the bytes. It therefore only points at
                // valid data while the native frame it came from is still allocated.
                structure = (FRAME_T)Marshal.PtrToStructure(buffer, structure.GetType());
                // The returned struct is a managed copy, so it no longer depends on this block
                // once the block is freed.
                Marshal.FreeHGlobal(buffer);
                return structure;
            }
            catch (Exception ex)
            {
                // Only the original message is kept, behind a FRAME_T parsing prefix. Callers
                // catching a specific exception type will only see Exception.
                throw new Exception("解析FRAME_T数据异常：" + ex.Message);
            }
        }

    }
}
