/*
 * Carries the request for one certificate read: the parts to read (text and photo, text only or
 * photo only, by ReadMode), the document type, and the result, held untyped in ObjStruct and cast
 * by its consumer.
 */
namespace Devices
{
    public class ReadCertInfo
    {
        /// <summary>
        /// 读取模式
        /// 0:文本信息+图片
        /// 1:文本信息
        /// 2:图片
        /// </summary>
        public int ReadMode { get; set; }

        /// <summary>
        /// 证件类型
        /// 111 居民身份证 
        /// 112 临时身份证 
        /// 113 外国人居出证 
        /// 114 警官证 
        /// 123 个人民警察证 
        /// 133 学生证 
        /// 990 其他证件（超级二代证）
        /// </summary>
        public CertTypeEnum CertType { get; set; }

        /// <summary>
        /// 证件信息
        /// </summary>
        public object ObjStruct { get; set; }
    }
}
