/*
 * Describes, per tool type, a list of tab headers, each pairing a FuncTabType with an MCU key and
 * a module key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

using System.Collections.Generic;
using Calrebex.Debugging.Common.Enum;

namespace Calrebex.Debugging.Common.Model
{
    public class OperInfoModel
    {
        public List<OperHeaderModel> OperHeaders { get; set; }
    }

    public class OperHeaderModel
    {
        /// <summary>
        /// StringEnumConverter writes and reads the enum by its member name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ToolType Type { get; set; }

        public List<OperHeaderDetailModel> Headers { get; set; }
    }

    public class OperHeaderDetailModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public FuncTabType Type { get; set; }

        public string MCUKey { get; set; }

        public string ModuleKey { get; set; }
    }
}
