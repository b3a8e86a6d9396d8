/*
 * Converts data-point records between bytes and readable text. Each record in a received buffer is
 * an id byte, a type byte, a two-byte length sent high byte first, and then the value.
 * GetDpShowText walks a buffer of such records, prints each one and writes the decoded value into
 * the matching DpModel item's CurrentVal. GetObjDpValue builds one record from a DpDataItem,
 * starting with the same id and type codes. The private helpers look up names and enum labels in
 * that same DpModel, and every fallback label comes from the SingletonInfo resource dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.BLL
{
    /// <summary>
    /// Has no fields, but GetDpShowText still changes the DpModel passed to it.
    /// </summary>
    public class DataPointBLL
    {
        /// <summary>
        /// Returns one text block per record, with a blank line between blocks. isCorrect is true
        /// only when the loop consumes the whole buffer, so an empty array yields an empty string
        /// with isCorrect true. dpList may be null: names then show as unknown and no values are
        /// stored.
        /// </summary>
        public string GetDpShowText(byte[] dpByte,DpModel dpList,out bool isCorrect)
        {
            isCorrect = false;
            // A null buffer returns the localized empty-data message with isCorrect left false.
            if (dpByte == null || dpByte.Length < 0)
            {
                return SingletonInfo.GetInstance().globalresdic["Cmd_DpDataNull"].ToString();
            }
            StringBuilder dpSb = new StringBuilder();

            try
            {
                // curIndex always points at the id byte of the next record.
                int curIndex = 0;
                while (curIndex < dpByte.Length)
                {

                    int index = -1;

                    dpSb.Append("dpid: " + dpByte[curIndex] + "\r\n");
                    dpSb.Append("name: " + GetDpInfo(dpByte[curIndex], dpList, ref index) + "\r\n");
                    string v = "";
                    // The byte after the id selects the type. The length sits at +2 (high byte)
                    // and +3 (low byte), and the value starts at +4.
                    switch (dpByte[curIndex + 1])
                    {
                        case 0:
                            dpSb.Append("type: raw\r\n");
                            // The length bytes are passed to BitConverter in reversed order, so on
                            // a little-endian host 00 03 reads as 3 and the next three bytes are
                            // shown as hex.
                            v = Function.ByteToHexStr(dpByte.Skip(curIndex + 4).Take(BitConverter.ToInt16(new byte[] { dpByte[curIndex + 3], dpByte[curIndex + 2] }, 0)).ToArray());
                            dpSb.Append("value: " + v);
                            break;
                        case 1:
                            dpSb.Append("type: bool\r\n");
                            // Bool reads only the byte at +4, whatever the declared length says.
                            // The text shows On, but v keeps the raw number, for example 1.
                            dpSb.Append("value: " + GetBoolValue(dpByte[curIndex + 4]));
                            v = (dpByte[curIndex + 4]).ToString("d");
                            break;
                        case 2:
                            dpSb.Append("type: value\r\n");
                            // The four value bytes are reversed into an Int32, read big-endian on
                            // a little-endian host: 00 00 01 2C gives 300.
                            v = BitConverter.ToInt32(new byte[] { dpByte[curIndex + 7], dpByte[curIndex + 6], dpByte[curIndex + 5], dpByte[curIndex + 4] }, 0).ToString();
                            dpSb.Append("value: " + v);
                            break;
                        case 3:
                            dpSb.Append("type: string\r\n");
                            v = Encoding.UTF8.GetString(dpByte.Skip(curIndex + 4).Take(BitConverter.ToInt16(new byte[] { dpByte[curIndex + 3], dpByte[curIndex + 2] }, 0)).ToArray());
                            dpSb.Append("value: " + v);
                            break;
                        case 4:
                            dpSb.Append("type: enum\r\n");
                            v = dpByte[curIndex + 4].ToString();
                            // The text shows the label from the model's Range, while v stores the
                            // plain index.
                            dpSb.Append("value: " + GetEnumValue(dpByte[curIndex], dpByte[curIndex + 4], dpList));
                            break;
                        case 5:
                            dpSb.Append("type: bitmap\r\n");
                            v = Function.ByteToHexStr(dpByte.Skip(curIndex + 4).Take(BitConverter.ToInt16(new byte[] { dpByte[curIndex + 3], dpByte[curIndex + 2] }, 0)).ToArray());
                            dpSb.Append("value: " + v);
                            break;
                        default:
                            // An unknown type code stops parsing at once and reports the record's
                            // offset. Values already stored for earlier records stay in the model,
                            // and isCorrect stays false.
                            return SingletonInfo.GetInstance().globalresdic["Cmd_DpDataError"].ToString() + ": " + curIndex;
                    }
                    // Only records whose id matched a model item get their decoded text stored.
                    if (index != -1)
                    {
                        dpList.Dp_Data[index].CurrentVal= v;
                    }
                    // Skips the 4-byte header plus the declared length: a bool record 05 01 00 01
                    // 01 moves curIndex on by 5.
                    curIndex +=4+ BitConverter.ToInt16(new byte[] { dpByte[curIndex + 3], dpByte[curIndex + 2] }, 0);

                    if (curIndex < dpByte.Length)
                        dpSb.Append("\r\n\r\n");
                }

                isCorrect = true;
            }
            catch (Exception e)
            {
                GlobalParas.Log.Error("解析DP数据错误：" + e?.ToString());
                // A buffer cut short throws IndexOutOfRangeException at the fixed offsets. The
                // partial text is then discarded and replaced by the localized message plus the
                // exception text.
                dpSb.Clear();
                dpSb.Append(SingletonInfo.GetInstance().globalresdic["Cmd_DpDataAnalysisException"].ToString() + e.Message);
            }
            return dpSb.ToString();
        }

        /// <summary>
        /// Returns null for a null item. It also returns null when Property.Type is none of the
        /// five handled names, because then only the id byte was added. An empty CurrentVal falls
        /// back to a default per type. Non-numeric text for bool, value or enum makes int.Parse
        /// throw, and nothing here catches it.
        /// </summary>
        public byte[] GetObjDpValue(DpDataItem item)
        {
            if (item == null)
            {
                return null;
            }

           
            List<byte> result = new List<byte>();
            result.Add((byte)item.Id);
            switch (item.Property.Type)
            {
                case "bool":
                    result.Add(0x01);
                    result.Add(0x00);
                    result.Add(0x01);
                    // In the default unchecked context the cast keeps the low 8 bits, so "257" is
                    // sent as 1.
                    result.Add((byte)(string.IsNullOrEmpty(item.CurrentVal) ? 0 : int.Parse(item.CurrentVal)));
                    break;
                case "value":
                    result.Add(0x02);
                    result.Add(0x00);
                    result.Add(0x04);
                    // An empty value falls back to the property's Min rather than to zero.
                    result.AddRange(string.IsNullOrEmpty(item.CurrentVal) ? Function.Int32toByte(item.Property.Min) : Function.Int32toByte(int.Parse(item.CurrentVal)));
                    break;
                case "string":
                    {
                        result.Add(0x03);
                        // Empty text is sent as "0". The length field counts UTF-8 bytes, not
                        // characters, so "é" counts as 2.
                        byte[] v = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(item.CurrentVal) ? "0" : item.CurrentVal);
                        result.AddRange(Function.Int2ByteArray(v.Length));
                        result.AddRange(v);
                    }
                    break;
                case "enum":
                    result.Add(0x04);
                    result.Add(0x00);
                    result.Add(0x01);
                    result.Add((byte)(string.IsNullOrEmpty(item.CurrentVal) ? 0 : int.Parse(item.CurrentVal)));
                    break;
                case "bitmap":
                    {
                        result.Add(0x05);
                        // Empty text is replaced with "00" before the hex conversion, and the
                        // length field counts the converted bytes.
                        byte[] v = Function.HexStringToBytes(string.IsNullOrEmpty(item.CurrentVal) ? "00" : item.CurrentVal);
                        result.AddRange(Function.Int2ByteArray(v.Length));
                        result.AddRange(v);
                    }
                    break;
                default:
                    break;
            }
            // A count of 1 means only the id was written, so the type was not recognized.
            if (result.Count > 1)
            {
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Sets index to the item's position in Dp_Data so the caller can write CurrentVal back. If
        /// dpList, its list or a matching id is missing, it sets -1 and returns the localized
        /// unknown label. When ids repeat, only the first match is used.
        /// </summary>
        private string GetDpInfo(int id,DpModel dpList,ref int index)
        {
            DpDataItem item = dpList?.Dp_Data?.FirstOrDefault(p => p.Id == id);
            if (item == null)
            {

                index = -1;
                return SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            }
            index = dpList.Dp_Data.IndexOf(item);

            return item.Name;
        }

        /// <summary>
        /// Maps 0 to Off, 1 to On, and any other byte, such as 2, to the localized unknown label.
        /// </summary>
        private string GetBoolValue(int id)
        {
            string v = "";
            if (id == 0)
            {
                v = "Off";
            }
            else if(id == 1)
            {
                v = "On";
            }
            else
            {
                v = SingletonInfo.GetInstance().globalresdic["Dict_Unknown"].ToString();
            }
            return v;
        }

        /// <summary>
        /// Treats the value as an index into the item's Range: with Range [low, mid, high], 2 gives
        /// "high" and 3 gives "3". A missing item, Property or Range makes the lifted comparison
        /// false, so the number itself is returned.
        /// </summary>
        private string GetEnumValue(int dId,int vId,DpModel dpList)
        {
            DpDataItem item = dpList?.Dp_Data?.FirstOrDefault(p => p.Id == dId);
            if (item?.Property?.Range?.Count >= vId + 1)
            {
                return item.Property.Range[vId];
            }
            else
            {
                return vId.ToString();
            }
        }
    }
}
