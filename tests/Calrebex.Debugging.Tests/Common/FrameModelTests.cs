using Calrebex.Debugging.Common.Model.Frame;
using Calrebex.Module;
using Calrebex.Util;
using Xunit;

namespace Calrebex.Debugging.Tests.Common
{
    public class FrameModelTests
    {
        [Fact]
        public void ComFrameConvertsToTheBytesOnTheWire()
        {
            var frame = new ComFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = new byte[] { 0x03 }, CMD = new byte[] { 0x07 }, Data = new byte[] { 0x01, 0x01, 0x00, 0x01, 0x01 } };

            // 55+AA+03+07+00+05+01+01+00+01+01 = 0x112: checksum 0x12
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x03, 0x07, 0x00, 0x05, 0x01, 0x01, 0x00, 0x01, 0x01, 0x12 }, frame.ConvertFrameToBytes());
        }

        [Fact]
        public void ZigBeeFrameCarriesItsSequenceNumberAndLogFormsLeaveOutChecksumOrLength()
        {
            var frame = new ZigBeeFrameModel { Header = new byte[] { 0x55, 0xAA }, Version = new byte[] { 0x02 }, SerialNumber = new byte[] { 0x00, 0x10 }, CMD = new byte[] { 0x06 }, Data = new byte[] { 0xAB } };

            Assert.Equal(new byte[] { 0x55, 0xAA, 0x02, 0x00, 0x10, 0x06, 0x00, 0x01, 0xAB, 0xC3 }, frame.GetReceiveData());
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x02, 0x00, 0x10, 0x06, 0x00, 0x01, 0xAB }, CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.Header | FrameFieldType.Length));
            Assert.Equal(new byte[] { 0x55, 0xAA, 0x02, 0x00, 0x10, 0x06, 0xAB, 0xC3 }, CommunicationHelper.ConvertFrameToBytes(frame, FrameFieldType.Crc));
        }
    }
}
