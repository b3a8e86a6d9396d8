/*
 * The values are indexes 0 to 3, not byte counts: Byte512 is 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum PackSizeType
    {
        Byte128,
        Byte256,
        Byte512,
        Byte1024
    }
}
