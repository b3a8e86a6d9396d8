/*
 * Three values: SerialPort is 0, SPI is 1, None is 2.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum UploadPictureType
    {
        SerialPort,
        SPI,
        None
    }
}
