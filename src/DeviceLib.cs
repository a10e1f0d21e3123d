/*
 * Declares, as static extern entry points, the native driver interfaces for each device family:
 * generic card and certificate readers, ordinary and network cameras, a port-based ID card reader,
 * a fingerprint scanner, a device-serial enumerator and face detection. Most families share one
 * handle pattern: an open call returns a handle (0 means unusable, per the declarations), later
 * calls take that handle, and a close call releases it. The port-based reader instead keys every
 * call on a port number and an iIfOpen flag. The native side writes into the byte[] and
 * StringBuilder arguments, so the caller must size them before the call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Devices
{
    /// <summary>
    /// DeviceLib 设备操作类
    /// </summary>
    public static class DeviceLib
    {
        #region 证件信息读取

        /// <summary>
        /// 打开当前读卡器
        /// </summary>
        /// <param name="pszConnectionString">连接串</param>
        /// <param name="pszLicenseKey">令牌字符串（缺省使用驱动内指定的默认值）</param>
        /// <returns>0-失败，非0-成功</returns>
        [DllImport("cardin.dll")]
        public static extern UIntPtr CardOpen(string pszConnectionString, string pszLicenseKey);

        /// <summary>
        /// 关闭读卡器
        /// </summary>
        /// <param name="hCard">由打开端口返回的句柄</param>
        /// <returns>1-成功，非1-失败</returns>
        [DllImport("cardin.dll")]
        public static extern UInt32 CardClose(UIntPtr hCard);

        /// <summary>
        /// 读取卡片
        /// </summary>
        /// <param name="hCard">由打开端口返回的句柄</param>
        /// <param name="pszCard">返回二代证相关内容</param>
        /// <param name="pdwVariety">返回二代证内容变更标记，各位上的1代表，该域内容变更，取为0则不变更。 Bit0:读了个人信息，Bit1：读了照片</param>
        /// <param name="pszSignature">返回二代证内容签名（数字证书）</param>
        /// <returns>0:失败 1:成功</returns>
        [DllImport("cardin.dll")]
        public static extern UInt32 CardRead(UIntPtr hCard, StringBuilder pszCard, out UInt32 pdwVariety, StringBuilder pszSignature);

        /// <summary>
        /// 读取/设置读卡器参数
        /// </summary>
        /// <param name="uID">参数类型（0xF00-0xF02)</param>
        /// <param name="pszValue">返回枚举值</param>
        /// <param name="nMaxSize">参数长度</param>
        /// <returns>0-无效参数ID(uID>0xF02时)， 1-成功</returns>
        [DllImport("cardin.dll")]
        public static extern UInt32 CardOption(UInt32 uID, StringBuilder pszValue, UInt32 nMaxSize);

        /// <summary>
        /// 打开当前身份证读取设备
        /// </summary>
        /// <param name="pszConnectionString">连接串(USB USB:-1)</param>
        /// <param name="pszLicenseKey">令牌字符串（缺省）</param>
        /// <returns>身份证读写句柄</returns>
        [DllImport("certin.dll", CharSet = CharSet.Unicode)]
        public static extern UIntPtr CertOpen(string pszConnectionString, string pszLicenseKey);

        /// <summary>
        /// 关闭读卡器
        /// </summary>
        /// <param name="hCert">由打开端口返回的句柄</param>
        /// <returns>置零表示调用失败(出错,取消等原因），置非零表示调用成功</returns>
        [DllImport("certin.dll")]
        public static extern uint CertClose(UIntPtr hCert);

        /// <summary>
        /// 读取二代证上所有内容
        /// </summary>
        /// <param name="hCert">由打开端口返回的句柄</param>
        /// <param name="pInfo">返回CH_CERTINFO结构指针，询问存储区大小、接收字符内容</param>
        /// <param name="pImageBuf">图像信息缓冲区</param>
        /// <param name="pImageBufSize">接收图像信息长度，寻问所需图像存储区大小</param>
        /// <param name="pdwInput">返回验证码输入方式，1为键盘，2为指纹，指纹取特征相关内容</param>
        /// <param name="pdwDubiety">返回读卡是否可疑。属性取值0，信号正常；1：指纹无法验证；2：指纹验证结果不符.(出现1，2 时，用户可根据实际情况选择提示或屏蔽相关信息)</param>
        /// <param name="pszSignature">返回当二代证为模式2时的，信息签名；如果此时无SAM权限则签名为空。(由第三方C/S认证服务器来做验签)</param>
        /// <returns>-1：调用无效 0:失败 1:成功</returns>
        [DllImport("certin.dll")]
        public static extern UInt32 CertRead(UIntPtr hCert, ref CH_CERTINFO pInfo, byte[] pImageBuf, out UInt32 pImageBufSize, out UInt32 pdwInput, out UInt32 pdwDubiety, StringBuilder pszSignature);

        /// <summary>
        /// 读取二代证上所有内容(支持各种证件)
        /// </summary>
        /// <param name="hCert">由打开端口返回的句柄</param>
        /// <param name="pInfo">返回CERTINFOEX结构指针，询问存储区大小、接收字符内容</param>
        /// <param name="pImageBuf">图像信息缓冲区</param>
        /// <param name="pImageBufSize">接收图像信息长度，寻问所需图像存储区大小</param>
        /// <param name="pdwInput">返回验证码输入方式，1为键盘，2为指纹，指纹取特征相关内容</param>
        /// <param name="pdwDubiety">返回读卡是否可疑。属性取值0，信号正常；1：指纹无法验证；2：指纹验证结果不符.(出现1，2 时，用户可根据实际情况选择提示或屏蔽相关信息)</param>
        /// <param name="pszSignature">返回当二代证为模式2时的，信息签名；如果此时无SAM权限则签名为空。(由第三方C/S认证服务器来做验签)</param>
        /// <returns>-1：调用无效 0:失败 1:成功</returns>
        [DllImport("certin.dll")]
        public static extern UInt32 CertReadEx(UIntPtr hCert, ref CERTINFOEX pInfo, byte[] pImageBuf, out UInt32 pImageBufSize, out UInt32 pdwInput, out UInt32 pdwDubiety, StringBuilder pszSignature);

        /// <summary>
        /// 用于读取二代证上照片，照片为WLT格式，WLT格式就是一种私有结构位图格式。
        /// </summary>
        /// <param name="hCert">设备句柄</param>
        /// <param name="pData">参数为输出变量</param>
        /// <param name="dwLength">上面pData的缓冲区长度，</param>
        /// <param name="pParam">pParam维IMAGEPARAM结构变量的地址，该结构中包含照片格式的参数信息。</param>
        /// <returns>-1：调用无效 0:失败 1:成功</returns>
        [DllImport("certin.dll")]
        public static extern uint CertReadImage(UIntPtr hCert, byte[] pData, uint dwLength, ref IMAGEPARAM pParam);

        /// <summary>
        /// 读取汉字+照片，适用外国人永久居留证、港澳台居住证
        /// </summary>
        /// <param name="hCert">设备句柄</param>
        /// <param name="pData">参数为输出变量</param>
        /// <param name="dwLength">上面pData的缓冲区长度，</param>
        /// <param name="pParam">维IMAGEPARAM结构变量的地址，该结构中包含照片格式的参数信息。</param>
        /// <returns>-1：调用无效 0:失败 1:成功</returns>
        [DllImport("certin.dll")]
        public static extern uint CertReadImage2(UIntPtr hCert, byte[] pData, uint dwLength, ref IMAGEPARAM pParam);

        /// <summary>
        /// 获取身份证读卡器输出模式（查询当前模式）
        /// </summary>
        /// <param name="uID">Pass COMTERMINAL_MODE</param>
        /// <param name="pszValue">返回枚举值：Auto：COMTERMINAL_MODE_SYNC，Manu：              COMTERMINAL_MODE_MANUAL</param>
        /// <param name="nMaxSize">参数长度</param>
        /// <returns>-1-无效参数ID(uID超出)， 1-成功</returns>
        [DllImport("certin.dll")]
        public static extern UInt32 CertOption(UInt32 uID, StringBuilder pszValue, UInt32 nMaxSize);
        #endregion

        #region 摄像头操作

        /// <summary>
        /// 打开当前摄像头
        /// </summary>
        /// <param name="pszConnectionString">连接串</param>
        /// <param name="pszLicenseKey">令牌字符串(缺省使用默认值)</param>
        /// <returns>摄像头句柄[0表示该摄像头不可用]</returns>
        [DllImport("camerain.dll")]
        public static extern UIntPtr CameraOpen(string pszConnectionString, string pszLicenseKey);

        /// <summary>
        /// 关闭当前摄像头
        /// </summary>
        /// <param name="hCamera">由打开摄像头返回的句柄</param>
        /// <returns>0表示调用失败，非零表示调用成功</returns>
        [DllImport("camerain.dll")]
        public static extern UInt32 CameraClose(UIntPtr hCamera);

        /// <summary>
        /// 控制摄像头预览(与Camera_Stop配对调用) 注：该接口为老接口，为照顾业务方调用，保持原函数名称，完成摄像头关闭和预览
        /// </summary>
        /// <param name="hCamera">由摄像头打开端口返回的句柄</param>
        /// <param name="hParent">摄像预览窗口句柄</param>
        /// <returns>摄像头状态</returns>
        [DllImport("camerain.dll")]
        public static extern UInt32 CameraPreview(UIntPtr hCamera, UInt32 hParent);

        /// <summary>
        /// 读取摄像头数据
        /// </summary>
        /// <param name="hCamera">由打开摄像头返回的句柄</param>
        /// <param name="pData">摄像机返回的数据缓冲区，该缓冲区的长度=0，其数据灰度常为BMP格式数据</param>
        /// <param name="dwLength">输入参数，表示pData指向的缓冲区的长度</param>
        /// <returns>整数，等于0表示调用失败，大于0表示接收数据缓冲区所需的长度</returns>
        [DllImport("camerain.dll")]
        public static extern UInt32 CameraReadImage(UIntPtr hCamera, byte[] pData, UInt32 dwLength);

        /// <summary>
        /// 关闭摄像头预览
        /// </summary>
        /// <param name="hCamera">由打开摄像头返回的句柄</param>
        /// <returns>bool值</returns>
        [DllImport("camerain.dll")]
        public static extern bool CameraStop(UIntPtr hCamera);

        #endregion

        #region IP Camera
        /// <summary>
        /// 打开IP摄像头
        /// </summary>
        /// <param name="pCameraIP">获得的摄像头IP地址</param>
        /// <param name="wPort">端口号8080</param>
        /// <returns>摄像头句柄</returns>
        [DllImport("CamerainEx.dll")]
        public static extern UIntPtr CameraOpenEx(String pCameraIP, Int32 wPort);

        /// <summary>
        /// 关闭摄像头
        /// </summary>
        /// <param name="hCamera">由摄像头打开的句柄</param>
        /// <returns>bool值</returns>
        [DllImport("CamerainEx.dll")]
        public static extern bool CameraCloseEx(UIntPtr hCamera);

        /// <summary>
        /// 控制摄像头预览(与Camera_Stop配对调用) 注：该接口为老接口，为照顾业务方调用，保持原函数名称，完成摄像头关闭和预览
        /// </summary>
        /// <param name="hCamera">由摄像头打开端口返回的句柄</param>
        /// <param name="hParent">摄像预览窗口句柄</param>
        /// <returns>bool值</returns>
        [DllImport("CamerainEx.dll")]
        public static extern bool CameraPreviewEx(UIntPtr hCamera, UInt32 hParent);

        /// <summary>
        /// 读取摄像头数据
        /// </summary>
        /// <param name="hCamera">由打开摄像头返回的句柄</param>
        /// <param name="pData">摄像机返回的数据缓冲区，该缓冲区的长度=0</param>
        /// <param name="dwLength">输入参数，表示pData指向的缓冲区的长度</param>
        /// <returns>整数，等于0表示调用失败，大于0表示接收数据缓冲区所需的长度</returns>
        [DllImport("CamerainEx.dll")]
        public static extern UInt32 CameraReadImageEx(UIntPtr hCamera, byte[] pData, UInt32 dwLength);
        #endregion

        #region 身份证读卡器
        /// <summary>
        /// 获得USB口通讯波特率
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="puiBaudRate"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_GetCOMBaud(Int32 iPort, ref UInt32 puiBaudRate);
        /// <summary>
        /// 设置USB口通讯波特率
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="uiCurrBaud"></param>
        /// <param name="uiSetBaud"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetCOMBaud(Int32 iPort, UInt32 uiCurrBaud, UInt32 uiSetBaud);
        /// <summary>
        /// 打开USB口通讯
        /// </summary>
        /// <param name="iPort"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_OpenPort(Int32 iPort);
        /// <summary>
        /// 关闭USB口通讯
        /// </summary>
        /// <param name="iPort"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ClosePort(Int32 iPort);
        /// <summary>
        /// 设置USB口读超时
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="ucByte"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetMaxRFByte(Int32 iPort, Byte ucByte, Int32 iIfOpen);
        /// <summary>
        /// 安全模块卡复位
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ResetSAM(Int32 iPort, Int32 iIfOpen);

        /// <summary>
        /// 获取安全模块卡状态
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_GetSAMStatus(Int32 iPort, Int32 iIfOpen);

        /// <summary>
        /// 获取安全模块卡ID
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pucSAMID"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_GetSAMID(Int32 iPort, ref Byte pucSAMID, Int32 iIfOpen);

        /// <summary>
        /// 获取安全模块卡ID
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pcSAMID"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_GetSAMIDToStr(Int32 iPort, ref Byte pcSAMID, Int32 iIfOpen);

        /// <summary>
        /// 初始化寻卡
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pucIIN"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_StartFindIDCard(Int32 iPort, ref Byte pucIIN, Int32 iIfOpen);

        /// <summary>
        /// 选取身份证
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pucSN"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SelectIDCard(Int32 iPort, ref Byte pucSN, Int32 iIfOpen);

        /// <summary>
        /// 读取证件文本信息和头像址图片 到内存 同步
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pucCHMsg"></param>
        /// <param name="puiCHMsgLen"></param>
        /// <param name="pucPHMsg"></param>
        /// <param name="puiPHMsgLen"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadBaseMsg(Int32 iPort, ref Byte pucCHMsg, ref UInt32 puiCHMsgLen, ref Byte pucPHMsg, ref UInt32 puiPHMsgLen, Int32 iIfOpen);

        /// <summary>
        /// 读取证件文本信息和头像址图片 到文件 异步
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pcCHMsgFileName"></param>
        /// <param name="puiCHMsgFileLen"></param>
        /// <param name="pcPHMsgFileName"></param>
        /// <param name="puiPHMsgFileLen"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadBaseMsgToFile(Int32 iPort, ref Byte pcCHMsgFileName, ref UInt32 puiCHMsgFileLen, ref Byte pcPHMsgFileName, ref UInt32 puiPHMsgFileLen, Int32 iIfOpen);

        /// <summary>
        /// 读取证件文本信息和头像址图片及指纹图片 到内存 同步
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pucCHMsg"></param>
        /// <param name="puiCHMsgLen"></param>
        /// <param name="pucPHMsg"></param>
        /// <param name="puiPHMsgLen"></param>
        /// <param name="pucFPMsg"></param>
        /// <param name="puiFPMsgLen"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadBaseFPMsg(Int32 iPort, ref Byte pucCHMsg, ref UInt32 puiCHMsgLen, ref Byte pucPHMsg, ref UInt32 puiPHMsgLen, ref Byte pucFPMsg, ref UInt32 puiFPMsgLen, Int32 iIfOpen);

        /// <summary>
        /// 读取证件文本信息和头像址图片及指纹图片 到文件 异步
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pcCHMsgFileName"></param>
        /// <param name="puiCHMsgFileLen"></param>
        /// <param name="pcPHMsgFileName"></param>
        /// <param name="puiPHMsgFileLen"></param>
        /// <param name="pcFPMsgFileName"></param>
        /// <param name="puiFPMsgFileLen"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadBaseFPMsgToFile(Int32 iPort, ref Byte pcCHMsgFileName, ref UInt32 puiCHMsgFileLen, ref Byte pcPHMsgFileName, ref UInt32 puiPHMsgFileLen, ref Byte pcFPMsgFileName, ref UInt32 puiFPMsgFileLen, Int32 iIfOpen);

        /// <summary>
        ///  读取新地址证件信息 到内存 同步
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="pucAppMsg"></param>
        /// <param name="puiAppMsgLen"></param>
        /// <param name="iIfOpen"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadNewAppMsg(Int32 iPort, ref Byte pucAppMsg, ref UInt32 puiAppMsgLen, Int32 iIfOpen);

        /// <summary>
        /// 根据证件信息wlt数据生成BMP文件
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="Wlt_File"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_GetBmp(Int32 iPort, ref Byte Wlt_File);

        /// <summary>
        /// 读取个人信息
        /// </summary>
        /// <param name="iPortID"></param>
        /// <param name="iIfOpen"></param>
        /// <param name="pIDCardData"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadMsg(Int32 iPortID, Int32 iIfOpen, ref IDCardData pIDCardData);

        /// <summary>
        /// 读取指纹
        /// </summary>
        /// <param name="iPortID"></param>
        /// <param name="iIfOpen"></param>
        /// <param name="pIDCardData"></param>
        /// <param name="cFPhotoname"></param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_ReadFPMsg(Int32 iPortID, Int32 iIfOpen, ref IDCardData pIDCardData, ref Byte cFPhotoname);

        /// <summary>
        /// 寻找合适的串口，只支持1-9
        /// </summary>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_FindReader();

        /// <summary>
        /// 返回1,表示支持USB口自适应 初始化函数,返回-1表示不支持USB口自适应初始化函数
        /// </summary>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_FindUSBReader();

        /// <summary>
        /// 设置命令执行后返回照片的路径
        /// </summary>
        /// <param name="iOption">--- 路径类型，0代表绝对路径，1代表当前路径，2代表相对路径，4代表不生成照片文件</param>
        /// <param name="cPhotoPath">---照片路径名</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetPhotoPath(Int32 iOption, ref Byte cPhotoPath);

        /// <summary>
        /// 设置照片输出格式
        /// </summary>
        /// <param name="iType">---1代表BMP格式照片（该格式速度较 WLT格式，没有别的区别）；2代表WLT格式照片</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetPhotoType(Int32 iType);

        /// <summary>
        /// 设置照片后缀名 wlt idcard.wlt
        /// </summary>
        /// <param name="iType">0. wlt   1. bmp  2. jpg</param>
        /// <returns></returns>      
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetPhotoName(Int32 iType);

        /// <summary>
        /// 设定读取文字信息的性别字节格式。 
        /// </summary>
        /// <param name="iType">---性别：0代表中文显示格式，如“男”，“女”，1代表代码格式，如“1”，“2”</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetSexType(Int32 iType);

        /// <summary>
        /// 设定读取文字信息的民族字节格式
        /// </summary>
        /// <param name="iType">---民族：0代表中文显示格式，如“汉”，“回”，1代表代码格式，如“01”，“02”</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetNationType(Int32 iType);

        /// <summary>
        /// 设定读取文字信息的出生日期字节格式
        /// </summary>
        /// <param name="iType">---出生日期：0代表带格式字符串，如“2005年10月03日”，1代表不带格式字符串，如“20051003”</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetBornType(Int32 iType);

        /// <summary>
        /// 设定读取文字信息的有效期起始日期字节格式
        /// </summary>
        /// <param name="iType">---有效起始日期：0代表带格式字符串，如“2005年10月03日”，1代表不带格式字符串，如“20051003”</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetUserLifeBType(Int32 iType);

        /// <summary>
        /// 设定读取文字信息的有效期截止日期字节格式
        /// </summary>
        /// <param name="iType">---有效截止日期：0代表带格式字符串，如“2005年10月03日”，1代表不带格式字符串，如“20051003”</param>
        /// <param name="iOption">--- 有效截止日期类型：0代表有效截至日期，1代表长期有效</param>
        /// <returns></returns>
        [DllImport("SynIDCardAPI.dll")]
        public static extern Int32 Syn_SetUserLifeEType(Int32 iType, Int32 iOption);

        #endregion

        #region 指纹识别

        /// <summary>
        /// 打开指纹设备
        /// </summary>
        /// <param name="pDriverType">打开USB口</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern UIntPtr ZAZOpen(string pDriverType);

        /// <summary>
        /// 关闭指纹设备
        /// </summary>
        /// <param name="hFinger">设备视句柄</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZClose(UIntPtr hFinger);

        /// <summary>
        /// 读取指纹图像数据
        /// </summary>
        /// <param name="hFinger">设备视句柄</param>
        /// <param name="ImgData">指纹图像的灰度数据</param>
        /// <param name="ImageSize">ImgData指向缓冲区的大小(BMP 字节数)同时当返回参数时，表示指纹图像矩阵的字节数</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZReadImage(UIntPtr hFinger, byte[] ImgData, ref int ImageSize);
        /// <summary>
        /// 显示指纹数据(该函数将指纹图像显示在句柄为hWnd的窗口中)
        /// </summary>
        /// <param name="hFinger">设备视句柄</param>
        /// <param name="hWnd">用于显示指纹的窗口句柄，必须是标准windows句柄（HWND）</param>
        /// <param name="ImgData">指纹图像的灰度数据</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZShowFingerData(UIntPtr hFinger, IntPtr hWnd, byte[] ImgData);


        /// <summary>
        /// 检测指纹(检测指纹图像的回调函数，为了防止在检测指纹的过程中程序处于假死状态，即外部采用多线程的方式来调用该函数。
        /// 即每秒大概检测指纹20-30次, 当检测到指纹后将向hWnd窗口发送一个nMsg消息。)
        /// </summary>
        /// <param name="hFinger">设备视句柄</param>
        /// <param name="hWnd">接收调用结果的窗口句柄，调用时若窗口句柄为NULL,那么成功获得tz后将向系统发送一个值为nMsg的消息,否则向某个句柄窗体发送这个消息，由窗体来接收这个值后进行处理。</param>
        /// <param name="nMsg">消息值，消息值应>=0x400(即winodws中WM_USER)，以免与winodws自身的消息冲突</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZDetectFinger(UIntPtr hFinger, IntPtr hWnd, int nMsg);

        /// <summary>
        /// 获得指纹特征码
        /// </summary>
        /// <param name="hFinger">设备视句柄</param>
        /// <param name="pImage">用户指纹图像数据</param>
        /// <param name="pTemplet">用于保存生成的指纹特征码缓冲区，其大小不能小于512</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZGetCharacterCode(UIntPtr hFinger, byte[] pImage, byte[] pTemplet);

        /// <summary>
        /// 合并指纹模版(已弃用)
        /// </summary>
        /// <param name="hFinger">设备视句柄</param>
        /// <param name="pBufferA">指纹模版A</param>
        /// <param name="nBufferASize">指纹模版A大小必须等于PT512</param>
        /// <param name="pBufferB">指纹模版B</param>
        /// <param name="nBufferBSize">指纹模版B大小必须等于PT512</param>
        /// <param name="pDataBuffer">合并后的指纹模版</param>
        /// <param name="nBufferSize">pDataBuffer内存的实际大小必须为1024</param>
        /// <returns></returns>
        [DllImport("fingerprint.dll")]
        public static extern bool ZAZMergeTemplate(UIntPtr hFinger, byte[] pBufferA, int nBufferASize, byte[] pBufferB, int nBufferBSize, byte[] pDataBuffer, ref int nBufferSize);
        /// <summary>
        /// 获得错误代码描述
        /// </summary>
        /// <param name="pBuffer">用于保存返回错误代码描述的缓冲区</param>
        /// <returns>当返回“0”，说明调用失败,可调用GetLastError()</returns>
        [DllImport("fingerprint.dll")]
        public static extern int ZAZErr2Str(StringBuilder pBuffer);

        #endregion

        #region 枚举设备句柄
        /// <summary>
        /// 初始化设备句柄
        /// </summary>
        /// <param name="hDevice"></param>
        /// <returns></returns>
        [DllImport("DeviceInfo.dll")]
        public static extern Int32 Open(ref UIntPtr hDevice);

        /// <summary>
        /// 关闭设备句柄
        /// </summary>
        /// <param name="hDevice"></param>
        [DllImport("DeviceInfo.dll")]
        public static extern void Close(UIntPtr hDevice);

        /// <summary>
        /// 枚举设备序列号信息,获取
        /// </summary>
        /// <param name="hDevice"></param>
        /// <param name="p"></param>
        /// <param name="pnNum"></param>
        /// <returns></returns>
        [DllImport("DeviceInfo.dll")]
        public static extern Int32 GetAllDevSeries(UIntPtr hDevice, ref IntPtr p, ref uint pnNum);


        #endregion

        #region 人脸识别
        /// <summary>
        /// 返回函数执行結果枚举
        /// </summary>
        public enum FD_Result
        {
            /// <summary>
            /// 运行成功
            /// </summary>
            FD_OK,
            /// <summary>
            /// 未知错误
            /// </summary>
            FD_ERROR_UNKNOWN,
            /// <summary>
            /// 找不到摄像头
            /// </summary>
            FD_ERROR_NO_CAMERA,
            /// <summary>
            /// 无法打开摄像头
            /// </summary>
            FD_ERROR_OPEN_CAMERA,
            /// <summary>
            /// 无效的对像句柄
            /// </summary>
            FD_ERROR_INVALID_HANDLE,
            /// <summary>
            /// 无法创建检测线程
            /// </summary>
            FD_ERROR_OPEN_THREAD,
            /// <summary>
            /// 运行成功，同 FD_OK
            /// </summary>
            FD_RESULT_SUCC = FD_OK,
        }
        /// <summary>
        /// The face-detection functions are bound by export ordinal (EntryPoint "#n"), not by name.
        /// Each declaration therefore reaches whatever function sits at that ordinal in the native
        /// library, and a library with a different export order would route calls elsewhere. Cdecl
        /// means the caller clears the stack. SetLastError lets Marshal.GetLastWin32Error read the
        /// native error after a failed call. DllOpen writes the new handle into hFacedetect through
        /// the ref parameter. With the defaults, it runs at 25 fps into a 320 by 240 area of hForm,
        /// from (0,0) to (320,240). FD_OK is the first enum member, so success is 0.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#2", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result DllOpen(ref IntPtr hFacedetect, IntPtr hForm, int fps = 25, int left = 0, int top = 0, int right = 320, int bottom = 240);
        /// <summary>
        /// The handle is passed by value, so the caller's IntPtr still holds the old value after
        /// closing. Only DllOpen's ref parameter ever changes it.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#1", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result DllClose(IntPtr hFacedetect);
        /// <summary>
        /// The callback delegate is turned into a native function pointer for this call. The
        /// garbage collector does not see that the native side keeps it, so the caller has to keep
        /// the delegate instance referenced, for example in a field, for as long as detection runs.
        /// Otherwise a later callback can reach a collected delegate. CharSet.Ansi converts
        /// saveImagePath to the system code page, so characters outside that code page are lost.
        /// width and height are passed through unchanged.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#6", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result StartDetect(IntPtr hFacedetect, int width, int height, String saveImagePath, IMAGEDATAPROC lpImageDataFunc);
        /// <summary>
        /// Pauses the detection begun by StartDetect on the same handle. Detection has its own
        /// start and pause pair, separate from StartPreview and PausePreview, so either one can run
        /// without the other.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#3", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result PauseDetect(IntPtr hFacedetect);
        /// <summary>
        /// Takes only the handle. The window and drawing rectangle therefore stay as they were
        /// given to DllOpen and cannot be changed here.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#7", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result StartPreview(IntPtr hFacedetect);
        /// <summary>
        /// Stops only the on-screen preview. Detection started with StartDetect is controlled
        /// separately through PauseDetect.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#4", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result PausePreview(IntPtr hFacedetect);
        /// <summary>
        /// saveImagePath is marshalled as an ANSI string, like the path in StartDetect. The picture
        /// size comes from width and height and does not depend on the preview rectangle set in
        /// DllOpen.
        /// </summary>
        [DllImport("zdfacedetect.dll", EntryPoint = "#5", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern FD_Result SavePicture(IntPtr hFacedetect, int width, int height, string saveImagePath);
        /// <summary>
        /// 参数说明：
        ///     hFacedetect 对象句柄
        ///     dwLen       图像数据长度
        ///     pData       图像数据指针
        /// </summary>
        /// <returns></returns>
        public delegate bool IMAGEDATAPROC(IntPtr hFacedetect, int dwLen, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pData);
        #endregion
    }
}
