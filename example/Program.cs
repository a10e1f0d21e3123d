/*
 * Drives one Device through each device family in turn: card reader, certificate reader, USB,
 * network and infrared cameras, fingerprint reader, device enumeration and face detection, then
 * reads the port reader directly through DeviceLib. Driver names, the camera address and the three
 * event handlers are set before any open call, so results and failures raised during opens and
 * reads reach the console. CameraDriver is switched before the network and infrared blocks, and
 * results are printed only inside the branches whose open succeeded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Devices;

namespace Example
{
    /// <summary>
    /// Runs each device family through Device on the drivers found beside it (the stand-ins of
    /// stubs/, reading DEVICE_INPUT_DIR) and prints what comes back.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // Dispose runs even if a read below throws.
            using (Device device = new Device())
            {
                device.CardDriver = "USB";
                device.CertDriver = "USB";
                device.CameraDriver = "USB";
                device.FingerDriver = "USB";
                device.CameraIP = "127.0.0.1";
                device.CameraPort = 8080;
                // CardType is cast to char for printing, so its numeric code prints as a
                // character.
                device.OnReceived += (s, e) => Console.WriteLine("card: " + e.CardData.CardID + " variety " + (char)e.CardData.CardType);
                device.OnError += (s, e) => Console.WriteLine("error " + e.ErrorID + ": " + e.Message);
                // The face handler must return a bool; it is handed the picture bytes and their
                // length during detection.
                device.OnFaceImageData += (h, length, picture) => { Console.WriteLine("face: " + length + " bytes"); return true; };

                // The card driver would post message 1109 to the window; the host hands it on.
                if (device.CardOpen(IntPtr.Zero))
                {
                    Console.WriteLine("card reader: " + device.CardOption());
                    // The same message is filtered three times. In the tests the first filter
                    // raises OnReceived for the card in the input file, and the next one, with no
                    // card left, raises OnError.
                    Message m = Message.Create(IntPtr.Zero, 1109, IntPtr.Zero, IntPtr.Zero);
                    for (int i = 0; i < 3; i++)
                        device.PreFilterMessage(ref m);
                }

                if (device.CertOpen(IntPtr.Zero))
                {
                    Console.WriteLine("cert reader: " + device.CertOption());
                    CH_CERTINFO info = new CH_CERTINFO();
                    // cbSize is filled with the unmanaged size of CH_CERTINFO before the read, as
                    // the tests also do.
                    info.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(info);
                    uint dubiety;
                    Image photo;
                    byte[] photoData = null;
                    if (device.CertRead(ref info, InputEnum.Read, out dubiety, new StringBuilder(1024), out photo, ref photoData))
                        Console.WriteLine("cert: " + info.szName + " " + info.szCertificateNumber + ", photo " + photo.Width + "x" + photo.Height);
                    ReadCertInfo read = new ReadCertInfo();
                    // The extended read reports the document type it found, and ObjStruct's
                    // runtime type is CH_CERTINFO, FID_CERTINFO or GID_CERTINFO to match, so its
                    // type name is printed.
                    if (device.CertRead(ref read, ref info, InputEnum.Read, out dubiety, new StringBuilder(1024), out photo, ref photoData))
                        Console.WriteLine("cert (mode " + read.ReadMode + "): " + read.CertType + " " + read.ObjStruct.GetType().Name);
                    if (device.CertReadImage2(InputEnum.Read, CertTypeEnum.ID, out photo, ref photoData))
                        Console.WriteLine("cert image: " + photoData.Length + " bytes");
                }

                // One buffer is shared by every camera and fingerprint read below; each call fills
                // it by ref, so it holds only the latest read.
                byte[] data = null;
                if (device.CameraOpen())
                {
                    Console.WriteLine("camera: " + Describe(device.CameraReadImage(ref data)));
                    device.CameraClose();
                }

                device.CameraDriver = DeviceParams.CAMERA_DRIVER_SCHEMA_TWO;
                if (device.CameraOpenEx())
                {
                    Console.WriteLine("network camera: " + Describe(device.CameraReadImageEx(ref data)));
                    device.CameraCloseEx();
                }

                // Left open: Dispose closes the infrared camera that CameraDriver names.
                device.CameraDriver = DeviceParams.CAMERA_DRIVER_SCHEMA_THREE;
                if (device.IRCameraOpen())
                {
                    long usetime = 0;
                    Console.WriteLine("infrared RGB: " + Describe(device.IRCameraReadRGBImage(ref data, ref usetime)));
                    Image rgb = null, gray = null;
                    byte[] rgbData = null, grayData = null;
                    string errMsg = null;
                    int errType = 0;
                    device.IRCamerasReadRGBAndGrayImage(ref rgb, ref gray, ref rgbData, ref grayData, ref errMsg, ref errType, ref usetime);
                    Console.WriteLine("infrared RGB and grey: errType " + errType + ", grey is black and white: " + device.IsBlackAndWhiteBitmap(gray));
                    device.IRCameraReadRGBData(ref data, ref usetime);
                    Console.WriteLine("infrared RGB data: " + data.Length + " bytes");
                    device.IRCamerasReadRGBAndGrayData(ref rgbData, ref grayData, ref errMsg, ref errType, ref usetime);
                    Console.WriteLine("infrared data: errType " + errType + ", " + rgbData.Length + " and " + grayData.Length + " bytes");
                    // Arguments are evaluated left to right, so IRCameraImageDataFormat has
                    // already turned grayData into JPEG bytes in place when its length is printed.
                    Console.WriteLine("BMP to JPG: " + Describe(device.IRCameraImageDataFormat(ref grayData)) + ", " + grayData.Length + " bytes");
                    Console.WriteLine("infrared serials: " + string.Join(", ", device.GetIRCameraOption()));
                }

                // FingerReadImage runs only if openFinger succeeded, since && short-circuits.
                if (device.openFinger() && device.FingerReadImage(ref data))
                {
                    byte[] first = new byte[512], second = new byte[512], merged = new byte[512];
                    device.GetCharacterCode(data, first);
                    // Both templates come from the same image; the tests expect merging two equal
                    // templates to give that template back.
                    device.GetCharacterCode(data, second);
                    Console.WriteLine("fingerprint: " + data.Length + " bytes, merged: " + device.MergeCharacterCode(merged, first, second));
                }

                // DeviceOpen reports success as 0, unlike the opens that return bool.
                if (device.DeviceOpen() == 0)
                {
                    DevSeries[] series = null;
                    uint num = 0;
                    // The loop is bounded by num, the count GetAllDevSeries sets, not by
                    // series.Length.
                    device.GetAllDevSeries(ref series, ref num);
                    for (int i = 0; i < num; i++)
                        Console.WriteLine("device " + series[i].type + ": " + series[i].szSeries);
                }

                if (device.FaceOpen(IntPtr.Zero))
                {
                    // Detection delivers to OnFaceImageData and the given path asynchronously; the
                    // sleep gives it time before PauseDetect.
                    device.StartDetect(320, 240, Path.Combine(Path.GetTempPath(), "face.jpg"));
                    Thread.Sleep(300);
                    device.PauseDetect();
                }

                // Syn_FindReader's result is used only when positive, and Syn_OpenPort and
                // Syn_ReadMsg signal success with 0.
                int port = DeviceLib.Syn_FindReader();
                IDCardData card = new IDCardData();
                if (port > 0 && DeviceLib.Syn_OpenPort(port) == 0)
                {
                    if (DeviceLib.Syn_ReadMsg(port, 0, ref card) == 0)
                        Console.WriteLine("port reader: " + card.Name + " " + card.IDCardNo + " " + card.PhotoFileName);
                    // The port is closed whenever it opened, whether or not the read succeeded.
                    DeviceLib.Syn_ClosePort(port);
                }
            }
        }

        /// <summary>
        /// Null prints as none, so a failed read still prints a line.
        /// </summary>
        static string Describe(Image image)
        {
            return image == null ? "none" : image.Width + "x" + image.Height;
        }
    }
}
