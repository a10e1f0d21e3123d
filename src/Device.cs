/*
 * Wraps several native devices behind one class: a card reader, a certificate reader, three kinds
 * of camera, a fingerprint unit, a device enumerator and a face detector. Each native handle field
 * doubles as open/closed state. Open methods store a non-zero handle, the Is*Open properties test
 * it, and close methods reset it to zero once the native close succeeds. Failures become
 * DeviceErrorEventArgs raised through OnError, mostly via LastErrorToArgs and GetErrorMsg. Card
 * reads arrive as window messages, which PreFilterMessage turns into OnReceived events. Driver,
 * key and camera address properties must be set before the matching Open call, and Dispose uses
 * CameraDriver to pick the camera close routine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Devices
{
    /// <summary>
    /// Implements IMessageFilter so that, when constructed with wmsg true, it sees the
    /// application's window messages before dispatch and can react to the card reader's
    /// notification message.
    /// </summary>
    public class Device : IDisposable, IMessageFilter
    {
        /// <summary>
        /// Used only in LastErrorToArgs, right after a native call has failed. The value is the
        /// calling thread's last Win32 error at that moment, so no other native call may run
        /// between the failure and this read, or the reported code belongs to that later call.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetLastError();
        /// <summary>
        /// Stored through CertReadType; no method shown here branches on it.
        /// </summary>
        public enum CertReadTypeEnum
        {
            /// <summary>
            /// 手动读取
            /// </summary>
            Manual = 0, 

            /// <summary>
            /// 自动读取
            /// </summary>
            Auto = 1,
        }

        /// <summary>
        /// Signature of OnError handlers; the args carry a numeric ErrorID and a Message chosen by
        /// GetErrorMsg, FD_ShowError, ZAZErr2Str or an exception.
        /// </summary>
        public delegate void OnErrorHandler(object sender, DeviceErrorEventArgs e);
        /// <summary>
        /// Raised directly at every failure site, so attach a handler before calling any method
        /// that can fail.
        /// </summary>
        public event OnErrorHandler OnError;

        public delegate void ReceivedHandler(object sender, DeviceReceivedEventArgs e);
        /// <summary>
        /// Raised from PreFilterMessage once a card has been read successfully. The args carry
        /// DeviceType Card and the card number, type, signature and reader handle.
        /// </summary>
        public event ReceivedHandler OnReceived;

        /// <summary>
        /// A zero value means the device is closed. IsCardOpen and the other Is*Open properties
        /// compare these handles with zero, so any code that sets a handle also changes the
        /// reported state.
        /// </summary>
        private UIntPtr m_CardHandle;
        private UIntPtr m_CertHandle;
        /// <summary>
        /// Shared by the plain, network and IR camera paths, so IsCameraOpen is true whichever kind
        /// opened it, and only one camera kind can be open per instance.
        /// </summary>
        private UIntPtr m_CameraHandle;
        private UIntPtr m_FingerHandle;
        private UIntPtr m_DeviceHandle;
        /// <summary>
        /// Uses IntPtr rather than UIntPtr because DllOpen fills it through a ref parameter of that
        /// type.
        /// </summary>
        private IntPtr m_FaceHandle;

        /// <summary>
        /// Driver strings go into the option strings built by CardOpen, CertOpen and CameraOpen.
        /// m_FingerDriver is passed unchanged to ZAZOpen, and m_CameraDriver also selects the close
        /// routine in Dispose.
        /// </summary>
        private string m_CardDriver;
        private string m_CertDriver;
        private string m_CameraDriver;
        private string m_FingerDriver;

        /// <summary>
        /// Passed as the second argument of the native open call for the matching device.
        /// </summary>
        private string m_CardKey;
        private string m_CertKey;
        private string m_CameraKey;
        private CertReadTypeEnum m_CertReadType;

        /// <summary>
        /// Records whether the constructor registered this instance as a message filter, so Dispose
        /// removes exactly what was added.
        /// </summary>
        private bool m_bHasMessageFilter;
        /// <summary>
        /// Used together with m_CameraPort only by CameraOpenEx, which opens the camera by address
        /// instead of by driver.
        /// </summary>
        private string m_CameraIP;
        private int m_CameraPort;

        /// <summary>
        /// Does not register a message filter, so this instance never receives card notifications.
        /// CardOpen still works, but no OnReceived events follow.
        /// </summary>
        public Device()
        {
            // The shared flag is set to false on every construction, whichever constructor is
            // used.
            DeviceParams.EnabledFSR = false;
            // Adopts a certificate reader handle that an earlier instance published from CertOpen.
            // IsCertOpen is then already true, and CertOpen will not open the reader a second
            // time.
            if (DeviceParams.CertHandle != UIntPtr.Zero)
                m_CertHandle = DeviceParams.CertHandle;
        }

        /// <summary>
        /// When wmsg is true, the instance is added to the application's message filters, so
        /// PreFilterMessage sees the card message that CardOpen asks the reader to post.
        /// </summary>
        public Device(bool wmsg)
        {
            DeviceParams.EnabledFSR = false;
            m_bHasMessageFilter = wmsg;
            // The filter is added only when wmsg is true, and Dispose removes it then.
            if (m_bHasMessageFilter)
                Application.AddMessageFilter(this);

            if (DeviceParams.CertHandle != UIntPtr.Zero)
                m_CertHandle = DeviceParams.CertHandle;
        }

        /// <summary>
        /// Closes every device in turn and ignores the Boolean results, so one failing close (which
        /// still raises OnError) does not stop the later ones. Each close is a no-op when its
        /// handle is already zero, so Dispose is safe to call on an instance that never opened
        /// anything.
        /// </summary>
        public void Dispose()
        {
            CardClose();
            CertClose();
            closeFinger();
            DeviceClose();
            FaceClose();
            
            // The camera close routine must match how the camera was opened, because the three
            // kinds use different native libraries. A driver equal to schema two goes to
            // CameraCloseEx, schema three to IRCameraClose, and any other value, including null,
            // to CameraClose.
            if (m_CameraDriver == DeviceParams.CAMERA_DRIVER_SCHEMA_TWO) {
                CameraCloseEx();
            } else if (m_CameraDriver == DeviceParams.CAMERA_DRIVER_SCHEMA_THREE) {
                IRCameraClose();
            } else {
                CameraClose();
            }

            // The filter is removed only if this instance registered it.
            if (m_bHasMessageFilter)
            {
                Application.RemoveMessageFilter(this);
            }
        }

        //处理华视设备的消息
        public bool PreFilterMessage(ref Message m)
        {
            // Returning false lets every other message go on to normal dispatch. Messages 1109 and
            // 1110 both return true at the end, so the filter consumes them even when no read
            // happens.
            if ((m.Msg != 1109) && (m.Msg != 1110))
            {
                return false;
            }

            // 1109 is the message number CardOpen hands to the reader, so only it triggers a read,
            // and only while a card handle is open.
            if ((m.Msg == 1109) && this.IsCardOpen)
            {
                StringBuilder stringBuilder = new StringBuilder();
                UInt32 cardType;
                StringBuilder signature = new StringBuilder();
                // A non-zero native result means success. The three buffers are then copied into a
                // fresh CardArgs.
                if (DeviceLib.CardRead(m_CardHandle, stringBuilder, out cardType, signature) != 0)
                {
                    DeviceReceivedEventArgs args = new DeviceReceivedEventArgs();
                    args.CardData = new CardArgs();
                    args.DeviceType = DeviceTypeEnum.Card;
                    args.CardData.Handle = this.m_CardHandle;
                    // Card numbers are left-padded with zeros to at least ten characters; for
                    // example "12345" becomes "0000012345", while a longer number is kept
                    // unchanged.
                    args.CardData.CardID = stringBuilder.ToString().PadLeft(10, '0');
                    args.CardData.CardType = cardType;
                    args.CardData.Signature = signature.ToString();
                    this.OnReceived(this, args);
                }
                else
                {
                    // A failed read is reported through OnError, and the message is still
                    // consumed.
                    this.LastErrorToArgs(DeviceTypeEnum.Card);
                }
            
            }
            return true;
        }

        #region Card
        /// <summary>
        /// Builds an option string of the form name=driver, join, window=hex handle, join,
        /// message=1109, using the key names and separator from DeviceParams. The reader then posts
        /// message 1109 to that window for each card. Calling it while already open returns true
        /// without reopening.
        /// </summary>
        public Boolean CardOpen(IntPtr hwnd)
        {
            if (!this.IsCardOpen)
            {
                StringBuilder sbOption = new StringBuilder();
                sbOption.Append(DeviceParams.VS_DRIVER_NAME + "=" + this.m_CardDriver);
                sbOption.Append(DeviceParams.CHAR_JOIN);
                // ToString("X") gives uppercase hex with no prefix; for example a handle of 6699
                // becomes "1A2B".
                sbOption.Append(DeviceParams.DEVICE_WM_HANDLE + "=" + hwnd.ToString("X"));
                sbOption.Append(DeviceParams.CHAR_JOIN);
                sbOption.Append(DeviceParams.DEVICE_WM_MSG + "=" + 1109.ToString());

                // A zero handle means the open failed; the Win32 last error is then reported.
                this.m_CardHandle = DeviceLib.CardOpen(sbOption.ToString(), this.m_CardKey);
                if (this.m_CardHandle == UIntPtr.Zero)
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Card);
                    return false;
                }
                System.Diagnostics.Trace.WriteLine("CardOpen Success.");
            }
            return true;
        }

        /// <summary>
        /// A zero native result counts as failure. The handle is then left non-zero, so IsCardOpen
        /// stays true and a later call can try again.
        /// </summary>
        public Boolean CardClose()
        {
            if (this.IsCardOpen)
            {
                if (DeviceLib.CardClose(this.m_CardHandle) == 0)
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Card);
                    return false;
                }
                this.m_CardHandle = UIntPtr.Zero;
                System.Diagnostics.Trace.WriteLine("CardClose Success.");
            }
            return true;
        }

        /// <summary>
        /// 取得华视读卡器的信息，如：COM1、WM1.0等
        /// </summary>
        /// <returns></returns>
        public String CardOption()
        {
            // Asks the native library for option 1 in a 1024-character buffer and keeps only the
            // returned length. A result of zero gives an empty string. No handle is passed, so it
            // does not depend on IsCardOpen.
            StringBuilder sbValue = new StringBuilder(1024);
            UInt32 nLength = DeviceLib.CardOption(1, sbValue, 1024);
            if (nLength > 0)
                return sbValue.ToString(0, (Int32)nLength);
            return String.Empty;
        }
        #endregion

        #region Cert
        /// <summary>
        /// 打开证件读取设备
        /// </summary>
        /// <returns></returns>
        public Boolean CertOpen(IntPtr hwnd)
        {
            // Only the driver name goes into the option string. A reader already open in this
            // instance, or adopted from DeviceParams by the constructor, is kept as is.
            if (!this.IsCertOpen)
            {
                StringBuilder sbOption = new StringBuilder();
                sbOption.Append(DeviceParams.VS_DRIVER_NAME + "=" + this.m_CertDriver);

                this.m_CertHandle = DeviceLib.CertOpen(sbOption.ToString(), this.m_CertKey);
                if (this.m_CertHandle == UIntPtr.Zero)
                {
                    //取得设备最后操作的错误号
                    this.LastErrorToArgs(DeviceTypeEnum.Cert);
                    return false;
                }
                // Publishes the handle so that instances constructed afterwards adopt this reader
                // instead of opening it again.
                DeviceParams.CertHandle = m_CertHandle;
                System.Diagnostics.Trace.WriteLine("CertOpen Success.");
            }
            return true;
        }

        /// <summary>
        /// 关闭证件读取设备
        /// </summary>
        /// <returns></returns>
        public Boolean CertClose()
        {
            return true;
        }

        /// <summary>
        /// 取得证件读取设备的信息，如：COM1、WM1.0等
        /// </summary>
        /// <returns></returns>
        public String CertOption()
        {
            // Same pattern as CardOption: option 1, a 1024-character buffer, and the string cut to
            // the returned length, or empty on zero.
            StringBuilder sbValue = new StringBuilder(1024);
            UInt32 nLength = DeviceLib.CertOption(1, sbValue, 1024);
            if (nLength > 0)
                return sbValue.ToString(0, (Int32)nLength);
            return String.Empty;
        }

        /// <summary>
        /// 读取证件的文字与照片
        /// </summary>
        /// <param name="certinfo">出参 证件信息</param>
        /// <param name="Input">入参 读卡的模式</param>
        /// <param name="Dubiety">出参 置信度，表示生物比对的结果 大于等于 70 则比对合格， 小于70 则比对失败</param>
        /// <param name="Signature">出参 签名信息</param>
        /// <param name="CertImage">出参 头像</param>
        /// <param name="ImageData">出参 头像数据 JPG或BMP格式</param>
        /// <returns></returns>
        public bool CertRead(ref CH_CERTINFO Certinfo, InputEnum Input, out UInt32 Dubiety, StringBuilder Signature, out Image CertImage, ref byte[] ImageData)
        {
            // Outputs are reset first, so every false return leaves Dubiety at 0 and CertImage
            // null. ImageData is replaced only on success.
            Dubiety = 0;
            CertImage = null;
            UInt32 dwInputType = (UInt32)Input.GetHashCode();
            // 5242880 is 5 × 1024 × 1024 bytes, the capacity offered for the photo. The native
            // call overwrites imageLength with the size it actually wrote.
            UInt32 imageLength = 5242880;
            UInt32 bufferLength = imageLength;
            byte[] buffer = new byte[bufferLength];

            try
            {
                if (DeviceLib.CertRead(m_CertHandle, ref Certinfo, buffer, out imageLength, out dwInputType, out Dubiety, Signature) != 0)
                {
                    // The photo is accepted only if its reported size fits the buffer. For a
                    // 40000-byte photo the array is cut to 40000 bytes. A size above 5242880 is
                    // reported through OnError as a failure.
                    if (imageLength <= bufferLength)
                    {
                        // Array.Resize creates a new array of the exact length, so the stream and
                        // ImageData hold only the photo bytes and not the unused tail.
                        Array.Resize(ref buffer, (Int32)imageLength);

                        System.IO.MemoryStream imgStream = new System.IO.MemoryStream(buffer);
                        // The MemoryStream is left open on purpose, because a GDI+ Image created
                        // from a stream needs that stream for its whole lifetime.
                        CertImage = Image.FromStream(imgStream);               
                        ImageData = buffer;
                        return true;
                    }
                    else
                    {
                        //错误格式的照片，长度超过最大长度
                        this.LastErrorToArgs(DeviceTypeEnum.Cert);
                    }
                }
                else
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Cert);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CertRead(ref ReadCertInfo readCertInfo, ref CH_CERTINFO Certinfo, InputEnum Input, out UInt32 Dubiety, StringBuilder Signature, out Image CertImage, ref byte[] ImageData)
        {
            // Same output contract as the other overload. This overload also fills readCertInfo
            // with the read mode, the certificate type and the parsed structure.
            Dubiety = 0;
            CertImage = null;
            UInt32 dwInputType = (UInt32)Input.GetHashCode();
            UInt32 imageLength = 5242880;
            UInt32 bufferLength = imageLength;
            byte[] buffer = new byte[bufferLength];

            // The extended read needs a CERTINFOEX whose pCertInfo points at an unmanaged block.
            // cbCertInfo gives the block size, and cbSize gives the size of the wrapper itself.
            CERTINFOEX ceinf = new CERTINFOEX();
            int size = Marshal.SizeOf(typeof(FID_CERTINFO));
            // Allocated before the try and freed only in the finally, so the block is released on
            // every path, including success, failure and exceptions.
            IntPtr ptr = Marshal.AllocHGlobal(size);
            ceinf.pCertInfo = ptr;
            ceinf.cbCertInfo = (UInt32)size;
            ceinf.cbSize = (UInt32)Marshal.SizeOf(typeof(CERTINFOEX));
            try
            {
                UInt32 result = 0;
                // CertReadEx is tried first. If the loaded library has no such export, the
                // EntryPointNotFoundException falls back to the older CertRead. ReadMode records
                // which call ran: 2 for the extended read, 1 for the fallback.
                try
                {
                    result = DeviceLib.CertReadEx(m_CertHandle, ref ceinf, buffer, out imageLength, out dwInputType, out Dubiety, Signature);
                    readCertInfo.ReadMode = 2;
                }
                catch (EntryPointNotFoundException)
                {
                    result = DeviceLib.CertRead(m_CertHandle, ref Certinfo, buffer, out imageLength, out dwInputType, out Dubiety, Signature);
                    readCertInfo.ReadMode = 1;
                }
                
                // A non-zero result means the native read succeeded.
                if (result != 0)
                {
                    System.Diagnostics.Trace.WriteLine("CertRead return imageLength:" + imageLength + "size:" + bufferLength);
                    if (imageLength <= bufferLength)
                    {
                        if (readCertInfo.ReadMode == 2)
                        {
                            // iType says which structure the native side wrote into the block, and
                            // the same bytes are then read as that type. An unlisted iType leaves
                            // ObjStruct and CertType unchanged, but the photo is still decoded and
                            // true returned.
                            switch (ceinf.iType)
                            {
                                case (int)CertInfoType.ID:
                                    // PtrToStructure copies the data into a managed value, so
                                    // ObjStruct stays valid after the finally frees the block.
                                    CH_CERTINFO ctf = (CH_CERTINFO)Marshal.PtrToStructure(ptr, typeof(CH_CERTINFO));
                                    readCertInfo.CertType = CertTypeEnum.ID;
                                    readCertInfo.ObjStruct = ctf;
                                    break;
                                case (int)CertInfoType.GID:
                                    GID_CERTINFO gctf = (GID_CERTINFO)Marshal.PtrToStructure(ptr, typeof(GID_CERTINFO));
                                    readCertInfo.ObjStruct = gctf;
                                    readCertInfo.CertType = CertTypeEnum.GID;
                                    break;
                                case (int)CertInfoType.FID:
                                    FID_CERTINFO fc = (FID_CERTINFO)Marshal.PtrToStructure(ptr, typeof(FID_CERTINFO));
                                    readCertInfo.ObjStruct = fc;
                                    readCertInfo.CertType = CertTypeEnum.FID;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (readCertInfo.ReadMode == 1)
                        {
                            // The fallback path fills Certinfo directly, so it is stored as is.
                            // CertType is not set on this path.
                            readCertInfo.ObjStruct = Certinfo;
                        }
                        System.Diagnostics.Trace.WriteLine("CertRead return imageLength:receive=======" + imageLength.ToString());
                        // Trims the buffer to the reported photo length, as in the simpler
                        // overload.
                        System.Array.Resize(ref buffer, (Int32)imageLength);
                        System.Diagnostics.Trace.WriteLine("CertRead return imageLength:ResizeArray to imageLength=======");
                        System.IO.MemoryStream imgStream = new System.IO.MemoryStream(buffer);
                        System.Diagnostics.Trace.WriteLine("CertRead return imageLength:FromStream length=======" + buffer.Length);
                        CertImage = Image.FromStream(imgStream);
                        System.Diagnostics.Trace.WriteLine("CertRead return imageLength:FromStream return image to result'=======");
                        ImageData = buffer;
                        System.Diagnostics.Trace.WriteLine("CertRead return imageLength:finish'=======");
                        return true;
                    }
                    else
                    {
                        //错误格式的照片，长度超过最大长度
                        this.LastErrorToArgs(DeviceTypeEnum.Cert);
                    }
                }
                else
                {
                    // The native read returned zero; the Win32 last error is reported through
                    // OnError.
                    this.LastErrorToArgs(DeviceTypeEnum.Cert);
                }
                System.Diagnostics.Trace.WriteLine("CertRead return imageLength:generate exception");
                return false;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine("CertRead return imageLength:exception:" + exc.Message);
                return false;
            }
            finally    //释放内存分配的结构 后面部门使用都不能使用
            {
                // Runs after the return value is chosen. Everything needed from the block has
                // already been copied into managed structures by then.
                Marshal.FreeHGlobal(ptr);
            }
        }

        public bool CertReadImage2(InputEnum input, CertTypeEnum certType, out Image certImage, ref byte[] certImageData)
        {
            // certImage starts as null, so every false return leaves it empty. certImageData is
            // written only on success.
            certImage = null;
            
            try
            {
                // IMAGEPARAM carries its own marshalled size, the numeric input mode, the
                // certificate type as a decimal string from certType's GetHashCode, and a fixed
                // dwType of 2.
                IMAGEPARAM imParams = new IMAGEPARAM();
                imParams.cbSize = (uint)Marshal.SizeOf(imParams);
                imParams.dwInput = (uint)input.GetHashCode();
                imParams.szCertificateType = certType.GetHashCode().ToString();
                imParams.dwType = 2;
                byte[] pContent = new byte[5242880];
                // Offers a 5242880-byte buffer; the return value is the number of bytes written,
                // and zero means failure.
                uint nBytes = DeviceLib.CertReadImage2(m_CertHandle, pContent, (uint)pContent.Length, ref imParams);
                if (nBytes != 0)
                {
                    // On success the buffer is trimmed to nBytes before decoding. For example,
                    // 30000 bytes written gives a 30000-byte image array.
                    Array.Resize(ref pContent, (Int32)nBytes);
                    System.IO.MemoryStream imgStream = new System.IO.MemoryStream(pContent);
                    certImage = Image.FromStream(imgStream);
                    certImageData = pContent;
                    return true;
                }
                else
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Cert);
                }
            }
            catch (Exception exc)
            {
                DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                args.ErrorID = -1;
                args.Message = exc.Message;
                this.OnError(this, args);
                return false;
            }
            // Reached only after a zero byte count, which has already been reported through
            // LastErrorToArgs.
            return false;
        }
        #endregion

        #region Camera
        /// <summary>
        /// 打开拍照设备
        /// </summary>
        /// <returns></returns>
        public Boolean CameraOpen()
        {
            // The option string holds only the driver name followed by the join character, and the
            // key goes as the second argument. Returns true without reopening if any camera kind
            // already holds m_CameraHandle.
            if (!this.IsCameraOpen)
            {
                StringBuilder sbOption = new StringBuilder();
                sbOption.Append(DeviceParams.VS_DRIVER_NAME + "=" + this.m_CameraDriver);
                sbOption.Append(DeviceParams.CHAR_JOIN);

                this.m_CameraHandle = DeviceLib.CameraOpen(sbOption.ToString(), this.m_CameraKey);
                if (this.m_CameraHandle == UIntPtr.Zero)
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return false;
                }
                System.Diagnostics.Trace.WriteLine("CameraOpen Success.");
            }
            return true;
        }

        /// <summary>
        /// 关闭拍照设备
        /// </summary>
        /// <returns></returns>
        public Boolean CameraClose()
        {
            // Resets the handle only when the native close returns non-zero. On failure the camera
            // still reads as open.
            if (this.IsCameraOpen)
            {
                if (DeviceLib.CameraClose(this.m_CameraHandle) == 0)
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return false;
                }
                this.m_CameraHandle = UIntPtr.Zero;
                System.Diagnostics.Trace.WriteLine("CameraClose Success.");
            }

            return true;
        }

        /// <summary>
        /// 显示摄像头的视频
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public Boolean CameraPreview(IntPtr hwnd)
        {
            // When no camera is open, the condition short-circuits and true is returned without
            // calling the library. A native result of zero means failure.
            if (this.IsCameraOpen && DeviceLib.CameraPreview(this.m_CameraHandle, (UInt32)hwnd.ToInt32()) == 0)
            {
                this.LastErrorToArgs(DeviceTypeEnum.Camera);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 关闭显示摄像头的视频
        /// </summary>
        /// <returns></returns>
        public Boolean CameraStop()
        {
            // The native stop returns a Boolean here, and false is treated as failure; a closed
            // camera returns true.
            if (this.IsCameraOpen && !DeviceLib.CameraStop(this.m_CameraHandle))
            {
                this.LastErrorToArgs(DeviceTypeEnum.Camera);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 通过摄像头取得图片，返回的图片是Image格式并通过图片的数据，图片的格式为JPG。
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public Image CameraReadImage(ref byte[] Data)
        {
            // Uses a two-call pattern. The first call passes length 0 to learn the image size,
            // then Data is replaced with an array of exactly that size and filled by the second
            // call. If the camera is closed, null is returned, Data is left unchanged and no error
            // is raised.
            Image img = null;
            if (this.IsCameraOpen)
            {
                UInt32 nLength = DeviceLib.CameraReadImage(this.m_CameraHandle, Data, 0);
                if (nLength > 0)
                {
                    // The caller's array is discarded here, so the returned Data always matches
                    // the size the library reported.
                    Data = new byte[nLength];
                    if (DeviceLib.CameraReadImage(this.m_CameraHandle, Data, nLength) != 0)
                    {
                        System.IO.MemoryStream imgStream = new System.IO.MemoryStream(Data);
                        img = Image.FromStream(imgStream);
                    }
                    else
                    {
                        this.LastErrorToArgs(DeviceTypeEnum.Camera);
                        return null;
                    }
                }
                else
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return null;
                }
            }
            return img;
        }
        #endregion

        #region IRCamera
        public Boolean IRCameraOpen()
        {
            // Takes no driver, key or address. The handle lands in the same field as the other
            // camera kinds, so it is skipped if any camera is already open.
            if (!this.IsCameraOpen)
            {
                this.m_CameraHandle = IRCamerasDeviceLib.CameraOpen();
                if (this.m_CameraHandle == UIntPtr.Zero)
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return false;
                }
                System.Diagnostics.Trace.WriteLine("CameraOpen Success.");
            }
            return true;
        }

        /// <summary>
        /// 关闭拍照设备
        /// </summary>
        /// <returns></returns>
        public Boolean IRCameraClose()
        {
            if (this.IsCameraOpen)
            {
                // The native close result is not checked. The handle is cleared and true returned
                // in every case, so this close never raises OnError.
                IRCamerasDeviceLib.CameraClose(this.m_CameraHandle);
                this.m_CameraHandle = UIntPtr.Zero;
                System.Diagnostics.Trace.WriteLine("CameraClose Success.");
            }

            return true;
        }
        /// <summary>
        /// 打开双目摄像头视频显示
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public Boolean IRCameraPreview(IntPtr hwnd)
        {
            // For this library a non-zero result means failure, which is the opposite of
            // CameraPreview. A closed camera returns true.
            if (this.IsCameraOpen && IRCamerasDeviceLib.Preview(this.m_CameraHandle, (UInt32)hwnd.ToInt32()) != 0)
            {
                this.LastErrorToArgs(DeviceTypeEnum.Camera);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 关闭双目摄像头视频显示
        /// </summary>
        /// <returns></returns>
        public Boolean IRCameraStop()
        {
            // Here zero is the failure value, as in the other camera stop and preview calls.
            if (this.IsCameraOpen && IRCamerasDeviceLib.StopPreview(this.m_CameraHandle) == 0)
            {
                this.LastErrorToArgs(DeviceTypeEnum.Camera);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取双目摄像头RGB图像
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public Image IRCameraReadRGBImage(ref byte[] Data, ref long usetime)
        {
            // Returns the first RGB or Unknown frame as an Image and its bytes in Data. If a None
            // frame comes first, it returns null with an empty Data. If neither appears, or the
            // camera is closed, it returns null with Data unchanged.
            Image img = null;
            if (this.IsCameraOpen)
            {
                // The stopwatch covers only the native allocation and capture call, and usetime
                // receives those milliseconds.
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                // The library returns a block that it owns, starting with an ARRAYFRAME_T header.
                // The block must be handed back through ReadImage_Free, which the finally does.
                UIntPtr addr = IRCamerasDeviceLib.ReadImage_Alloc(this.m_CameraHandle);
                //获取SDK分配给图像内存的时间
                usetime = stopWatch.ElapsedMilliseconds;

                try
                {
                    // The UIntPtr is converted through ulong and long to build an IntPtr, because
                    // PtrToStructure takes an IntPtr.
                    IRCamerasDeviceLib.ARRAYFRAME_T frameArray = (IRCamerasDeviceLib.ARRAYFRAME_T)Marshal.PtrToStructure(new IntPtr((long)addr.ToUInt64()), typeof(IRCamerasDeviceLib.ARRAYFRAME_T));
                    IRCamerasDeviceLib.FRAME_T frame = new IRCamerasDeviceLib.FRAME_T();
                    IntPtr ptr = new IntPtr((long)frameArray.pFrame.ToUInt64());
                    int size = Marshal.SizeOf(frame);
                    // All frame headers are copied in one go: nCount headers of the marshalled
                    // FRAME_T size. Header i is then sliced from offset size × i; for example,
                    // with nCount 3 the offsets are 0, size and 2 × size.
                    byte[] allbytes = new byte[size * frameArray.nCount];

                    //复制数据免得数据过大溢出
                    Marshal.Copy(ptr, allbytes, 0, allbytes.Length);
                    byte[] frameBytes = new byte[size];

                    for (int i = 0; i < frameArray.nCount; i++)
                    {
                        Array.Copy(allbytes, size * i, frameBytes, 0, size);
                        // Each header slice is converted into a FRAME_T that gives the frame type,
                        // the address of its pixel data and the length of that data.
                        frame = IRCamerasDeviceLib.BytesToFRAME_TStruct(frameBytes);
                        // Frames of other types, such as Gray, are skipped. An Unknown frame
                        // counts as RGB.
                        if (IRCamerasDeviceLib.FrameType.RGB.GetHashCode() == frame.type || IRCamerasDeviceLib.FrameType.Unknown.GetHashCode() == frame.type)
                        {

                            IntPtr bufAddr = new IntPtr((long)frame.pFrameData.ToUInt64());
                            // The pixel bytes are copied into managed memory before the finally
                            // frees the native block. This keeps Data and the decoded Image valid
                            // after ReadImage_Free.
                            byte[] pImage = GetBytes(bufAddr, (Int32)frame.cbFrameData);
                            Image imgTemp = this.ByteArrayToImage(pImage);
                            Data = pImage;
                            return imgTemp;
                        }
                        else if (IRCamerasDeviceLib.FrameType.None.GetHashCode() == frame.type)
                        {
                            // A None frame means the camera produced no image; Data is set to an
                            // empty array, not left unchanged.
                            Data = new byte[0];
                            return null;
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Runs on every exit, including the early returns inside the loop, so the
                    // native block is always released.
                    IRCamerasDeviceLib.ReadImage_Free(addr);
                }

            }
            return img;
        }

        public bool IRCamerasReadRGBAndGrayImage(ref Image RGBImage, ref Image GrayImage, ref byte[] RGBImageData, ref byte[] GrayImageData, ref string errMsg, ref int errType, ref long usetime)
        {
            // Fills both images in a single capture and reports the outcome in errType: 0 success,
            // 1 no RGB frame, 2 no gray frame, 3 neither, the numeric value of FrameType.None when
            // a None frame is met, and -1 with the full exception text on any exception. errMsg is
            // not touched on success.
            try
            {
                // Both outputs start as null, so the checks after the loop can tell which frame
                // types were found.
                RGBImage = null;
                GrayImage = null;

                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                // usetime measures only the native capture and allocation call.
                UIntPtr addr = IRCamerasDeviceLib.ReadImage_Alloc(this.m_CameraHandle);
                usetime = stopWatch.ElapsedMilliseconds;
                stopWatch.Reset();
                try
                {
                    IRCamerasDeviceLib.ARRAYFRAME_T frameArray = (IRCamerasDeviceLib.ARRAYFRAME_T)Marshal.PtrToStructure(new IntPtr((long)addr.ToUInt64()), typeof(IRCamerasDeviceLib.ARRAYFRAME_T));
                    IRCamerasDeviceLib.FRAME_T frame = new IRCamerasDeviceLib.FRAME_T();
                    IntPtr ptr = new IntPtr((long)frameArray.pFrame.ToUInt64());
                    int size = Marshal.SizeOf(frame);

                    byte[] allbytes = new byte[size * frameArray.nCount];
                    //复制数据免得数据过大溢出
                    Marshal.Copy(ptr, allbytes, 0, allbytes.Length);
                    byte[] frameBytes = new byte[size];

                    for (int i = 0; i < frameArray.nCount; i++)
                    {
                        Array.Copy(allbytes, size * i, frameBytes, 0, size);
                        frame = IRCamerasDeviceLib.BytesToFRAME_TStruct(frameBytes);
                        // Every frame is copied and decoded before its type is checked. A
                        // zero-length frame decodes to null through ByteArrayToImage.
                        IntPtr bufAddr = new IntPtr((long)frame.pFrameData.ToUInt64());
                        byte[] pImage = GetBytes(bufAddr, (Int32)frame.cbFrameData);
                        Image imgTemp = this.ByteArrayToImage(pImage);
                        // If several frames share a type, the later one overwrites the earlier, so
                        // the last RGB or Unknown frame and the last Gray frame are kept.
                        if (IRCamerasDeviceLib.FrameType.RGB.GetHashCode() == frame.type || IRCamerasDeviceLib.FrameType.Unknown.GetHashCode() == frame.type)
                        {
                            RGBImage = imgTemp;
                            RGBImageData = pImage;
                        }
                        else if (IRCamerasDeviceLib.FrameType.Gray.GetHashCode() == frame.type)
                        {
                            GrayImage = imgTemp;
                            GrayImageData = pImage;
                        }
                        else if (IRCamerasDeviceLib.FrameType.None.GetHashCode() == frame.type)
                        {
                            // A None frame stops the scan at once. Images found before it stay in
                            // the ref outputs, but false is returned.
                            errType = (int)IRCamerasDeviceLib.FrameType.None;
                            errMsg = "未能取得图像";
                            return false;
                        }
                    }
                }
                finally
                {
                    // The native block is freed before the null checks. Those checks only look at
                    // managed copies.
                    IRCamerasDeviceLib.ReadImage_Free(addr);
                }
                // The checks run in this order, so a capture with neither image reports 3 rather
                // than 1.
                if (RGBImage == null && GrayImage == null)
                {
                    errType = 3;
                    errMsg = "未能取得图像";
                    return false;
                }
                if (RGBImage == null)
                {
                    errType = 1;
                    errMsg = "取得RBG图片失败";
                    return false;
                }
                if (GrayImage == null)
                {
                    errType = 2;
                    errMsg = "取得GRAY图片失败";
                    return false;
                }
                errType = 0;
                return true;
            }
            catch (Exception e)
            {
                errType = -1;
                errMsg = e.ToString();
                return false;
            }
        }

        public bool IRCameraReadRGBData(ref byte[] Data, ref long usetime)
        {
            // Returns the raw bytes of the first RGB or Unknown frame without decoding them. It
            // uses the BMP variant of the capture call. It returns false with Data unchanged when
            // the camera is closed or no such frame exists. None frames are not treated specially;
            // they are simply skipped.
            if (this.IsCameraOpen)
            {
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                // This capture call differs from ReadImage_Alloc only in which native export is
                // used, and its block is freed with the same ReadImage_Free.
                UIntPtr addr = IRCamerasDeviceLib.ReadImage_Alloc_bmp(this.m_CameraHandle);
                //获取SDK分配给图像内存的时间
                usetime = stopWatch.ElapsedMilliseconds;
                stopWatch.Reset();
                try
                {
                    IRCamerasDeviceLib.ARRAYFRAME_T frameArray = (IRCamerasDeviceLib.ARRAYFRAME_T)Marshal.PtrToStructure(new IntPtr((long)addr.ToUInt64()), typeof(IRCamerasDeviceLib.ARRAYFRAME_T));
                    IRCamerasDeviceLib.FRAME_T frame = new IRCamerasDeviceLib.FRAME_T();
                    IntPtr ptr = new IntPtr((long)frameArray.pFrame.ToUInt64());
                    int size = Marshal.SizeOf(frame);

                    byte[] allbytes = new byte[size * frameArray.nCount];
                    //复制数据免得数据过大溢出
                    Marshal.Copy(ptr, allbytes, 0, allbytes.Length);
                    byte[] frameBytes = new byte[size];

                    for (int i = 0; i < frameArray.nCount; i++)
                    {
                        Array.Copy(allbytes, size * i, frameBytes, 0, size);
                        frame = IRCamerasDeviceLib.BytesToFRAME_TStruct(frameBytes);
                        if (IRCamerasDeviceLib.FrameType.RGB.GetHashCode() == frame.type || IRCamerasDeviceLib.FrameType.Unknown.GetHashCode() == frame.type)
                        {
                            IntPtr bufAddr = new IntPtr((long)frame.pFrameData.ToUInt64());
                            // The bytes are copied out before the finally frees the native block.
                            Data = GetBytes(bufAddr, (Int32)frame.cbFrameData);
                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    IRCamerasDeviceLib.ReadImage_Free(addr);
                }
            }
            return false;
        }

        public bool IRCamerasReadRGBAndGrayData(ref byte[] RGBImageData, ref byte[] GrayImageData, ref string errMsg, ref int errType, ref long usetime)
        {
            // Same capture and error codes as IRCamerasReadRGBAndGrayImage, but the frames are not
            // decoded. Presence is therefore tracked with flags: a zero-length RGB or Gray frame
            // still counts as found.
            try
            {
                bool HasRGB = false;
                bool HasGray = false;
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                UIntPtr addr = IRCamerasDeviceLib.ReadImage_Alloc_bmp(this.m_CameraHandle);
                usetime = stopWatch.ElapsedMilliseconds;
                stopWatch.Reset();
                try
                {
                    IRCamerasDeviceLib.ARRAYFRAME_T frameArray = (IRCamerasDeviceLib.ARRAYFRAME_T)Marshal.PtrToStructure(new IntPtr((long)addr.ToUInt64()), typeof(IRCamerasDeviceLib.ARRAYFRAME_T));
                    IRCamerasDeviceLib.FRAME_T frame = new IRCamerasDeviceLib.FRAME_T();
                    IntPtr ptr = new IntPtr((long)frameArray.pFrame.ToUInt64());
                    int size = Marshal.SizeOf(frame);
                    byte[] allbytes = new byte[size * frameArray.nCount];
                    //复制数据免得数据过大溢出
                    Marshal.Copy(ptr, allbytes, 0, allbytes.Length);
                    byte[] frameBytes = new byte[size];
                    // A later frame of the same type overwrites the earlier data, as in the Image
                    // version.
                    for (int i = 0; i < frameArray.nCount; i++)
                    {
                        Array.Copy(allbytes, size * i, frameBytes, 0, size);
                        frame = IRCamerasDeviceLib.BytesToFRAME_TStruct(frameBytes);
                        IntPtr bufAddr = new IntPtr((long)frame.pFrameData.ToUInt64());
                        byte[] pData = GetBytes(bufAddr, (Int32)frame.cbFrameData);
                        if (IRCamerasDeviceLib.FrameType.RGB.GetHashCode() == frame.type || IRCamerasDeviceLib.FrameType.Unknown.GetHashCode() == frame.type)
                        {
                            HasRGB = true;
                            RGBImageData = pData;
                        }
                        else if (IRCamerasDeviceLib.FrameType.Gray.GetHashCode() == frame.type)
                        {
                            HasGray = true;
                            GrayImageData = pData;
                        }
                        else if (IRCamerasDeviceLib.FrameType.None.GetHashCode() == frame.type)
                        {
                            errType = (int)IRCamerasDeviceLib.FrameType.None;
                            errMsg = "未能取得图像";
                            return false;
                        }
                    }
                }
                finally
                {
                    IRCamerasDeviceLib.ReadImage_Free(addr);
                }
                // Checked in the same order as the Image version, so missing both frames gives 3
                // before 1 or 2 are considered.
                if (!HasRGB && !HasGray)
                {
                    errType = 3;
                    errMsg = "未能取得图像";
                    return false;
                }
                if (!HasRGB)
                {
                    errType = 1;
                    errMsg = "取得RBG图片失败";
                    return false;
                }
                if (!HasGray)
                {
                    errType = 2;
                    errMsg = "取得GRAY图片失败";
                    return false;
                }
                errType = 0;
                return true;
            }
            catch (Exception e)
            {
                errType = -1;
                errMsg = e.ToString();
                return false;
            }
        }

        public Image IRCameraImageDataFormat(ref byte[] imageData)
        {
            // Converts the caller's bytes through BMP2JPG_Alloc. On success imageData is replaced
            // with the converted bytes and the decoded Image is returned. imageData must not be
            // null, because its Length is read for the native call.
            IRCamerasDeviceLib.BINARYDATA_T bin = new IRCamerasDeviceLib.BINARYDATA_T();
            UIntPtr binaryAddr = UIntPtr.Zero;
            try
            {
                //这个地方需要先溢出,然后释放
                binaryAddr = IRCamerasDeviceLib.BMP2JPG_Alloc(imageData, (uint)imageData.Length);

                // The native result is a BINARYDATA_T with a data pointer and a byte count, and
                // cbData bytes are copied from pData into a managed array.
                bin = (IRCamerasDeviceLib.BINARYDATA_T)Marshal.PtrToStructure(new IntPtr((long)binaryAddr.ToUInt64()), bin.GetType());
                IntPtr imageAddr = new IntPtr((long)bin.pData.ToUInt64());
                byte[] data = new byte[(uint)bin.cbData];
                Marshal.Copy(imageAddr, data, 0, data.Length);
                imageData = data;
                return this.ByteArrayToImage(data);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The native block is freed only if the conversion returned a non-zero address; an
                // exception before that point leaves nothing to free.
                if (binaryAddr != UIntPtr.Zero)
                {
                    IRCamerasDeviceLib.FreeBinaryData(binaryAddr);
                }
            }
        }

        public List<string> GetIRCameraOption()
        {
            // Walks a native linked list of ARRAY_SERIALNUMBER nodes through pNext and adds each
            // node's ANSI string in order. A zero list head gives an empty list.
            List<string> options = new List<string>();
            IntPtr nextAddrptr = IntPtr.Zero;
            IntPtr ptr = IRCamerasDeviceLib.GetSerialNumber_Alloc(this.m_CameraHandle);
            IRCamerasDeviceLib.ARRAY_SERIALNUMBER nextnumber = new IRCamerasDeviceLib.ARRAY_SERIALNUMBER();
            if (ptr != IntPtr.Zero)
            {
                nextnumber = (IRCamerasDeviceLib.ARRAY_SERIALNUMBER)Marshal.PtrToStructure(ptr, nextnumber.GetType());
            }
            else
            {
                return options;
            }

            // The first node's string is added only when its pointer is non-zero. Later nodes are
            // added without that check, and Marshal.PtrToStringAnsi returns null for a zero
            // pointer, so such entries appear as null.
            if (nextnumber.pSerialNumber != IntPtr.Zero)
            {
                string serialnumber = Marshal.PtrToStringAnsi(nextnumber.pSerialNumber);
                options.Add(serialnumber);
            }
            nextAddrptr = nextnumber.pNext;
            while (nextAddrptr != IntPtr.Zero)
            {
                nextnumber = (IRCamerasDeviceLib.ARRAY_SERIALNUMBER)Marshal.PtrToStructure(nextAddrptr, nextnumber.GetType());
                nextAddrptr = nextnumber.pNext;
                string serialnumber = Marshal.PtrToStringAnsi(nextnumber.pSerialNumber);
                options.Add(serialnumber);
            }
            return options;
        }
        #endregion

        #region Camera Ex
        /// <summary>
        /// 通过IPAddr 打开网络摄像头
        /// </summary>
        /// <returns></returns>
        public bool CameraOpenEx()
        {
            // Opens a network camera from CameraIP and CameraPort alone, with no driver or key. A
            // zero handle means failure. To release it, Dispose must see CameraDriver equal to
            // schema two, which routes to CameraCloseEx.
            if (!this.IsCameraOpen)
            {
                this.m_CameraHandle = DeviceLib.CameraOpenEx(this.m_CameraIP, this.m_CameraPort);

                if (this.m_CameraHandle == UIntPtr.Zero)
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return false;
                }
                System.Diagnostics.Trace.WriteLine("CameraOpen Success.");
            }
            return true;
        }

        /// <summary>
        /// 显示摄像头的视频
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public Boolean CameraPreviewEx(IntPtr hwnd)
        {
            if (this.IsCameraOpen)
            {
                // The preview call returns a Boolean, and false is reported as a camera error.
                if(!DeviceLib.CameraPreviewEx(this.m_CameraHandle, (UInt32)hwnd.ToInt32()))
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 关闭拍照设备
        /// </summary>
        /// <returns></returns>
        public Boolean CameraCloseEx()
        {
            if (this.IsCameraOpen)
            {
                // The handle is cleared only after a successful close; on failure IsCameraOpen
                // stays true.
                if (!DeviceLib.CameraCloseEx(this.m_CameraHandle))
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return false;
                }
                this.m_CameraHandle = UIntPtr.Zero;
                System.Diagnostics.Trace.WriteLine("CameraClose Success.");
            }

            return true;
        }

        /// <summary>
        /// 通过摄像头取得图片，返回的图片是Image格式并通过图片的数据，图片的格式为JPG。
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public Image CameraReadImageEx(ref byte[] Data)
        {
            // Same two-call size-then-fill pattern as CameraReadImage, using the Ex exports for
            // the network camera.
            Image img = null;
            if (this.IsCameraOpen)
            {
                UInt32 nLength = DeviceLib.CameraReadImageEx(this.m_CameraHandle, Data, 0);
                if (nLength > 0)
                {
                    Data = new byte[nLength];
                    if (DeviceLib.CameraReadImageEx(this.m_CameraHandle, Data, nLength) != 0)
                    {
                        System.IO.MemoryStream imgStream = new System.IO.MemoryStream(Data);
                        img = Image.FromStream(imgStream);
                    }
                    else
                    {
                        this.LastErrorToArgs(DeviceTypeEnum.Camera);
                        return null;
                    }
                }
                else
                {
                    this.LastErrorToArgs(DeviceTypeEnum.Camera);
                    return null;
                }
            }
            return img;
        }
        #endregion

        #region Finger
        /// <summary>
        /// 打开指纹设备
        /// </summary>
        /// <returns></returns>
        public Boolean openFinger()
        {
            // Errors here come from ZAZErr2Str instead of the Win32 last error. An ErrorID of 0
            // means the library recorded no error, so false is returned without raising OnError.
            if (!this.IsFingerOpen)
            {
                this.m_FingerHandle = DeviceLib.ZAZOpen(this.m_FingerDriver);
                if (this.m_FingerHandle == UIntPtr.Zero)
                {
                    DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                    StringBuilder errMsg = new StringBuilder(1024);
                    args.ErrorID = DeviceLib.ZAZErr2Str(errMsg);
                    args.Message = errMsg.ToString();
                    if (args.ErrorID.Equals(0))
                    {
                        //命令未执行或未成功执行
                        return false;
                    }
                    this.OnError(this, args);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 关闭指纹设备
        /// </summary>
        /// <returns></returns>
        public Boolean closeFinger()
        {
            // On a failed close the handle is kept, so IsFingerOpen stays true and the close can
            // be retried.
            if (this.IsFingerOpen)
            {
                if (!DeviceLib.ZAZClose(this.m_FingerHandle))
                {
                    DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                    StringBuilder errMsg = new StringBuilder(1024);
                    args.ErrorID = DeviceLib.ZAZErr2Str(errMsg);
                    args.Message = errMsg.ToString();
                    if (args.ErrorID.Equals(0))
                    {
                        //命令未执行或未成功执行
                        return false;
                    }
                    this.OnError(this, args);
                    return false;
                }
                this.m_FingerHandle = UIntPtr.Zero;
            }
            return true;
        }

        public Boolean DetectFinger(IntPtr hWnd, Int32 WM_DEVICE_FINGER)
        {
            // Hands the caller's window and message number to the native detector. IsFingerOpen is
            // not checked first, and the message is not one that PreFilterMessage handles.
            if (!DeviceLib.ZAZDetectFinger(this.m_FingerHandle, hWnd, WM_DEVICE_FINGER))
            {
                DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                StringBuilder errMsg = new StringBuilder(1024);
                args.ErrorID = DeviceLib.ZAZErr2Str(errMsg);
                args.Message = errMsg.ToString();
                if (args.ErrorID.Equals(0))
                {
                    //命令未执行或未成功执行
                    return false;
                }
                this.OnError(this, args);
                return false;
            }

            return true;
        }

        public bool FingerReadImage(ref byte[] ImgData)
        {
            Int32 nLen = 0;

            // The first call passes a null buffer so the library reports the image size in nLen;
            // ImgData is then allocated with that size and filled by the second call. If the first
            // call returns false, false is returned with no OnError and ImgData unchanged.
            if (DeviceLib.ZAZReadImage(this.m_FingerHandle, null, ref nLen))
            {
                ImgData = new byte[nLen];
                if (!DeviceLib.ZAZReadImage(this.m_FingerHandle, ImgData, ref nLen))
                {
                    DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                    StringBuilder errMsg = new StringBuilder(1024);
                    args.ErrorID = DeviceLib.ZAZErr2Str(errMsg);
                    args.Message = errMsg.ToString();
                    if (args.ErrorID.Equals(0))
                    {
                        //命令未执行或未成功执行
                        return false;
                    }
                    OnError(this, args);
                    return false;
                }
                return true;
            }
            return false;
        }

        public bool GetCharacterCode(byte[] pImage, byte[] pTemplet)
        {
            // The caller supplies both arrays; the character code is written into pTemplet by the
            // native call.
            if (!DeviceLib.ZAZGetCharacterCode(this.m_FingerHandle, pImage, pTemplet))
            {
                DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                StringBuilder errMsg = new StringBuilder(1024);
                args.ErrorID = DeviceLib.ZAZErr2Str(errMsg);
                args.Message = errMsg.ToString();
                if (args.ErrorID.Equals(0))
                {
                    //命令未执行或未成功执行
                    return false;
                }
                this.OnError(this, args);
                return false;
            }

            return true;
        }

        public Boolean MergeCharacterCode(byte[] pTemplet, byte[] pTemplet1, byte[] pTemplet2)
        {
            // 512 is passed as the output length for pTemplet, so the caller's array is sized for
            // that. The length written back by the native call is discarded.
            Int32 nTempletLength = 512;
            if (!DeviceLib.ZAZMergeTemplate(this.m_FingerHandle, pTemplet1, pTemplet1.Length, pTemplet2, pTemplet2.Length, pTemplet, ref nTempletLength))
            {
                DeviceErrorEventArgs args = new DeviceErrorEventArgs();
                StringBuilder errMsg = new StringBuilder(1024);
                args.ErrorID = DeviceLib.ZAZErr2Str(errMsg);
                args.Message = errMsg.ToString();
                if (args.ErrorID.Equals(0))
                {
                    //命令未执行或未成功执行
                    return false;
                }
                this.OnError(this, args);
                return false;
            }

            return true;
        }


        #endregion

        #region Device
        public int DeviceOpen()
        {
            // Returns the native result code unchanged; when the device is already open it returns
            // 0 without calling the library.
            if (!this.IsDeviceOpen)
            {
                return DeviceLib.Open(ref this.m_DeviceHandle);
            }
            return 0;
        }

        public bool DeviceClose()
        {
            if (this.IsDeviceOpen)
            {
                // The native close result is ignored; the handle is cleared and true returned in
                // every case.
                DeviceLib.Close(this.m_DeviceHandle);
                this.m_DeviceHandle = UIntPtr.Zero;
            }
            return true;
        }

        /// <summary>
        /// 取所有设备系列号
        /// </summary>
        /// <param name="devSeries"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public int GetAllDevSeries(ref DevSeries[] devSeries, ref UInt32 num)
        {
            // Returns -1 without any native call when the device is not open.
            if (this.IsDeviceOpen)
            {
                // The native call reports the real count in num, devSeries is then made with room
                // for num entries, and each entry is read at i * SizeOf(DevSeries) from pSeries.
                devSeries = new DevSeries[1];

                //设备数据初始化
                for (Int32 i = 0; i < devSeries.Length; i++)
                {
                    devSeries[i] = new DevSeries();
                }

                // pSeries starts as a DevSeries-sized unmanaged block. Its first pointer-sized
                // bytes are set to the address of a second such block, held in tmp[0]. pSeries is
                // then passed by reference, so after the call it points wherever the native side
                // left it.
                IntPtr[] tmp = new IntPtr[1];
                tmp[0] = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(DevSeries)));
                IntPtr pSeries = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(DevSeries)));
                System.Runtime.InteropServices.Marshal.Copy(tmp, 0, pSeries, 1);

                Int32 nresult = DeviceLib.GetAllDevSeries(this.m_DeviceHandle, ref pSeries, ref num);
                // On a zero result, num entries are read back-to-back from pSeries. For num = 3
                // they are read at offsets 0, one DevSeries size and two DevSeries sizes. On any
                // other result, devSeries stays as the one-element default array.
                if (nresult == 0)
                {
                    devSeries = new DevSeries[num];
                    for (Int32 i = 0; i < num; i++)
                    {
                        devSeries[i] = (DevSeries)System.Runtime.InteropServices.Marshal.PtrToStructure(new IntPtr(pSeries.ToInt64() + i * System.Runtime.InteropServices.Marshal.SizeOf(typeof(DevSeries))), typeof(DevSeries));
                    }
                }
                return nresult;
            }
            return -1;
        }
        #endregion Device

        #region Face
        /// <summary>
        /// The handler list is read when StartDetect runs and is passed to the native side as the
        /// frame callback, so handlers attached after that call are not included.
        /// </summary>
        public event DeviceLib.IMAGEDATAPROC OnFaceImageData;
        /// <summary>
        /// The defaults give 25 frames per second and a display rectangle from (0,0) to (320,240).
        /// Returns true without reopening if a face handle already exists.
        /// </summary>
        public bool FaceOpen(IntPtr hwnd, Int32 fps = 25, Int32 left = 0, Int32 top = 0, Int32 right = 320, Int32 bottom = 240)
        {
            if (!this.IsFaceOpen)
            {
                // The native open writes the handle through the ref argument. Any result other
                // than FD_RESULT_SUCC is reported by FD_ShowError.
                DeviceLib.FD_Result result = DeviceLib.DllOpen(ref this.m_FaceHandle, hwnd, fps, left, top, right, bottom);

                if (result != DeviceLib.FD_Result.FD_RESULT_SUCC)
                {
                    this.FD_ShowError(result);
                    return false;
                }
            }
            return true;
        }

        public bool StartDetect(Int32 width, Int32 height, String saveImagePath)
        {
            // When the face device is not open, nothing happens and true is returned.
            if (this.IsFaceOpen)
            {
                DeviceLib.FD_Result result = DeviceLib.StartDetect(this.m_FaceHandle, width, height, saveImagePath, this.OnFaceImageData);
                if (result != DeviceLib.FD_Result.FD_RESULT_SUCC)
                {
                    this.FD_ShowError(result);
                    return false;
                }
            }
            return true;
        }

        public bool PauseDetect()
        {
            // Same rule as StartDetect: a closed device returns true, and a native failure goes to
            // FD_ShowError.
            if (this.IsFaceOpen)
            {
                DeviceLib.FD_Result result = DeviceLib.PauseDetect(this.m_FaceHandle);
                if (result != DeviceLib.FD_Result.FD_RESULT_SUCC)
                {
                    this.FD_ShowError(result);
                    return false;
                }
            }
            return true;
        }

        public bool FaceClose()
        {
            // On a native failure the method returns before the reset below, so the handle
            // survives. On success, or when already closed, the handle is set to zero.
            if (this.IsFaceOpen)
            {
                DeviceLib.FD_Result result = DeviceLib.DllClose(this.m_FaceHandle);
                if (result != DeviceLib.FD_Result.FD_RESULT_SUCC)
                {
                    this.FD_ShowError(result);
                    return false;
                }
            }
            this.m_FaceHandle = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// ErrorID takes the enum's GetHashCode value. Message is set only for the five listed
        /// results, so any other failure result is raised with a null Message.
        /// </summary>
        private void FD_ShowError(DeviceLib.FD_Result result)
        {
            DeviceErrorEventArgs args = new DeviceErrorEventArgs();
            args.ErrorID = result.GetHashCode();

            switch (result)
            {
                case DeviceLib.FD_Result.FD_ERROR_UNKNOWN:
                    args.Message = "未知错误";
                    break;
                case DeviceLib.FD_Result.FD_ERROR_NO_CAMERA:
                    args.Message = "没有可用摄像头";
                    break;
                case DeviceLib.FD_Result.FD_ERROR_OPEN_CAMERA:
                    args.Message = "打开摄像头失败";
                    break;
                case DeviceLib.FD_Result.FD_ERROR_INVALID_HANDLE:
                    args.Message = "无效的句柄";
                    break;
                case DeviceLib.FD_Result.FD_ERROR_OPEN_THREAD:
                    args.Message = "打开图像绘制或人证比较线程时失败";
                    break;

            }
            this.OnError(this, args);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reports the card reader state from m_CardHandle. PreFilterMessage reads a card only
        /// while this is true.
        /// </summary>
        public bool IsCardOpen
        {
            get
            {
                return this.m_CardHandle != UIntPtr.Zero;
            }
        }
        /// <summary>
        /// Also true when the constructor adopted a handle published by another instance, even if
        /// this instance never called CertOpen.
        /// </summary>
        public bool IsCertOpen
        {
            get
            {
                return this.m_CertHandle != UIntPtr.Zero;
            }
        }
        /// <summary>
        /// True for any of the three camera kinds, because they share m_CameraHandle.
        /// </summary>
        public bool IsCameraOpen
        {
            get
            {
                return this.m_CameraHandle != UIntPtr.Zero;
            }
        }

        /// <summary>
        /// True once DeviceOpen has left a non-zero handle, which GetAllDevSeries requires.
        /// </summary>
        public bool IsDeviceOpen
        {
            get
            {
                return this.m_DeviceHandle != UIntPtr.Zero;
            }
        }

        public String CardDriver
        {
            get
            {
                return this.m_CardDriver;
            }
            set
            {
                this.m_CardDriver = value;
            }
        }

        public String CertDriver
        {
            get
            {
                return this.m_CertDriver;
            }
            set
            {
                this.m_CertDriver = value;
            }
        }
        /// <summary>
        /// Also decides which close routine Dispose calls, so it should keep the value used when
        /// the camera was opened.
        /// </summary>
        public String CameraDriver
        {
            get
            {
                return this.m_CameraDriver;
            }
            set
            {
                this.m_CameraDriver = value;
            }
        }

        public String CardKey
        {
            get
            {
                return this.m_CardKey;
            }
            set
            {
                this.m_CardKey = value;
            }
        }

        public String CertKey
        {
            get
            {
                return this.m_CertKey;
            }
            set
            {
                this.m_CertKey = value;
            }
        }

        public String CameraKey
        {
            get
            {
                return this.m_CameraKey;
            }
            set
            {
                this.m_CameraKey = value;
            }
        }

        public String CameraIP
        {
            get
            {
                return this.m_CameraIP;
            }
            set
            {
                this.m_CameraIP = value;
            }
        }

        public Int32 CameraPort
        {
            get
            {
                return this.m_CameraPort;
            }
            set
            {
                this.m_CameraPort = value;
            }
        }

        /// <summary>
        /// Only stored and returned; nothing shown here reads it.
        /// </summary>
        public CertReadTypeEnum CertReadType
        {
            get
            {
                return this.m_CertReadType;
            }
            set
            {
                this.m_CertReadType = value;
            }
        }
        public bool IsFingerOpen
        {
            get
            {
                return this.m_FingerHandle != UIntPtr.Zero;
            }
        }
        public String FingerDriver
        {
            get
            {
                return this.m_FingerDriver;
            }
            set
            {
                this.m_FingerDriver = value;
            }
        }

        /// <summary>
        /// Compares the IntPtr face handle, unlike the other state properties, which use UIntPtr.
        /// </summary>
        public bool IsFaceOpen
        {
            get
            {
                return this.m_FaceHandle != IntPtr.Zero;
            }
        }
        #endregion

        /// <summary>
        /// Reads the Win32 last-error code, maps it to a message for the given device type and
        /// raises OnError with it.
        /// </summary>
        private void LastErrorToArgs(DeviceTypeEnum deviceType)
        {
            DeviceErrorEventArgs args = new DeviceErrorEventArgs();
            // The code must be read before any other native call happens on this thread.
            args.ErrorID = GetLastError();
            args.Message = GetErrorMsg(args.ErrorID, deviceType);
            this.OnError(this, args);
        }

        /// <summary>
        /// Works in two stages. First a general table maps 87, 14 and 122, and anything else
        /// becomes the unknown-error text. Then a table for the device type overrides matching
        /// codes only. For example, -6 gives the certificate-read text for Cert but the decryption
        /// text for Card. 87 keeps its general text for every type, because none of the device
        /// tables lists it.
        /// </summary>
        private string GetErrorMsg(int errCode, DeviceTypeEnum deviceTypeEnum)
        {
            string rtnMsg = "";
            switch (errCode)
            {
                case 87:	//不是系统要求的数字
                    rtnMsg = "不是系统要求的数字";
                    break;
                case 14:     //设备故障
                    rtnMsg = "设备故障";
                    break;
                case 122:	//身份不存在
                    rtnMsg = "身份不存在";
                    break;

                default:
                    rtnMsg = "未知错误";
                    break;
            }

            // Card, Cert and Camera each have their own table, so the same negative code can mean
            // different things. Other device types keep the result of the general stage.
            if (deviceTypeEnum == DeviceTypeEnum.Card)
            {
                switch (errCode)
                {
                    case -1:     //调用动态库错误
                        rtnMsg = "未知错误";
                        break;
                    case -2:      //打开读卡器失败
                        rtnMsg = "打开读卡器失败";
                        break;
                    case -3:     //初始化密钥错误
                        rtnMsg = "初始化密钥错误";
                        break;
                    case -4:      //设置密钥错误
                        rtnMsg = "设置密钥错误";
                        break;
                    case -5:    //读卡错误
                        rtnMsg = "读卡错误";
                        break;
                    case -6:  //解密失败
                        rtnMsg = "解密失败";
                        break;
                    case -7:
                        rtnMsg = "读卡器错误";
                        break;
                }
            }
            else if (deviceTypeEnum == DeviceTypeEnum.Cert)
            {
                switch (errCode)
                {
                    case -1:     //调用动态库错误
                        rtnMsg = "未知错误";
                        break;
                    case -2:      //打开读卡器失败
                        rtnMsg = "打开读卡器失败";
                        break;
                    case -3:     //初始化密钥错误
                        rtnMsg = "初始化密钥错误";
                        break;
                    case -4:      //设置密钥错误
                        rtnMsg = "设置密钥错误";
                        break;
                    case -5:    //读卡错误
                        rtnMsg = "读卡错误";
                        break;
                    case -6:
                        rtnMsg = "证件读取错误";
                        break;
                    case -7:  //解密失败
                        rtnMsg = "解密失败";
                        break;
                    case -8:    //初始化端口错误
                        rtnMsg = "未知错误";
                        break;
                    case -9:  //PICC相应错误或校验和错误
                        rtnMsg = "PICC相应错误或校验和错误";
                        break;
                    case -10:   //参数错误
                        rtnMsg = "参数错误";
                        break;
                }
            }
            else if (deviceTypeEnum == DeviceTypeEnum.Camera)
            {
                // Besides the shared negative codes, the camera table also maps 1 and 8 to 12,
                // which none of the other tables lists.
                switch (errCode)
                {
                    case -1:     //调用动态库错误
                        rtnMsg = "未知错误";
                        break;
                    case -2:      //打开读卡器失败
                        rtnMsg = "打开读卡器失败";
                        break;
                    case -3:     //初始化密钥错误
                        rtnMsg = "初始化密钥错误";
                        break;
                    case -4:      //设置密钥错误
                        rtnMsg = "设置密钥错误";
                        break;
                    case -5:    //读卡错误
                        rtnMsg = "读卡错误";
                        break;
                    case -6:
                        rtnMsg = "摄像头错误";
                        break;
                    case -7:  //解密失败
                        rtnMsg = "解密失败";
                        break;
                    case -8:    //初始化端口错误
                        rtnMsg = "未知错误";
                        break;
                    case -9:  //PICC相应错误或校验和错误
                        rtnMsg = "PICC相应错误或校验和错误";
                        break;
                    case -10:   //参数错误
                        rtnMsg = "参数错误";
                        break;
                    case 1:
                        rtnMsg = "摄像头操作失败";
                        break;
                    case 8:  //图象已捕获
                        rtnMsg = "图象已捕获";
                        break;
                    case 9:  //摄像头不存在
                        rtnMsg = "摄像头不存在";
                        break;
                    case 10:   //摄像头示取景状态
                        rtnMsg = "摄像头示取景状态";
                        break;
                    case 11: //摄像头已示取景
                        rtnMsg = "摄像头已示取景";
                        break;
                    case 12: //摄像头通讯客户端无法连接
                        rtnMsg = "摄像头通讯客户端无法连接";
                        break;
                }
            }

            return rtnMsg;
        }

        /// <summary>
        /// Copies length bytes from native memory into a new array; length 0 gives an empty array.
        /// Any failure, such as a negative length, is rethrown as a plain Exception whose message
        /// holds a prefix plus the full inner exception text.
        /// </summary>
        private Byte[] GetBytes(IntPtr bufAddr, Int32 length)
        {
            try
            {
                byte[] buf = new byte[length];
                Marshal.Copy(bufAddr, buf, 0, length);
                return buf;
            }
            catch (Exception e)
            {
                throw new Exception("字节数组转换失败：" + e.ToString());
            }
        }

        /// <summary>
        /// Null or empty input gives null instead of an exception; this is how zero-length camera
        /// frames end up as missing images. The stream is left open, because the returned Image
        /// depends on it.
        /// </summary>
        public Image ByteArrayToImage(byte[] byteArrayIn)
        {
            if (byteArrayIn == null)
                return null;
            if (byteArrayIn.Length == 0)
                return null;

            System.IO.MemoryStream stream = new System.IO.MemoryStream(byteArrayIn);
            return System.Drawing.Image.FromStream(stream);
        }

        /// <summary>
        /// 判定是否是黑白图片
        /// 算法用图片左上角边缘经过的八分之一的长宽 和 右下角
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public bool IsBlackAndWhiteBitmap(Image image)
        {
            // Checks two corner regions, each height/8 rows by width/8 columns: the top-left one,
            // and its mirror at the bottom-right. For a 640×480 image that is 60 rows by 80
            // columns, or 4800 pixels per corner. An image under 8 pixels in either dimension
            // skips the loop and is reported as black and white.
            using (Bitmap bitmap = new Bitmap(image))
            if (bitmap != null)
            {
                Color pixel;
                int r, g, b;
                int width = bitmap.Width;
                int height = bitmap.Height;
                for (int i = 0; i < height / 8; i++)
                {
                    for (int j = 0; j < width / 8; j++)
                    {
                        pixel = bitmap.GetPixel(j, i);
                        r = pixel.R;
                        g = pixel.G;
                        b = pixel.B;
                        // A pixel counts as colored when its largest channel gap exceeds 20. For
                        // example, (120,130,145) has gaps 10, 15 and 25, so it fails the test and
                        // the method returns false at once.
                        if (GetRGBDiff(r, g, b) > 20)
                        {
                            return false;
                        }
                        // Mirrors the indices so the same loop also walks the bottom-right corner,
                        // from the last pixel inward.
                        pixel = bitmap.GetPixel(width - 1 - j, height - 1 - i);
                        r = pixel.R;
                        g = pixel.G;
                        b = pixel.B;
                        if (GetRGBDiff(r, g, b) > 20)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取两个颜色分量 中差符最大值
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int GetRGBDiff(int r, int g, int b)
        {
            // Collects the three pairwise channel differences and sorts them ascending, so index 2
            // is the largest. For example, r=200, g=190, b=170 gives 10, 20 and 30, and the method
            // returns 30.
            List<int> diffList = new List<int>();
            int rg = Math.Abs(r - g);
            int gb = Math.Abs(g - b);
            int rb = Math.Abs(r - b);
            diffList.Add(rg);
            diffList.Add(gb);
            diffList.Add(rb);
            diffList.Sort();
            return diffList[2];
        }
    }
}
