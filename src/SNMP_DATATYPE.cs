/*
 * Names the BER value tags that both ResponseParser methods decode; any other tag yields an empty
 * string.
 */
namespace SnmpLib
{
    public enum SNMP_DATATYPE
    {
        INTEGER         =        0x02,
        OCTET_STRING    =        0x04,
        OBJECT_IDENTIFIER =      0x06,
        COUNTER           =      0x41,
        UNSIGNED          =      0x42,
        TIME_TICKS        =      0x43,
    };
}
