/*
 * Explicit values: ICCard is 0 and IDCard is 1.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum RoomCardType
    {
        ICCard = 0,
        IDCard = 1
    }
}
