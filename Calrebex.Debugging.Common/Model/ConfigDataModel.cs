/*
 * Holds app settings with defaults: Chinese language, WiFi tool type, and baud rates as one
 * comma-separated string.
 */
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Model
{
    public class ConfigDataModel
    {
        public LanguageType Language { get; set; } = LanguageType.Chinese;

        public ToolType ToolType { get; set; } = ToolType.WiFi;

        public string BaudRate { get; set; } = "9600,115200";
    }
}
