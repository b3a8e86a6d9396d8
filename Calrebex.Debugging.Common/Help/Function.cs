using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Calrebex.Debugging.Common.Model;
using Calrebex.Module;

namespace Calrebex.Debugging.Common.Help
{
    /// <summary>
    /// 通用方法：字节、数值、时间、校验、文件和配置的转换
    /// </summary>
    public static class Function
    {
        /// <summary>
        /// DateTimeKind is Unspecified, so subtraction ignores the other value's kind. A local time
        /// yields local seconds, a UTC time yields UTC seconds.
        /// </summary>
        private static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 0, 0, 0);

        #region 字节与数值

        /// <summary>
        /// 字节数组转十六进制字符串，以空格分隔（如 "55 AA 00"）
        /// </summary>
        public static string ByteToHexStr(this byte[] bytes)
        {
            // Null and empty arrays both give an empty string.
            if (bytes == null) return string.Empty;
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 十六进制字符串转字节数组，允许空格分隔
        /// </summary>
        public static byte[] HexStringToBytes(string hex)
        {
            // Whitespace is removed first, so "55 AA" and "55AA" give the same bytes. Null gives
            // an empty array.
            hex = Regex.Replace(hex ?? string.Empty, @"\s", "");
            if (hex.Length % 2 != 0) throw new FormatException();   //奇数个十六进制字符不成字节
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                // A non-hex character throws FormatException.
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// 十六进制字符串转字节数组，允许空格、逗号、"0x"前缀
        /// </summary>
        public static byte[] HexStringToBytesEx(string hex)
        {
            // Prefixes and both comma forms become spaces, so "0x55,0xAA" gives 55 AA.
            return HexStringToBytes(Regex.Replace(hex ?? string.Empty, @"0[xX]|,|，", " "));
        }

        /// <summary>
        /// 把以空格分隔的十六进制字符串转为len个字节
        /// </summary>
        public static byte[] GetComByte(string hexText, int len)
        {
            // Missing parts leave trailing zeros, and extra parts are ignored. For example, ("01
            // 2", 3) gives 01 02 00. A part over FF throws OverflowException.
            var parts = (hexText ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var bytes = new byte[len];
            for (int i = 0; i < len && i < parts.Length; i++)
            {
                bytes[i] = Convert.ToByte(parts[i], 16);
            }
            return bytes;
        }

        /// <summary>
        /// 整数转两字节（大端）
        /// </summary>
        public static byte[] Int2ByteArray(this int value)
        {
            // Only the low 16 bits are kept. For example, 0x12345 gives 23 45.
            return new[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// 整数转四字节（大端）
        /// </summary>
        public static byte[] Int32toByte(this int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// 无符号整数转四字节（大端）
        /// </summary>
        public static byte[] UintToByte(uint value)
        {
            // In the default unchecked context the cast keeps the bit pattern, so 0xFFFFFFFF gives
            // FF FF FF FF.
            return Int32toByte((int)value);
        }

        /// <summary>
        /// 无符号长整数转八字节（大端）
        /// </summary>
        public static byte[] UlongtoByte(ulong value)
        {
            // i = 0 shifts by 56, so the most significant byte comes first.
            return Enumerable.Range(0, 8).Select(i => (byte)(value >> (56 - 8 * i))).ToArray();
        }

        /// <summary>
        /// 字节数组（大端，最多4字节）转整数
        /// </summary>
        public static int Byte2int(this byte[] bytes)
        {
            int value = 0;
            foreach (var b in bytes)
            {
                // Earlier bytes shift out past four bytes. Empty input gives 0, {01, 02} gives
                // 0x0102, and four bytes with the top bit set give a negative int.
                value = (value << 8) | b;
            }
            return value;
        }

        /// <summary>
        /// 四字节（大端）转整数
        /// </summary>
        public static int BytetoIn32(this byte[] bytes)
        {
            return Byte2int(bytes);
        }

        /// <summary>
        /// 四字节（大端）转无符号整数
        /// </summary>
        public static uint ByteToUint(byte[] bytes)
        {
            // Casting restores the unsigned meaning, so FF FF FF FF gives 4294967295.
            return (uint)Byte2int(bytes);
        }

        /// <summary>
        /// 字节的8个位（高位在前），每个位为0或1
        /// </summary>
        public static byte[] GetByteArray(byte value)
        {
            // For example, 0x05 gives 0 0 0 0 0 1 0 1.
            return Enumerable.Range(0, 8).Select(i => (byte)((value >> (7 - i)) & 1)).ToArray();
        }

        /// <summary>
        /// 合并两个数组
        /// </summary>
        public static byte[] MergerArray(byte[] first, byte[] second)
        {
            return (first ?? new byte[0]).Concat(second ?? new byte[0]).ToArray();
        }

        /// <summary>
        /// 子串出现的次数
        /// </summary>
        public static int SubstringCount(string str, string substring)
        {
            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(substring)) return 0;
            // Counts non-overlapping matches, so ("aaa", "aa") gives (3 - 1) / 2 = 1.
            return (str.Length - str.Replace(substring, "").Length) / substring.Length;
        }

        /// <summary>
        /// 字节数组按UTF8转字符串
        /// </summary>
        public static string ByteToString(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// 版本字节转版本字符串x.y.z：x占高2位，y占中间2位，z占低4位（如0x40 => "1.0.0"）
        /// </summary>
        public static string GetVersionByByte(byte version)
        {
            // x and y range 0 to 3 and z ranges 0 to 15. For example, 0x5A gives "1.1.10".
            return $"{version >> 6}.{(version >> 4) & 0x03}.{version & 0x0F}";
        }

        /// <summary>
        /// 版本字符串x.y.z转版本字节（如"1.0.0" => 0x40）
        /// </summary>
        public static byte GetVersionByStr(string version)
        {
            // Missing or non-numeric parts become 0 and out-of-range parts are masked. "1.2" gives
            // 0x60, and "4.0.0" gives 0x00, the same as "0.0.0".
            var parts = (version ?? "").Split('.').Select(p => int.TryParse(p, out var v) ? v : 0).Concat(new[] { 0, 0, 0 }).ToArray();
            return (byte)(((parts[0] & 0x03) << 6) | ((parts[1] & 0x03) << 4) | (parts[2] & 0x0F));
        }

        /// <summary>
        /// 帧序号：两字节（大端），每取一次加1
        /// </summary>
        public static byte[] GetSeq()
        {
            var info = SingletonInfo.GetInstance();
            // Increment and read share one lock, so concurrent callers of GetSeq get distinct
            // numbers until 65536 calls wrap the counter past 0xFFFF to 0.
            lock (info)
            {
                info.seq = (info.seq + 1) & 0xFFFF;
                return Int2ByteArray(info.seq);
            }
        }

        /// <summary>
        /// 指定位数的随机数字串
        /// </summary>
        public static string GetSpecifiedRandomNumber(int count)
        {
            var random = new Random();
            return new string(Enumerable.Range(0, count).Select(i => (char)('0' + random.Next(10))).ToArray());
        }

        #endregion

        #region 时间

        /// <summary>
        /// 时间转秒数（按所给时间计：UTC时间得UTC秒数，本地时间得本地秒数；自1970-01-01起，四字节大端）
        /// </summary>
        public static byte[] CalculateUTC(this DateTime time)
        {
            // The seconds must fit in an int. Times before 1970 give negative values.
            return Int32toByte(GetUTCTimeSpan(time));
        }

        /// <summary>
        /// 四字节（大端）UTC秒数转格林威治时间
        /// </summary>
        public static DateTime ByteToDateTime(byte[] bytes)
        {
            // Read as unsigned, so FF FF FF FF means 4294967295 seconds, not -1. The result has
            // Kind Unspecified.
            return UnixStart.AddSeconds(ByteToUint(bytes));
        }

        /// <summary>
        /// 四字节（大端）UTC秒数转时间字符串
        /// </summary>
        public static string ByteToDateTimeStr(byte[] bytes)
        {
            return ByteToDateTime(bytes).ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>
        /// 本地时间转格林威治时间
        /// </summary>
        public static DateTime LocalToGreenwishTime(this DateTime localTime)
        {
            return localTime.ToUniversalTime();
        }

        /// <summary>
        /// 格林威治时间距1970-01-01的秒数
        /// </summary>
        public static int GetUTCTimeSpan(DateTime greenwishTime)
        {
            // Subtraction ignores Kind. For example, one minute after UnixStart gives 60.
            return (int)(greenwishTime - UnixStart).TotalSeconds;
        }

        /// <summary>
        /// 当前时区，乘以100（东八区 => 800）
        /// </summary>
        public static int GetCurrentTimeZone()
        {
            // Uses the offset in effect now, including daylight saving. Fractions stay decimal, so
            // +5:30 gives 550, not 530.
            return (int)(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours * 100);
        }

        #endregion

        #region 校验

        /// <summary>
        /// CRC16/CCITT-FALSE（多项式0x1021，初值0xFFFF）
        /// </summary>
        public static ushort GetCrc16Value(byte[] data)
        {
            // Empty input returns the initial value 0xFFFF. The standard check input "123456789"
            // gives 0x29B1.
            ushort crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                {
                    // Processes the most significant bit first. The ushort cast drops the bit
                    // shifted out.
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// 文件（或其前len个字节）的CRC32（IEEE 802.3）
        /// </summary>
        public static uint GetFileCrc32Value(string path, int len = -1)
        {
            var bytes = File.ReadAllBytes(path);
            // Reflected form with a final inversion, so an empty file gives 0. "123456789" gives
            // 0xCBF43926.
            uint crc = 0xFFFFFFFF;
            // A negative len means the whole file. A len longer than the file takes all of it. The
            // whole file is read into memory either way.
            foreach (var b in len < 0 ? bytes : bytes.Take(len))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }

        /// <summary>
        /// 文件的MD5（32位十六进制，大写）
        /// </summary>
        public static string GetFileMd5(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                // 16 hash bytes give 32 uppercase characters.
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("X2")));
            }
        }

        #endregion

        #region 序列化与配置

        /// <summary>
        /// 对象序列化为XML
        /// </summary>
        public static string XmlSerialize<T>(T obj)
        {
            using (var writer = new StringWriter())
            {
                // Uses the runtime type rather than T, so a derived object serializes with its own
                // members. A null obj throws.
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// 读取XML配置文件，文件为空或不存在时返回默认值
        /// </summary>
        public static T ReadConfig<T>(string path)
        {
            if (!File.Exists(path)) return default(T);
            var content = File.ReadAllText(path);
            // A file holding only whitespace counts as empty.
            if (string.IsNullOrWhiteSpace(content)) return default(T);
            using (var reader = new StringReader(content))
            {
                // Invalid XML throws InvalidOperationException rather than returning the default.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// 读取JSON文件并反序列化
        /// </summary>
        public static T JsonDiserialData<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        /// <summary>
        /// 深拷贝（JSON）
        /// </summary>
        public static T Clone<T>(T obj)
        {
            // The copy holds only what Json.NET serializes. Type names are not written, so a
            // derived object comes back as T.
            return obj == null ? default(T) : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// 枚举的下拉框列表（显示名称来自语言字典），不含名为except中各名称的项
        /// </summary>
        public static ObservableCollection<ComboBoxInfoModel<T>> CommonGetEnumShowList<T>(params string[] except)
        {
            var list = new ObservableCollection<ComboBoxInfoModel<T>>();
            // GetValues returns items in value order, not declaration order. For example,
            // WorkModeType lists SmallestMode (0) before FullFunctionMode (1).
            foreach (var item in System.Enum.GetValues(typeof(T)))
            {
                // Matches by member name. Passing no names keeps every item.
                if (except != null && except.Contains(item.ToString())) continue;
                // The "Dict_" key wins. The bare member name is tried only when that lookup yields
                // null.
                var dic = SingletonInfo.GetInstance().globalresdic;
                list.Add(new ComboBoxInfoModel<T>
                {
                    Key = (T)item,
                    DisplayName = (dic["Dict_" + item] ?? dic[item.ToString()])?.ToString()
                });
            }
            return list;
        }

        #endregion

        /// <summary>
        /// 创建串口连接（尚未打开，由Start打开）
        /// </summary>
        public static TServer Connect<TServer>(string portName, int baudRate) where TServer : CommunicationServer, new()
        {
            var server = new TServer();
            server.ConnectEntity.PortName = portName;
            server.ConnectEntity.BaudRate = baudRate;
            return server;
        }
    }
}
