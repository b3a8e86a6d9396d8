/*
 * Two values by declaration order: Chinese is 0, English is 1.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum LanguageType
    {
        Chinese,
        English
    }
}
