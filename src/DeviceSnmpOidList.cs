/*
 * Defines OID strings as static fields built by string concatenation, which SnmpMan and
 * SnmpRaidInfoMan pass to SNMP.get for encoding. DeviceSnmpOidList holds complete OIDs plus vendor
 * fragments that begin with a dot. IntelRaidSnmpOidList builds scalar OIDs and table-column
 * prefixes under one shared base. Static initializers run in textual order, so each composed field
 * must stay below the fields it reads. A field read before its own initializer is still null,
 * concatenates as an empty string and silently gives a wrong OID.
 */
namespace SnmpLib
{
    /// <summary>
    /// SNMP OID 목록
    /// </summary>
    public class DeviceSnmpOidList
    {
        /// <summary>
        /// The separator is read only while the fields below are initialized, so changing it later
        /// does not rebuild OIDs already composed.
        /// </summary>
        public static string DOT                    = ".";
        public static string COMMON                 = "1.3.6.1";
        public static string OBJECT_IDENTIFIER      = "1.3.6.1.2.1.1.2.0";
        public static string SYSCONTACT             = "1.3.6.1.2.1.1.4.0";
        public static string SYSUPTIME              = "1.3.6.1.2.1.1.3.0";
        /// <summary>
        /// Worked value: COMMON + DOT + "4.1.2021" gives "1.3.6.1.4.1.2021", and CPU_PER_USER below
        /// becomes "1.3.6.1.4.1.2021.11.9.0".
        /// </summary>
        public static string LINUX                  = COMMON + DOT + "4.1.2021";
        public static string CPU_PER_USER           = LINUX + DOT + "11.9.0";
        public static string CPU_PER_SYS            = LINUX + DOT + "11.10.0";
        public static string CPU_PER_IDLE           = LINUX + DOT + "11.11.0"; 
        public static string RAM_TOTAL_KB           = LINUX + DOT + "4.5.0";
        public static string RAM_USED_KB            = LINUX + DOT + "4.6.0";
        public static string RAM_FREE_KB            = LINUX + DOT + "4.11.0";
        /// <summary>
        /// The disk entries end in row index .1 rather than a .0 scalar instance, so they read only
        /// the row indexed 1 of their table.
        /// </summary>
        public static string DISK_TOTAL_KB          = LINUX + DOT + "9.1.6.1";
        public static string DISK_FREE_KB           = LINUX + DOT + "9.1.7.1";
        public static string DISK_USED_KB           = LINUX + DOT + "9.1.8.1";
        /// <summary>
        /// NW_INTERFACE carries no instance suffix of its own; the two byte entries below append a
        /// column and row index 1.
        /// </summary>
        public static string NW_INTERFACE           = COMMON + DOT + "2.1.2.2.1";
        public static string SYS_NAME               = COMMON + DOT + "2.1.1.5.0";
        public static string SYS_LOCATION           = COMMON + DOT + "2.1.1.6.0";
        /// <summary>
        /// Worked value: NW_INTERFACE + ".10.1" gives "1.3.6.1.2.1.2.2.1.10.1".
        /// </summary>
        public static string GET_BYTES_IN           = NW_INTERFACE + DOT + "10.1";
        public static string GET_BYTES_OUT          = NW_INTERFACE + DOT + "16.1";
        // vendor oid
        public static string ModelName              = DOT + "1" + DOT + "0.0.0";
        public static string FW_VERSION             = DOT + "2" + DOT + "1.1.0";
        public static string DATE                   = DOT + "2" + DOT + "1.2.0";
        public static string REBOOT                 = DOT + "2" + DOT + "1.3.0";
        public static string FACTORY_RESET          = DOT + "2" + DOT + "1.4.0";
        public static string VIDEO_TYPE             = DOT + "2" + DOT + "2.1.0";
        public static string MAC                    = DOT + "2" + DOT + "3.1.0";
        public static string IP                     = DOT + "2" + DOT + "3.2.0";
        public static string GATEWAY                = DOT + "2" + DOT + "3.3.0";
        public static string SUBNET_MASK            = DOT + "2" + DOT + "3.4.0";
    }

    public class IntelRaidSnmpOidList
    {
        /// <summary>
        /// The base ends with a dot, so suffixes append directly, giving "1.3.6.1.4.1.3582.4.1.4.".
        /// SNMP.get encodes 3582 in two bytes, 128 + 27 = 155 and then 126; it is the only
        /// sub-identifier in this class above 127.
        /// </summary>
        public static string COMMON                 = DeviceSnmpOidList.COMMON + DeviceSnmpOidList.DOT + "4.1" + DeviceSnmpOidList.DOT + "3582" + DeviceSnmpOidList.DOT + "4" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "4" + DeviceSnmpOidList.DOT;

        public static string DISKGROUP_NUMBER                = COMMON + "3" + DeviceSnmpOidList.DOT + "4" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "0";
        /// <summary>
        /// Fields ending in _dot end with a dot so the caller can append a row index;
        /// DISKGROUP_PD_LIST_dot + "2" gives "...4.1.4.3.4.2.1.5.2".
        /// </summary>
        public static string DISKGROUP_PD_LIST_dot           = COMMON + "3" + DeviceSnmpOidList.DOT + "4" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "5" + DeviceSnmpOidList.DOT;
        public static string VD_NUMBER                       = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "0";
        /// <summary>
        /// The VD table columns share the prefix COMMON + "3.1.2.1." and differ only in the column
        /// number: 4 here, then 5, 1 and 2 below.
        /// </summary>
        public static string VD_TARGET_ID_dot                = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "4" + DeviceSnmpOidList.DOT;
        public static string VD_STATE_dot                    = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "5" + DeviceSnmpOidList.DOT;
        public static string VD_VIRTUAL_DRIVE_ID_dot         = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT;
        public static string VD_SIZE_dot                     = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT;
        /// <summary>
        /// The span table columns sit under COMMON + "3.1.3.1."; GetIntelRaidInfo reads these rows
        /// to tie virtual drives to disk groups.
        /// </summary>
        public static string VD_SPAN_VIRTUAL_DEVICE_ID_dot   = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT;
        public static string VD_SPAN_ARRAY_REF_dot           = COMMON + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "3" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "5" + DeviceSnmpOidList.DOT;

        public static string PD_NUMBER                       = COMMON + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "0";
        /// <summary>
        /// The physical disk columns share COMMON + "2.1.2.1." and end in 20, 10 and 2. Each is
        /// below 128, so SNMP.get encodes it in one byte.
        /// </summary>
        public static string PD_SLOT_NUMBER_dot              = COMMON + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "20" + DeviceSnmpOidList.DOT;
        public static string PD_STATE_dot                    = COMMON + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "10" + DeviceSnmpOidList.DOT;
        public static string PD_DEVICE_ID_dot                = COMMON + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT + "1" + DeviceSnmpOidList.DOT + "2" + DeviceSnmpOidList.DOT;
    }
}
