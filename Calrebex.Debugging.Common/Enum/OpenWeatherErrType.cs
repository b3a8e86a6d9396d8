/*
 * Numbering starts at 1, so AbnormalError is 2 and 0 has no name.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum OpenWeatherErrType
    {
        IllegalDataFormat = 1,
        AbnormalError
    }
}
