using Calrebex.Debugging.Common.BLL;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;
using Xunit;

namespace Calrebex.Debugging.Tests.Common
{
    public class ProtocolRulesTests
    {
        private static readonly byte[] Heartbeat = { 0x55, 0xAA, 0x03, 0x00, 0x00, 0x01, 0x01, 0x04 };

        [Fact]
        public void ProtocolCheckPassesValidFramesEvenInPiecesAndWithSequenceNumbers()
        {
            var check = new ProtocolCheck();
            Assert.Null(check.GetErrorData(new byte[] { 0x55, 0xAA, 0x03 }, 0x03));
            Assert.Empty(check.GetErrorData(new byte[] { 0x00, 0x00, 0x01, 0x01, 0x04 }, 0x03));
            Assert.Empty(check.GetErrorData(Heartbeat, 0x03));

            var zigBee = new ProtocolCheck();
            Assert.Empty(zigBee.GetErrorData(new byte[] { 0x55, 0xAA, 0x02, 0x00, 0x05, 0x06, 0x00, 0x00, 0x0C }, 0x02, true));
        }

        [Fact]
        public void ProtocolCheckReportsWrongVersionBadChecksumAndGarbage()
        {
            Assert.Equal(new[] { "55 AA 03 00 00 01 01 04" }, new ProtocolCheck().GetErrorData(Heartbeat, 0x00));
            Assert.Equal(new[] { "55 AA 03 00 00 01 01 05" }, new ProtocolCheck().GetErrorData(new byte[] { 0x55, 0xAA, 0x03, 0x00, 0x00, 0x01, 0x01, 0x05 }, 0x03));
            Assert.Equal(new[] { "12 55 AA 03 00 00 01 01 04" }, new ProtocolCheck().GetErrorData(Function.MergerArray(new byte[] { 0x12 }, Heartbeat), 0x03));
        }

        [Fact]
        public void DataPointBllBuildsEachDpTypeWithItsTypeByteAndLength()
        {
            var bll = new DataPointBLL();
            DpDataItem Dp(string type, string value, int min = 0) => new DpDataItem { Id = 7, CurrentVal = value, Property = new Property { Type = type, Min = min } };

            Assert.Equal(new byte[] { 7, 0x01, 0x00, 0x01, 0x01 }, bll.GetObjDpValue(Dp("bool", "1")));
            Assert.Equal(new byte[] { 7, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00, 0x0A }, bll.GetObjDpValue(Dp("value", null, 10)));
            Assert.Equal(new byte[] { 7, 0x03, 0x00, 0x02, (byte)'o', (byte)'k' }, bll.GetObjDpValue(Dp("string", "ok")));
            Assert.Equal(new byte[] { 7, 0x04, 0x00, 0x01, 0x02 }, bll.GetObjDpValue(Dp("enum", "2")));
            Assert.Equal(new byte[] { 7, 0x05, 0x00, 0x02, 0x01, 0x80 }, bll.GetObjDpValue(Dp("bitmap", "01 80")));
            Assert.Null(bll.GetObjDpValue(Dp("raw", "00")));
            Assert.Null(bll.GetObjDpValue(null));
        }
    }
}
