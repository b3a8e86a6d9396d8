/*
 * The values are 0 and 1, not 3 and 4: ProtocolVer4 is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum ProtocolVersionType
    {
        ProtocolVer3,
        ProtocolVer4
    }
}
