/*
 * Declares native entry points for card, certificate, camera, fingerprint, device-listing and
 * face-detection libraries. Each library except the face detector hands out a UIntPtr handle from
 * its open call, and its later calls take that handle; the face detector uses IntPtr instead. Text
 * comes back in caller-sized StringBuilder buffers and images in caller-allocated byte arrays, so
 * any size argument passed alongside should describe those buffers.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
namespace Devices
{
    public static class DeviceLib
    {
        ///ascii码
        [DllImport("cardin.dll")]
        public static extern UIntPtr CardOpen(String pszConnectionString, String pszLicenseKey);
        [DllImport("cardin.dll")]
        public static extern uint CardClose(UIntPtr hCard);
        /// <summary>
        /// Native code writes pszCard and pszSignature up to each builder's capacity, so set it
        /// first; pdwVariety gets a VarietyEnum code, e.g. 77 ('M') for a magnetic card.
        /// </summary>
        [DllImport("cardin.dll")]
        public static extern uint CardRead(UIntPtr hCard, StringBuilder pszCard, out UInt32 pdwVariety, StringBuilder pszSignature);
        [DllImport("cardin.dll")]
        public static extern uint CardOption(uint uID, StringBuilder pszValue, uint nMaxSize);

        ///unicode
        [DllImport("certin.dll", CharSet = CharSet.Unicode)]
        public static extern UIntPtr CertOpen(string pszConnectionString, string pszLicenseKey);
        /// <summary>
        /// Only CertOpen declares CharSet.Unicode, so its strings go out as UTF-16; the other
        /// certin.dll imports use default marshaling.
        /// </summary>
        [DllImport("certin.dll")]
        public static extern uint CertClose(UIntPtr hCert);
        /// <summary>
        /// pInfo maps onto CH_CERTINFO's fixed UTF-16 fields; no length goes with pImageBuf, so it
        /// must already be large enough.
        /// </summary>
        [DllImport("certin.dll")]
        public static extern uint CertRead(UIntPtr hCert, ref CH_CERTINFO pInfo, Byte[] pImageBuf, out uint pImageBufSize, out uint pdwInput, out uint pdwDubiety, StringBuilder pszSignature);
        /// <summary>
        /// Only the CERTINFOEX header is marshaled; the caller allocates cbCertInfo bytes at
        /// pCertInfo, reads them back as the type iType names (0 CH, 1 FID, 2 GID), then frees
        /// them.
        /// </summary>
        [DllImport("certin.dll")]
        public static extern uint CertReadEx(UIntPtr hCert, ref CERTINFOEX pInfo, Byte[] pImageBuf, out  uint pImageBufSize, out uint pdwInput, out uint pdwDubiety, StringBuilder pszSignature);
        /// <summary>
        /// Unlike CertRead, dwLength bounds pData, and IMAGEPARAM selects certificate type, input
        /// method and output image type.
        /// </summary>
        [DllImport("certin.dll")]
        public static extern uint CertReadImage(UIntPtr hCert, Byte[] pData, uint dwLength, ref IMAGEPARAM pParam);
        [DllImport("certin.dll")]
        public static extern uint CertReadImage2(UIntPtr hCert, Byte[] pData, uint dwLength, ref IMAGEPARAM pParam);
        [DllImport("certin.dll")]
        public static extern uint CertOption(uint uID, StringBuilder pszValue, uint nMaxSize);

        ///ascii
        [DllImport("camerain.dll")]
        public static extern UIntPtr CameraOpen(string pszConnectionString, string pszLicenseKey);
        [DllImport("camerain.dll")]
        public static extern uint CameraClose(UIntPtr hCamera);
        [DllImport("camerain.dll")]
        public static extern uint CameraPreview(UIntPtr hCamera, uint hParent);
        [DllImport("camerain.dll")]
        public static extern uint CameraReadImage(UIntPtr hCamera, Byte[] pData, uint dwLength);
        /// <summary>
        /// A bool return is marshaled as a 4-byte Win32 BOOL, here and in the other bool imports.
        /// </summary>
        [DllImport("camerain.dll")]
        public static extern bool CameraStop(UIntPtr hCamera);
        /// <summary>
        /// Opens a camera by IP address and port; pass its handle to the other Ex calls.
        /// </summary>
        [DllImport("CamerainEx.dll")]
        public static extern UIntPtr CameraOpenEx(string pCameraIP, int wPort);
        [DllImport("CamerainEx.dll")]
        public static extern bool CameraCloseEx(UIntPtr hCamera);
        [DllImport("CamerainEx.dll")]
        public static extern bool CameraPreviewEx(UIntPtr hCamera, uint hParent);
        [DllImport("CamerainEx.dll")]
        public static extern uint CameraReadImageEx(UIntPtr hCamera, Byte[] pData, uint dwLength);
       
        ///指纹
        [DllImport("fingerprint.dll")]
        public static extern UIntPtr ZAZOpen(string pDriverType);
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZClose(UIntPtr hFinger);
        /// <summary>
        /// ImageSize goes by reference, so it carries a value in and receives the native value
        /// back.
        /// </summary>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZReadImage(UIntPtr hFinger, byte[] ImgData, ref int ImageSize);
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZShowFingerData(UIntPtr hFinger, IntPtr hWnd, byte[] ImgData);
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZDetectFinger(UIntPtr hFinger, IntPtr hWnd, int nMsg);
        /// <summary>
        /// No sizes are passed, so pImage and pTemplet must be preallocated.
        /// </summary>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZGetCharacterCode(UIntPtr hFinger, byte[] pImage, byte[] pTemplet);
        /// <summary>
        /// Two sized inputs feed pDataBuffer; nBufferSize goes in by reference and may come back
        /// changed.
        /// </summary>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZMergeTemplate(UIntPtr hFinger, byte[] pBufferA, int nBufferASize, byte[] pBufferB, int nBufferBSize, byte[] pDataBuffer, ref int nBufferSize);
        [DllImport("fingerprint.dll")]
        public static extern int ZAZErr2Str(StringBuilder pBuffer);



        //device info
        [DllImport("DeviceInfo.dll")]
        public static extern int Open(ref UIntPtr hDevice);

        [DllImport("DeviceInfo.dll")]
        public static extern void Close(UIntPtr hDevice);

        /// <summary>
        /// Returns a raw pointer in p and a count in pnNum; nothing is marshaled automatically, so
        /// entries need manual reading.
        /// </summary>
        [DllImport("DeviceInfo.dll")]
        public static extern int GetAllDevSeries(UIntPtr hDevice, ref IntPtr p, ref uint pnNum);

        /// <summary>
        /// Later members number on implicitly: FD_ERROR_UNKNOWN is 1 and FD_ERROR_OPEN_THREAD is 5.
        /// </summary>
        public enum FD_Result
        {
            FD_OK = 0,
            FD_ERROR_UNKNOWN,              //!< 未知错误
            FD_ERROR_NO_CAMERA,            //!< 未找到相机
            FD_ERROR_OPEN_CAMERA,          //!< 打开相机失败
            FD_ERROR_INVALID_HANDLE,       //!< 不合法的句柄
            FD_ERROR_OPEN_THREAD,          //!< 打开线程失败
        }

        /// <summary>
        /// pData's length comes from dwLen (SizeParamIndex = 1); keep any delegate passed to
        /// StartDetect referenced while detection runs so the collector cannot free it.
        /// </summary>
        public delegate bool IMAGEDATAPROC(IntPtr hFacedetect, int dwLen, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pData);

        /// <summary>
        /// These imports bind by export ordinal, so the C# names are free but each ordinal must
        /// match the DLL; by default fps is 25 and the area spans (0,0) to (320,240).
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#2", SetLastError = true, 
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern FD_Result DllOpen(ref IntPtr hFacedetect, IntPtr hForm, int fps = 25, int left = 0,
		    int top = 0, int right = 320, int bottom = 240);

        [DllImport("zdfacedetect.dll", EntryPoint = "#1", SetLastError = true, 
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern FD_Result DllClose(IntPtr hFacedetect);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the native error code after a call.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#6", SetLastError = true, 
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern FD_Result StartDetect(IntPtr hFacedetect, 
            int width, int height, string saveImagePath, IMAGEDATAPROC lpImageDataFunc);

        [DllImport("zdfacedetect.dll", EntryPoint = "#3", SetLastError = true,
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern FD_Result PauseDetect(IntPtr hFacedetect);

        [DllImport("zdfacedetect.dll", EntryPoint = "#7", SetLastError = true, 
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern FD_Result StartPreview(IntPtr hFacedetect);

        [DllImport("zdfacedetect.dll", EntryPoint = "#4", SetLastError = true, 
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern FD_Result PausePreview(IntPtr hFacedetect);

        /// <summary>
        /// Takes StartDetect's size and path arguments without a callback.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#5", SetLastError = true,
            CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern FD_Result SavePicture(IntPtr hFacedetect,
		    int width, int height, string saveImagePath);
    }
}
