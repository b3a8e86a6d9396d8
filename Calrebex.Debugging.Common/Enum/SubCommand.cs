/*
 * Six values whose implicit numbers, 0 to 5, match the numbers in their names.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum SubCommand
    {
        SubCommandZero,
        SubCommandOne,
        SubCommandTwo,
        SubCommandThree,
        SubCommandFour,
        SubCommandFive
    }
}
