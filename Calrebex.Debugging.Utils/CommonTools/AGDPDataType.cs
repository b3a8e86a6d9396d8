namespace CommonTools
{
    /// <summary>
    /// Data point types, with the type byte that a DP carries on the wire.
    /// </summary>
    public enum AGDPDataType
    {
        RAW = 0x00,
        BOOL = 0x01,
        VALUE = 0x02,
        STRING = 0x03,
        ENUM = 0x04,
        BITMAP = 0x05
    }
}
