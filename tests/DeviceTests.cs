/*
 * Tests Device and DeviceLib against input files written to a fresh temporary folder whose path is
 * published through the DEVICE_INPUT_DIR environment variable. The constructor creates the folder,
 * points the variable at it, resets DeviceParams.CertHandle and builds a Device with its drivers
 * and camera address set and every OnError recorded; Dispose disposes the device and deletes the
 * folder. Each test writes only the files it needs through Input and Picture, opens a device, then
 * asserts on the results and on the recorded errors. Because the environment variable and
 * DeviceParams are process-wide, the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Devices.Tests
{
    /// <summary>
    /// Each test runs Device on the stand-ins of stubs/, with the input files it writes to a
    /// folder of its own.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random folder
        /// under the temp path.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Device device;
        /// <summary>
        /// Collects each OnError in order, so tests can assert on the exact failures raised, or on
        /// there being none.
        /// </summary>
        readonly List<DeviceErrorEventArgs> errors = new List<DeviceErrorEventArgs>();

        public DeviceTests()
        {
            Directory.CreateDirectory(dir);
            // Process-wide, so each test's folder replaces the one the previous test set.
            Environment.SetEnvironmentVariable("DEVICE_INPUT_DIR", dir);
            // CertHandle is static on DeviceParams, so it is reset here to start every test from
            // the same value whatever earlier tests did.
            DeviceParams.CertHandle = UIntPtr.Zero;
            device = new Device();
            // Chained assignment gives all four drivers "USB"; camera tests that need another
            // family change CameraDriver afterwards.
            device.CardDriver = device.CertDriver = device.CameraDriver = device.FingerDriver = "USB";
            device.CameraIP = "127.0.0.1";
            device.CameraPort = 8080;
            device.OnError += (s, e) => errors.Add(e);
        }

        public void Dispose()
        {
            // The device is disposed before the folder goes; the recursive Delete also removes
            // every input file the test wrote.
            device.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes text, empty by default, to a file in the test folder and returns its path; an
        /// empty file serves where only the file's presence matters, as with cert.txt for the image
        /// read and ir-none.
        /// </summary>
        string Input(string name, string text = "")
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Builds a 16x16 bitmap of one solid colour and saves it in the given format.
        /// </summary>
        byte[] Picture(string name, Color color, ImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(16, 16, PixelFormat.Format24bppRgb))
            {
                for (int y = 0; y < 16; y++)
                    for (int x = 0; x < 16; x++)
                        bitmap.SetPixel(x, y, color);
                bitmap.Save(Path.Combine(dir, name), format);
            }
            // Reading the file back gives the exact encoded bytes, JPEG loss included, to compare
            // with the bytes the device hands back.
            return File.ReadAllBytes(Path.Combine(dir, name));
        }

        [Fact]
        public void CardMessageRaisesReceivedWithThePaddedNumberThenErrorWhenNoCardIsLeft()
        {
            // With card.txt holding 12345, CardID is expected left-padded with zeros to ten
            // characters, 0000012345.
            Input("card.txt", "12345\n");
            DeviceReceivedEventArgs received = null;
            device.OnReceived += (s, e) => received = e;
            Message m = Message.Create(IntPtr.Zero, 1109, IntPtr.Zero, IntPtr.Zero);

            Assert.True(device.CardOpen(IntPtr.Zero));
            device.PreFilterMessage(ref m);
            Assert.Equal("0000012345", received.CardData.CardID);
            Assert.Empty(errors);

            // The second filtered message finds no card left and must raise exactly one OnError.
            device.PreFilterMessage(ref m);
            Assert.Equal("读卡错误", Assert.Single(errors).Message);

            // A Device built without window messages leaves no filter behind once disposed.
            using (new Device(false)) { }
            // FilterMessage runs every registered message filter; false means none of them marked
            // the message as handled.
            Assert.False(Application.FilterMessage(ref m));
        }

        [Fact]
        public void CertReadFillsTheCertificateAndPhoto()
        {
            // cert.txt gives values as key=value lines, and the test expects them in the
            // CH_CERTINFO fields of the same names.
            Input("cert.txt", "szName=张三\nszCertificateNumber=110101199001011234\n");
            byte[] photo = Picture("photo.jpg", Color.Blue, ImageFormat.Jpeg);
            CH_CERTINFO info = new CH_CERTINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            uint dubiety;
            Image image;
            byte[] data = null;

            Assert.True(device.CertOpen(IntPtr.Zero));
            Assert.True(device.CertRead(ref info, InputEnum.Read, out dubiety, new StringBuilder(1024), out image, ref data));
            Assert.Equal("张三", info.szName);
            Assert.Equal("110101199001011234", info.szCertificateNumber);
            // data must equal the saved JPEG byte for byte, while image must decode to the
            // 16-pixel-wide picture.
            Assert.Equal(photo, data);
            Assert.Equal(16, image.Width);
        }

        [Theory]
        [InlineData("ID", CertTypeEnum.ID, typeof(CH_CERTINFO))]
        [InlineData("FID", CertTypeEnum.FID, typeof(FID_CERTINFO))]
        [InlineData("GID", CertTypeEnum.GID, typeof(GID_CERTINFO))]
        public void ExtendedCertReadGivesTheStructureOfTheDocumentType(string type, CertTypeEnum certType, Type structure)
        {
            // The type line picks the document type; ReadMode is expected to be 2 in every case,
            // so only CertType and ObjStruct's runtime type tell the cases apart.
            Input("cert.txt", "type=" + type + "\nszCertificateNumber=H1234567\n");
            Picture("photo.jpg", Color.Blue, ImageFormat.Jpeg);
            ReadCertInfo read = new ReadCertInfo();
            CH_CERTINFO info = new CH_CERTINFO();
            uint dubiety;
            Image image;
            byte[] data = null;

            Assert.True(device.CertOpen(IntPtr.Zero));
            Assert.True(device.CertRead(ref read, ref info, InputEnum.Read, out dubiety, new StringBuilder(1024), out image, ref data));
            Assert.Equal(2, read.ReadMode);
            Assert.Equal(certType, read.CertType);
            Assert.IsType(structure, read.ObjStruct);
            // The field is read by reflection because ObjStruct's struct type differs per case,
            // and all three must carry szCertificateNumber.
            Assert.Equal("H1234567", structure.GetField("szCertificateNumber").GetValue(read.ObjStruct));
        }

        [Fact]
        public void CertReadImage2GivesThePicture()
        {
            // cert.txt stays empty; only photo.jpg carries content for the image read.
            Input("cert.txt");
            byte[] photo = Picture("photo.jpg", Color.Green, ImageFormat.Jpeg);
            Image image;
            byte[] data = null;

            Assert.True(device.CertOpen(IntPtr.Zero));
            Assert.True(device.CertReadImage2(InputEnum.Read, CertTypeEnum.FID, out image, ref data));
            Assert.Equal(photo, data);
            Assert.Equal(16, image.Height);
        }

        [Fact]
        public void CameraReadsThePicture()
        {
            byte[] picture = Picture("camera.jpg", Color.Red, ImageFormat.Jpeg);
            byte[] data = null;

            Assert.True(device.CameraOpen());
            // The width check shows the returned Image decodes; the byte check shows data is the
            // file unchanged.
            Assert.Equal(16, device.CameraReadImage(ref data).Width);
            Assert.Equal(picture, data);
        }

        [Fact]
        public void NetworkCameraReadsThePicture()
        {
            // The network camera reads netcamera.jpg, not the USB camera's camera.jpg, and opens
            // here with the driver still "USB" and the address from the constructor.
            byte[] picture = Picture("netcamera.jpg", Color.Red, ImageFormat.Jpeg);
            byte[] data = null;

            Assert.True(device.CameraOpenEx());
            Assert.Equal(16, device.CameraReadImageEx(ref data).Width);
            Assert.Equal(picture, data);
        }

        /// <summary>
        /// Writes the serials, one per line, then switches CameraDriver to schema three before
        /// opening; the default lists a single serial.
        /// </summary>
        void OpenIRCamera(string serials = "IR-1\n")
        {
            Input("ir-serials.txt", serials);
            device.CameraDriver = DeviceParams.CAMERA_DRIVER_SCHEMA_THREE;
            Assert.True(device.IRCameraOpen());
        }

        [Fact]
        public void IRCameraReadRGBImageGivesTheRGBFrameAsJpg()
        {
            // The grey frame is written too so that, if it were returned instead of the red RGB
            // frame, IsBlackAndWhiteBitmap would turn true.
            Picture("ir-gray.bmp", Color.Gray, ImageFormat.Bmp);
            Picture("ir-rgb.bmp", Color.Red, ImageFormat.Bmp);
            OpenIRCamera();
            byte[] data = null;
            long usetime = 0;

            Image image = device.IRCameraReadRGBImage(ref data, ref usetime);
            // Though the RGB frame was saved as BMP, the returned Image is JPEG, so the image read
            // converts it.
            Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
            Assert.False(device.IsBlackAndWhiteBitmap(image));
        }

        [Fact]
        public void IRCamerasReadRGBAndGrayImageGivesBothFrames()
        {
            Picture("ir-rgb.bmp", Color.Red, ImageFormat.Bmp);
            Picture("ir-gray.bmp", Color.Gray, ImageFormat.Bmp);
            OpenIRCamera();
            Image rgb = null, gray = null;
            byte[] rgbData = null, grayData = null;
            string errMsg = null;
            // errType starts at -2 so the assert on 0 proves the call wrote it.
            int errType = -2;
            long usetime = 0;

            Assert.True(device.IRCamerasReadRGBAndGrayImage(ref rgb, ref gray, ref rgbData, ref grayData, ref errMsg, ref errType, ref usetime));
            Assert.Equal(0, errType);
            Assert.False(device.IsBlackAndWhiteBitmap(rgb));
            Assert.True(device.IsBlackAndWhiteBitmap(gray));
        }

        [Fact]
        public void IRCameraReadRGBDataGivesTheRGBFrameBytes()
        {
            byte[] rgb = Picture("ir-rgb.bmp", Color.Red, ImageFormat.Bmp);
            Picture("ir-gray.bmp", Color.Gray, ImageFormat.Bmp);
            OpenIRCamera();
            byte[] data = null;
            long usetime = 0;

            Assert.True(device.IRCameraReadRGBData(ref data, ref usetime));
            // Unlike the image read, the data read hands back the BMP bytes unchanged.
            Assert.Equal(rgb, data);
        }

        [Fact]
        public void IRCamerasReadRGBAndGrayDataGivesBothFramesBytes()
        {
            byte[] rgb = Picture("ir-rgb.bmp", Color.Red, ImageFormat.Bmp);
            byte[] gray = Picture("ir-gray.bmp", Color.Gray, ImageFormat.Bmp);
            OpenIRCamera();
            byte[] rgbData = null, grayData = null;
            string errMsg = null;
            int errType = -2;
            long usetime = 0;

            Assert.True(device.IRCamerasReadRGBAndGrayData(ref rgbData, ref grayData, ref errMsg, ref errType, ref usetime));
            Assert.Equal(0, errType);
            Assert.Equal(rgb, rgbData);
            Assert.Equal(gray, grayData);
        }

        [Fact]
        public void IRCameraImageDataFormatTurnsBmpIntoJpg()
        {
            byte[] data = Picture("ir-rgb.bmp", Color.Red, ImageFormat.Bmp);

            Image image = device.IRCameraImageDataFormat(ref data);
            Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
            // data is replaced in place: it now begins with the JPEG start-of-image marker FF D8.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { data[0], data[1] });
            // Green is allowed up to 8 rather than 0 because JPEG compression can shift the pure
            // red slightly.
            Assert.InRange(((Bitmap)image).GetPixel(8, 8).G, 0, 8);
        }

        [Fact]
        public void BytesToFRAME_TStructReadsOneFrameFromALongerOrShorterArray()
        {
            // The buffer is two frames long with its second half set to 0xFF, so any read past one
            // frame would show in the fields.
            int size = Marshal.SizeOf(typeof(IRCamerasDeviceLib.FRAME_T));
            byte[] longer = new byte[2 * size];
            for (int i = size; i < longer.Length; i++)
                longer[i] = 0xFF;
            longer[0] = 1;
            // cbFrameData's offset is looked up rather than assumed, so the test holds whatever
            // padding FRAME_T's layout has.
            longer[(int)Marshal.OffsetOf(typeof(IRCamerasDeviceLib.FRAME_T), "cbFrameData")] = 0x55;

            IRCamerasDeviceLib.FRAME_T frame = IRCamerasDeviceLib.BytesToFRAME_TStruct(longer);
            Assert.Equal(1, frame.type);
            Assert.Equal(0x55u, frame.cbFrameData);
            // A two-byte array, shorter than one frame, must still give type 1 and zero for
            // cbFrameData, so the missing bytes read as zero.
            frame = IRCamerasDeviceLib.BytesToFRAME_TStruct(new byte[] { 1, 0 });
            Assert.Equal(1, frame.type);
            Assert.Equal(0u, frame.cbFrameData);
        }

        [Fact]
        public void GetIRCameraOptionListsEverySerial()
        {
            OpenIRCamera("IR-1\nIR-2\nIR-3\n");

            // Three serials on three lines must come back in file order.
            Assert.Equal(new[] { "IR-1", "IR-2", "IR-3" }, device.GetIRCameraOption());
        }

        [Fact]
        public void FingerprintReadTemplateAndMerge()
        {
            byte[] image = Picture("finger.bmp", Color.Gray, ImageFormat.Bmp);
            // Templates are 512-byte buffers; merged receives the merge result.
            byte[] data = null, first = new byte[512], merged = new byte[512];

            Assert.True(device.openFinger());
            Assert.True(device.FingerReadImage(ref data));
            Assert.Equal(image, data);
            Assert.True(device.GetCharacterCode(data, first));
            // Merging a template with itself is expected to give it back unchanged.
            Assert.True(device.MergeCharacterCode(merged, first, first));
            Assert.Equal(first, merged);
            // A 100-byte second template fails the merge and raises exactly one OnError, the
            // template size error.
            Assert.False(device.MergeCharacterCode(merged, first, new byte[100]));
            Assert.Equal("指纹模版大小错误", Assert.Single(errors).Message);
        }

        [Fact]
        public void GetAllDevSeriesReadsEveryDevice()
        {
            // Each devices.txt line is a type number and a series name; two lines give num 2 with
            // the fields in file order.
            Input("devices.txt", "1 DEV-A100\n3 DEV-C300\n");
            DevSeries[] series = null;
            uint num = 0;

            Assert.Equal(0, device.DeviceOpen());
            Assert.Equal(0, device.GetAllDevSeries(ref series, ref num));
            Assert.Equal(2u, num);
            Assert.Equal("DEV-A100", series[0].szSeries);
            Assert.Equal(3, series[1].type);
            Assert.Equal("DEV-C300", series[1].szSeries);

            device.DeviceClose();
            // DeviceClose must clear IsDeviceOpen.
            Assert.False(device.IsDeviceOpen);
        }

        [Fact]
        public void FaceDetectionHandsThePictureToOnFaceImageData()
        {
            byte[] face = Picture("face.jpg", Color.Pink, ImageFormat.Jpeg);
            string saved = Path.Combine(dir, "saved.jpg");
            // The picture arrives asynchronously, so the handler signals an event the test waits
            // on for up to five seconds instead of sleeping.
            ManualResetEvent seen = new ManualResetEvent(false);
            byte[] received = null;
            device.OnFaceImageData += (h, length, picture) => { received = picture; seen.Set(); return true; };

            Assert.True(device.FaceOpen(IntPtr.Zero));
            Assert.True(device.StartDetect(320, 240, saved));
            Assert.True(seen.WaitOne(5000));
            Assert.True(device.PauseDetect());
            Assert.Equal(face, received);
            // The picture must reach both the handler and the save path given to StartDetect, byte
            // for byte.
            Assert.Equal(face, File.ReadAllBytes(saved));
        }

        [Fact]
        public void PortReaderReadsThePersonalInformation()
        {
            // idcard.txt holds key=value lines for IDCardData fields; the port reader is driven
            // through DeviceLib with no Device involved.
            Input("idcard.txt", "Name=李四\nIDCardNo=310101198512031220\n");
            IDCardData card = new IDCardData();

            int port = DeviceLib.Syn_FindReader();
            // Open, read and close each report success as 0.
            Assert.Equal(0, DeviceLib.Syn_OpenPort(port));
            Assert.Equal(0, DeviceLib.Syn_ReadMsg(port, 0, ref card));
            Assert.Equal(0, DeviceLib.Syn_ClosePort(port));
            Assert.Equal("李四", card.Name);
            Assert.Equal("310101198512031220", card.IDCardNo);
        }

        [Fact]
        public void FailedOpenRaisesOnErrorWithTheMessageOfItsDeviceType()
        {
            // With no input files written, each open fails and raises OnError with its own ErrorID
            // and message, recorded in call order.
            Assert.False(device.CardOpen(IntPtr.Zero));
            Assert.False(device.CameraOpen());
            Assert.False(device.CameraOpenEx());
            Assert.False(device.openFinger());

            Assert.Equal(new[] { "-2 打开读卡器失败", "9 摄像头不存在", "12 摄像头通讯客户端无法连接", "1 打开指纹设备失败" },
                errors.ConvertAll(e => e.ErrorID + " " + e.Message));
        }

        [Theory]
        [InlineData(true, false, false, 2)]
        [InlineData(false, true, false, 1)]
        [InlineData(false, false, false, 3)]
        [InlineData(true, true, true, 22)]
        public void IRReadsOfBothFramesTellWhichIsMissing(bool rgbFrame, bool grayFrame, bool noneFrame, int expected)
        {
            // Each case writes some of the frames: RGB alone gives 2, grey alone gives 1, neither
            // gives 3, and both frames plus an ir-none file give 22.
            if (rgbFrame)
                Picture("ir-rgb.bmp", Color.Red, ImageFormat.Bmp);
            if (grayFrame)
                Picture("ir-gray.bmp", Color.Gray, ImageFormat.Bmp);
            if (noneFrame)
                Input("ir-none");
            OpenIRCamera();
            Image rgb = null, gray = null;
            byte[] rgbData = null, grayData = null;
            string errMsg = null;
            // Separate codes let the test check that the image read and the data read both fail
            // with the same code.
            int imageErrType = 0, dataErrType = 0;
            long usetime = 0;

            Assert.False(device.IRCamerasReadRGBAndGrayImage(ref rgb, ref gray, ref rgbData, ref grayData, ref errMsg, ref imageErrType, ref usetime));
            Assert.False(device.IRCamerasReadRGBAndGrayData(ref rgbData, ref grayData, ref errMsg, ref dataErrType, ref usetime));
            Assert.Equal(expected, imageErrType);
            Assert.Equal(expected, dataErrType);
        }

        [Theory]
        [InlineData(128, 128, 128, true)]
        [InlineData(200, 100, 100, false)]
        public void IsBlackAndWhiteBitmapTellsGreyFromColour(int r, int g, int b, bool expected)
        {
            // A 64x64 bitmap cleared to one colour: equal R, G and B counts as black and white,
            // unequal channels do not.
            using (Bitmap bitmap = new Bitmap(64, 64))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.FromArgb(r, g, b));
                Assert.Equal(expected, device.IsBlackAndWhiteBitmap(bitmap));
            }
        }

        [Theory]
        [InlineData("USB")]
        [InlineData(DeviceParams.CAMERA_DRIVER_SCHEMA_TWO)]
        [InlineData(DeviceParams.CAMERA_DRIVER_SCHEMA_THREE)]
        public void DisposeClosesTheCameraFamilyThatCameraDriverNames(string driver)
        {
            // Inputs for all three families are written so whichever open the case picks can
            // succeed.
            Picture("camera.jpg", Color.Red, ImageFormat.Jpeg);
            Picture("netcamera.jpg", Color.Red, ImageFormat.Jpeg);
            Input("ir-serials.txt", "IR-1\n");
            device.CameraDriver = driver;
            Assert.True(driver == "USB" ? device.CameraOpen() : driver == DeviceParams.CAMERA_DRIVER_SCHEMA_TWO ? device.CameraOpenEx() : device.IRCameraOpen());

            // Dispose must close the family CameraDriver names without raising OnError; the
            // class's own Dispose calls it a second time afterwards, so a repeat Dispose must not
            // throw.
            device.Dispose();
            Assert.False(device.IsCameraOpen);
            Assert.Empty(errors);
        }
    }
}
