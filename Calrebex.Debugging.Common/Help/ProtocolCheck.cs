/*
 * Buffers bytes received across calls, splits them into frames that start with 0x55 0xAA, and
 * reports each frame or leftover chunk that fails its checks as a hex string. Both methods share
 * one buffer, tempList, which keeps an incomplete frame until a later call brings the rest, so one
 * instance should serve one byte stream. A frame holds version, command, optional two sequence
 * bytes, a two-byte big-endian length, that many data bytes and a final sum byte. GetErrorDataEx
 * also accepts a frame of another version when a version and command pair in its list matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Calrebex.Util;

namespace Calrebex.Debugging.Common.Help
{
    /// <summary>
    /// 协议校验
    /// </summary>
    public class ProtocolCheck
    {
        /// <summary>
        /// 获取错误数据（做为一个偷懒类，不负责接收到的临时数据）
        /// Ver校验和结尾和校验
        /// </summary>
        /// <param name="bytes">需要进行缓存的数据</param>
        /// <param name="ver">要校验的协议版本</param>
        /// <param name="isHaveSeq">是否存在序列号（串口才需要带系列号）</param>
        /// <returns></returns>
        private List<byte> tempList = new List<byte>();

        /// <summary>
        /// Returns null when bytes is null or the buffer holds less than a minimal frame; otherwise
        /// a list, possibly empty, with any trailing partial frame kept for the next call.
        /// </summary>
        public List<string> GetErrorData(byte[] bytes, byte ver, bool isHaveSeq = false)
        {
            if (bytes == null)//验证协议版本
            {
                return null;
            }
            // Serial frames carry two sequence bytes after the command byte, which move the length
            // field and grow the frame by two.
            int SeqByteCount = isHaveSeq ? 2 : 0;
            tempList.AddRange(bytes);
            // Seven is the smallest frame: two header bytes, version, command, two length bytes
            // and the sum byte.
            if (tempList.Count < 7 + SeqByteCount)//数据量小于校验的一个长度
            {
                return null;
            }
            int startIndex = -1;
            int dataLen = -1;
            List<string> errordata = new List<string>();
            while (true)
            {
                startIndex = tempList.FindIndex(p => p == 0x55 && tempList.IndexOf(p) < tempList.Count - 1 && tempList[tempList.IndexOf(p) + 1] == 0xAA);//找要校验的协议起始位

                // With no header nothing can start a frame, so the whole buffer, including partial
                // bytes, is reported and dropped.
                if (startIndex == -1)//找不到直接返回
                {
                    errordata.Add(tempList.ToArray().ByteToHexStr());
                    tempList.Clear();
                    return errordata;
                }
                // Zero bytes before the header are tolerated and stay in front of the frame; any
                // nonzero byte there makes the whole buffer an error and clears it.
                if (startIndex > 0)//首部有乱码或非法协议上传
                {
                    for (int i = 0; i < startIndex; i++)
                    {
                        if (tempList[i] != (byte)0)
                        {
                            errordata.Add(tempList.ToArray().ByteToHexStr());
                            tempList.Clear();
                            return errordata;
                        }
                    }
                }
                // Until the length field has arrived, the buffer is kept untouched and the call
                // waits for more data.
                if (tempList.Count < startIndex + 5 + SeqByteCount + 1)//需要达到包括数据长度位可以进行计算
                {
                    return errordata;
                }
                // Example without sequence bytes: length bytes 0x00 0x03 give dataLen 3, so the
                // frame takes 3 + 7 = 10 bytes.
                dataLen = ((tempList[startIndex + 4 + SeqByteCount] << 8) | tempList[startIndex + 5 + SeqByteCount]);//包含CRC校验
                if (tempList.Count < startIndex + dataLen + 7 + SeqByteCount)//不足一个协议包返回
                {
                    // Once 4096 bytes are held without a complete frame, they are reported and
                    // cleared so a bad length value cannot grow the buffer forever.
                    if (tempList.Count >= 4096)//防止一直没上一个合法包导致待校验数据无限增大
                    {
                        errordata.Add(tempList.ToArray().ByteToHexStr());
                        tempList.Clear();

                    }
                    return errordata;
                }
                // Copying starts at index 0, so zero padding before the header is part of the
                // frame and of the sum.
                byte[] tempByte = new byte[dataLen + 7 + SeqByteCount + startIndex];
                Array.Copy(tempList.ToArray(), 0, tempByte, 0, tempByte.Length);
                if (tempByte[startIndex + 2] != ver)//验证包启动位和版本号
                {
                    errordata.Add(tempByte.ByteToHexStr());
                }
                else
                {
                    // The last byte must equal Sumcheck over all bytes before it; the sum is
                    // checked only when the version matches.
                    byte BCC = CommunicationHelper.Sumcheck(tempByte, tempByte.Length - 1);
                    if (tempByte[tempByte.Length - 1] != BCC)//相加异或校验位
                    {
                        errordata.Add(tempByte.ByteToHexStr());
                    }
                }

                if (tempList.Count == tempByte.Length)
                {
                    tempList.Clear();
                    return errordata;
                }
                // Keeps only the bytes after this frame and loops for the next one; a remainder
                // shorter than a minimal frame waits for more data.
                tempByte = new byte[tempList.Count - tempByte.Length];
                Array.Copy(tempList.ToArray(), startIndex + dataLen + 7 + SeqByteCount, tempByte, 0, tempByte.Length);
                tempList.Clear();
                tempList.AddRange(tempByte);
                if (tempList.Count < 7 + SeqByteCount)//数据量小于校验的一个长度
                {
                    return errordata;
                }
            }//while
        }

        /// <summary>
        /// 带指令版本判断的Ver校验和结尾和校验:不作为checksum的基础函数，配置CheckType的10
        /// </summary>
        /// <param name="bytes">需要进行缓存的数据</param>
        /// <param name="ver">要校验的协议版本</param>
        /// <param name="isHaveSeq">是否存在序列号（串口才需要带系列号）</param>
        /// <param name="cmdAndVerList">指令和版本的二维数组（用于查询ver和cmd是否能对应，指令判断没加是因为如果不适用十六进制版这个LIST没填写会影响使用）</param>
        /// <returns></returns>
        public List<string> GetErrorDataEx(byte[] bytes, byte ver, bool isHaveSeq = false, List<Byte[]> cmdAndVerList = null)
        {
            if (bytes == null)//验证协议版本
            {
                return null;
            }
            int SeqByteCount = isHaveSeq ? 2 : 0;
            tempList.AddRange(bytes);
            if (tempList.Count < 7 + SeqByteCount)//数据量小于校验的一个长度
            {
                return null;
            }
            int startIndex = -1;
            int dataLen = -1;
            List<string> errordata = new List<string>();
            bool CheckCmd = false;
            while (true)
            {
                startIndex = tempList.FindIndex(p => p == 0x55 && tempList.IndexOf(p) < tempList.Count - 1 && tempList[tempList.IndexOf(p) + 1] == 0xAA);//找要校验的协议起始位
                if (startIndex == -1)//找不到直接返回
                {
                    errordata.Add(tempList.ToArray().ByteToHexStr());
                    tempList.Clear();
                    return errordata;
                }
                if (startIndex > 0)//首部有乱码或非法协议上传
                {
                    for (int i = 0; i < startIndex; i++)
                    {
                        if (tempList[i] != (byte)0)
                        {
                            errordata.Add(tempList.ToArray().ByteToHexStr());
                            tempList.Clear();
                            return errordata;
                        }
                    }
                }
                if (tempList.Count < startIndex + 5 + SeqByteCount + 1)//需要达到包括数据长度位可以进行计算
                {
                    return errordata;
                }
                dataLen = ((tempList[startIndex + 4 + SeqByteCount] << 8) | tempList[startIndex + 5 + SeqByteCount]);//包含CRC校验
                if (tempList.Count < startIndex + dataLen + 7 + SeqByteCount)//不足一个协议包返回
                {
                    if (tempList.Count >= 4096)//防止一直没上一个合法包导致待校验数据无限增大
                    {
                        errordata.Add(tempList.ToArray().ByteToHexStr());
                        tempList.Clear();

                    }
                    return errordata;
                }
                byte[] tempByte = new byte[dataLen + 7 + SeqByteCount + startIndex];
                Array.Copy(tempList.ToArray(), 0, tempByte, 0, tempByte.Length);
                // CheckCmd is true for each new frame and turns false only when the frame was
                // already reported, so no frame is added twice.
                CheckCmd = true;//随便给个默认值
                if (tempByte[startIndex + 2] != ver)//验证包启动位和版本号
                {
                    // Entries are byte pairs, index 1 a version and index 0 a command; e.g. a
                    // frame with version 0x01 and command 0x10 at offset 3 passes on to the sum
                    // check with an entry {0x10, 0x01}.
                    var plistItem = cmdAndVerList?.Where(p => p[1] == tempByte[startIndex + 2]).ToList();
                    // With no list the condition falls back to CheckCmd, which is true here, so
                    // every frame of another version is an error.
                    if (plistItem != null ? plistItem.FirstOrDefault(p => p[0] == tempByte[startIndex + 3]) == null : CheckCmd == true)//验证有没有这个指令且和版本相对应
                    {
                        errordata.Add(tempByte.ByteToHexStr());
                        CheckCmd = false;
                    }
                }
                if (CheckCmd)
                {
                    byte BCC = CommunicationHelper.Sumcheck(tempByte, tempByte.Length - 1);
                    if (tempByte[tempByte.Length - 1] != BCC)//相加异或校验位
                    {
                        errordata.Add(tempByte.ByteToHexStr());
                    }
                }
                if (tempList.Count == tempByte.Length)
                {
                    tempList.Clear();
                    return errordata;
                }
                tempByte = new byte[tempList.Count - tempByte.Length];
                Array.Copy(tempList.ToArray(), startIndex + dataLen + 7 + SeqByteCount, tempByte, 0, tempByte.Length);
                tempList.Clear();
                tempList.AddRange(tempByte);
                if (tempList.Count < 7 + SeqByteCount)//数据量小于校验的一个长度
                {
                    return errordata;
                }
            }//while

        }
    }
}
