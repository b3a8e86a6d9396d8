/*
 * Twelve values numbered 0 to 11 in declaration order, from ex_Header at 0 to ex_Data255 at 11.
 */
using System;

namespace Calrebex.Debugging.Common.Enum
{
    public enum ExceptionModel
    {
        ex_Header,
        ex_Version,
        ex_Cmd,
        ex_DataLen,
        ex_DataType,
        ex_CmdChild,
        ex_CheckSum,
        ex_Insert,
        ex_InsertFront,
        ex_InsertEnd,
        ex_NoChange,
        ex_Data255
    }
}
