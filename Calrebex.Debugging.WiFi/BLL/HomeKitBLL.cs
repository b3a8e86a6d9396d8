/*
 * Turns a packed byte buffer of HomeKit feature records into readable text, one block per record,
 * with its service number, mark, type and value. Records are read one after another, each one's
 * length fields giving the offset of the next. Unknown type codes and read failures replace the
 * output with a localized error message from the global resource dictionary, and the out flag
 * reports whether the whole buffer was parsed.
 */
using System;
using System.Linq;
using System.Text;

namespace Calrebex.Debugging.WiFi.BLL
{
    public class HomeKitBLL
    {
        /// <summary>
        /// Converts strId to a string and looks for a feature whose FeatureMark matches it. The
        /// inner loop returns on its first pass, so only the first service of the first HK_Data
        /// entry is searched. The result is null when there is no match, or when model or HK_Data
        /// is null.
        /// </summary>
        private string GetFeatureIDName(byte[] strId, Calrebex.Debugging.WiFi.Model.HomeKitServiceModel model)
        {
            if (model?.HK_Data != null)
            {
                foreach (var info in model.HK_Data)
                {
                    foreach (var sinfo in info.Services)
                    {
                        var findfeature = sinfo.Features.FirstOrDefault(k => k.FeatureMark == Common.Help.Function.ByteToString(strId))?.FeatureMark;
                        return findfeature;
                    }
                }
            }
            return null;
        }

        public string GetHkShowText(byte[] hkByte, out bool isCorrect)
        {
            isCorrect = false;
            if (hkByte == null || hkByte.Length < 0)
                return Common.Help.SingletonInfo.GetInstance().globalresdic["Cmd_FeatureNull"].ToString();

            StringBuilder data = new StringBuilder();
            try
            {
                // Record layout: [service][markLen n][n mark bytes][type][len hi][len lo][value].
                // The index moves forward by the record size at the end of each pass, not in the
                // loop header.
                for (int i = 0; i < hkByte.Length;)
                {
                    string strValue = "";
                    // Widens the single mark-length byte to a non-negative count from 0 to 255.
                    int n = System.BitConverter.ToInt16(new byte[] { hkByte[i + 1], 0 }, 0);
                    data.Append("Service Number: " + hkByte[i].ToString() + "\r\n");
                    data.Append("Mark: " + Common.Help.Function.ByteToString(hkByte.Skip(i + 2).Take(n).ToArray()) + "\r\n");
                    // m is the offset of the type byte; the value itself starts at m + 3.
                    int m = i + 2 + n;
                    switch (hkByte[m])
                    {
                        case 6:
                            data.Append("Type: raw\r\n");
                            // The two length bytes are swapped before BitConverter, so the length
                            // is read big-endian on a little-endian host: bytes 0x01 0x02 give
                            // 258.
                            strValue = Common.Help.Function.ByteToHexStr(hkByte.Skip(m + 3).Take(System.BitConverter.ToInt16(new byte[] { hkByte[m + 2], hkByte[m + 1] }, 0)).ToArray());
                            data.Append("Value: " + strValue);
                            break;
                        case 0:
                            data.Append("Type: bool\r\n");
                            data.Append("Value: " + ((hkByte[m + 3] == 0) ? "false" : "true"));
                            strValue = hkByte[m + 3].ToString();
                            break;
                        case 1:
                            data.Append("Type: uint\r\n");
                            strValue = Common.Help.Function.ByteToUint(new byte[] { hkByte[m + 3], hkByte[m + 4], hkByte[m + 5], hkByte[m + 6] }).ToString();
                            data.Append("Value: " + strValue);
                            break;
                        case 2:
                            data.Append("Type: int\r\n");
                            strValue = Common.Help.Function.BytetoIn32(new byte[] { hkByte[m + 3], hkByte[m + 4], hkByte[m + 5], hkByte[m + 6] }).ToString();
                            data.Append("Value: " + strValue);
                            break;
                        case 4:
                            data.Append("Type: float\r\n");
                            // The integer part comes from bytes m+3..m+4 and the fraction from
                            // m+5..m+6, joined with a dot; if these convert to 21 and 5, the text
                            // is "21.5".
                            strValue = Common.Help.Function.Byte2int(new byte[] { hkByte[m + 3], hkByte[m + 4] }).ToString() + ".";
                            strValue += Common.Help.Function.Byte2int(new byte[] { hkByte[m + 5], hkByte[m + 6] }).ToString();
                            data.Append("Value: " + strValue);
                            break;
                        case 5:
                            data.Append("Type: string\r\n");
                            strValue = Encoding.UTF8.GetString(hkByte.Skip(m + 3).Take(System.BitConverter.ToInt16(new byte[] { hkByte[m + 2], hkByte[m + 1] }, 0)).ToArray());
                            data.Append("value: " + strValue);
                            break;
                        case 3:
                            data.Append("Type: uint64\r\n");
                            // Bytes m+3..m+6 form the high 32 bits and m+7..m+10 the low 32 bits.
                            strValue = (((ulong)Common.Help.Function.ByteToUint(new byte[] { hkByte[m + 3], hkByte[m + 4], hkByte[m + 5], hkByte[m + 6] }) << 32)
                                | Common.Help.Function.ByteToUint(new byte[] { hkByte[m + 7], hkByte[m + 8], hkByte[m + 9], hkByte[m + 10] })).ToString();
                            data.Append("Value: " + strValue);
                            break;
                        default:
                            // An unknown type code discards the text built so far and returns the
                            // error with the record's start offset, leaving isCorrect false.
                            return Common.Help.SingletonInfo.GetInstance().globalresdic["Cmd_DpDataError"].ToString() + ": " + i.ToString();
                    }
                    // Skips 2 header bytes, n mark bytes, the type byte, 2 length bytes and the
                    // declared value length; with n = 3 and a length of 4 the record spans 12
                    // bytes.
                    i += 5 + n + System.BitConverter.ToInt16(new byte[] { hkByte[m + 2], hkByte[m + 1] }, 0);
                    // The blank-line separator goes only between records, not after the last one.
                    if (i < hkByte.Length)
                    {
                        data.Append("\r\n\r\n");
                    }
                }
                isCorrect = true;
            }
            catch (Exception ex)
            {
                Common.GlobalParas.Log.Error("解析HomeKit数据错误：" + ex?.ToString());
                data.Clear();
                data.Append(Common.Help.SingletonInfo.GetInstance().globalresdic["Cmd_HomeKitAnalysisException"].ToString() + ex.Message);
            }
            return data.ToString();
        }
    }
}
