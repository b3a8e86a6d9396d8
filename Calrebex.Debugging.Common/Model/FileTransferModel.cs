using Newtonsoft.Json;
using System.Collections.Generic;

namespace Calrebex.Debugging.Common.Model
{
    /// <summary>
    /// 文件查询模型
    /// </summary>
    public class FileTransferModel
    {
        /// <summary>
        /// 文件数量
        /// </summary>
        [JsonProperty(PropertyName = "num")]
        public int Number { get; set; }

        /// <summary>
        /// 文件名称列表
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public List<string> Names { get; set; }

        /// <summary>
        /// 文件 ID
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public List<int> ID { get; set; }

        /// <summary>
        /// 对应文件长度
        /// </summary>
        [JsonProperty(PropertyName = "len")]
        public List<int> Lengths { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public List<int> Types { get; set; }

        /// <summary>
        /// 文件CRC32校验码
        /// </summary>
        [JsonProperty(PropertyName = "file_info")]
        public List<string> FileInfo { get; set; }

        /// <summary>
        /// 其它参数
        /// </summary>
        [JsonProperty(PropertyName = "ext_info")]
        public string ExtInfo { get; set; }

        /// <summary>
        /// 0: 查询对应文件是否存在。 1：传输对应文件。2:未知
        /// </summary>
        [JsonProperty(PropertyName = "act")]
        public int Operate { get; set; }
    }

    /// <summary>
    /// 文件上传模型
    /// </summary>
    public class FileUploadModel
    {
        /// <summary>
        /// 文件数量
        /// </summary>
        [JsonProperty(PropertyName = "num")]
        public int Number { get; set; }

        /// <summary>
        /// 文件名称列表
        /// </summary>
        [JsonProperty(PropertyName = "files")]
        public List<FileInfoModel> Files { get; set; }

        /// <summary>
        /// 其它参数
        /// </summary>
        [JsonProperty(PropertyName = "ext_info")]
        public string ExtInfo { get; set; }

    }

    /// <summary>
    /// 文件详细模型
    /// </summary>
    public class FileInfoModel
    {
        /// <summary>
        /// 文件名称列表
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 文件 ID
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        /// <summary>
        /// 对应文件长度
        /// </summary>
        [JsonProperty(PropertyName = "len")]
        public int Length { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// 文件CRC32校验码
        /// </summary>
        [JsonProperty(PropertyName = "file_info")]
        public string FileInfo { get; set; }
    }
}
