/*
 * Polls one host over SNMP for a memory, CPU, disk and outbound-traffic snapshot. RunSnmp first
 * probes SYS_NAME and, if that gets no answer, switches the shared SNMP connection to the other
 * version. It then issues one get per value through SnmpGet2, which looks the OID up in
 * dicOidType1, sends it via SNMP.get and decodes the reply with ResponseParser. The constructor
 * runs Init, so dicOidType1 is filled before any lookup. A failure in the value phase makes
 * RunSnmp return null rather than a partial result.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SnmpLib
{
    public class SnmpMan
    {
        /// <summary>
        /// Name-to-OID table read by SnmpGet2. A name missing here makes SnmpGet2 return null,
        /// because the KeyNotFoundException is swallowed.
        /// </summary>
        Dictionary<string, string> dicOidType1 = null;

        /// <summary>
        /// Vendor OID fragments; each starts with a dot and is not a complete OID by itself.
        /// </summary>
        string[] arrOidType2 = new string[] 
        { DeviceSnmpOidList.FW_VERSION 
        ,DeviceSnmpOidList.DATE 
        ,DeviceSnmpOidList.REBOOT 
        ,DeviceSnmpOidList.FACTORY_RESET 
        ,DeviceSnmpOidList.VIDEO_TYPE 
        ,DeviceSnmpOidList.MAC 
        ,DeviceSnmpOidList.IP
        ,DeviceSnmpOidList.GATEWAY 
        ,DeviceSnmpOidList.SUBNET_MASK       
        };

        public SnmpMan()
        {
            Init();
        }

        private void Init()
        {
            dicOidType1 = new Dictionary<string, string>();
            dicOidType1["SYS_NAME"]     = DeviceSnmpOidList.SYS_NAME;
            dicOidType1["RAM_TOTAL_KB"] = DeviceSnmpOidList.RAM_TOTAL_KB;
            dicOidType1["RAM_USED_KB"]  = DeviceSnmpOidList.RAM_USED_KB;
            dicOidType1["RAM_FREE_KB"]  = DeviceSnmpOidList.RAM_FREE_KB;
            dicOidType1["GET_BYTES_OUT"]= DeviceSnmpOidList.GET_BYTES_OUT;
            dicOidType1["CPU_PER_USER"] = DeviceSnmpOidList.CPU_PER_USER;
            dicOidType1["CPU_PER_SYS"]  = DeviceSnmpOidList.CPU_PER_SYS;
            dicOidType1["CPU_PER_IDLE"] = DeviceSnmpOidList.CPU_PER_IDLE;
            dicOidType1["DISK_TOTAL_KB"]= DeviceSnmpOidList.DISK_TOTAL_KB;
            dicOidType1["DISK_FREE_KB"] = DeviceSnmpOidList.DISK_FREE_KB;
            dicOidType1["DISK_USED_KB"] = DeviceSnmpOidList.DISK_USED_KB;
        }

        public DeviceSnmpInfo RunSnmp(string sHost, int nCurrSnmpVer = 1)
        {
            string sCommunity = "public";
            // VER2 is byte 1 and VER1 is byte 0, so nCurrSnmpVer 1 tries v2c first and any other
            // value tries v1 first. Passing back a stored nVER therefore starts with the version
            // that answered last time.
            SNMP conn = new SNMP(nCurrSnmpVer==1 ? SNMP.VER2 : SNMP.VER1);

            // SYS_NAME is fetched with a null default. A timeout, an unknown name and an empty or
            // whitespace name all come back as null and count as no answer.
            string sModelName = SnmpGet2(conn, sHost, sCommunity, "SYS_NAME", null);

            // 응답이 없으면 다른 버전으로 재시도
            if (sModelName == null)
            {
                // Flips the version on the same connection object, so every later get in this call
                // uses whichever version answered, and nVER records it. Example: with nCurrSnmpVer
                // 1, v2c times out and v1 answers, so nVER is 0.
                conn.m_nVersion = nCurrSnmpVer == 1 ? SNMP.VER1 : SNMP.VER2;
                sModelName = SnmpGet2(conn, sHost, sCommunity, "SYS_NAME", null);

                if (sModelName == null) // 두 버전 모두 접근 불가
                {
                    return null;
                }
            }

            try
            {
                double nRamTotal        = Convert.ToDouble(SnmpGet2(conn, sHost, sCommunity, "RAM_TOTAL_KB", "0"));
                double nRamFree         = Convert.ToDouble(SnmpGet2(conn, sHost, sCommunity, "RAM_FREE_KB", "0"));
                double nBPS             = Convert.ToDouble(SnmpGet2(conn, sHost, sCommunity, "GET_BYTES_OUT", "0"));
                double nCPU             = Convert.ToDouble(SnmpGet2(conn, sHost, sCommunity, "CPU_PER_IDLE", "0"));                
                Int64 nTotalSize        = Convert.ToInt64(SnmpGet2(conn, sHost, sCommunity, "DISK_TOTAL_KB", "0"));
                Int64 nFreeSize         = Convert.ToInt64(SnmpGet2(conn, sHost, sCommunity, "DISK_FREE_KB", "0"));

                double nMemory = 0;

                // Avoids dividing by zero when total RAM is missing; memory usage then stays 0.
                // Example: total 8000000 and free 2000000 give (6000000 * 100) / 8000000 = 75.
                if (nRamTotal != 0)
                {
                    nMemory = ((nRamTotal - nRamFree) * 100) / nRamTotal;
                }

                DeviceSnmpInfo info = new DeviceSnmpInfo();
                info.nMemory = nMemory;
                // The raw value read for GET_BYTES_OUT divided by 1024; no rate over time is
                // computed here.
                info.nBPS = nBPS/1024;
                // CPU usage is taken as 100 minus the idle figure, so an idle value of 0 from a
                // missing reply reads as 100.
                info.nCPU = 100 - nCPU;
                // The 100.0 makes the long arithmetic floating-point: total 1000 and free 333 give
                // 66.7 rather than a truncated 66. A zero total yields 0.
                info.nHDD = nTotalSize != 0 ? ((nTotalSize - nFreeSize) * 100.0) / nTotalSize : 0;
                info.nTotalSize = nTotalSize;
                info.nFreeSize = nFreeSize;
                info.nVER = conn.m_nVersion;

                return info;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// SNMP 응답 데이터 파싱
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private string ResponseParser(byte[] response)
        {

            string result = "";

            // Short or truncated replies return an empty string, which SnmpGet2 replaces with its
            // default.
            if (response == null || response.Length <= 6)
            {
                return result;
            }

            // The fixed offsets line up only when every BER length fits in one byte and the
            // reply's request ID takes one content byte. The varbind OID length then sits at 23 +
            // community length, which is index 29 for "public".
            int communityLen = response[6];
            if (23 + communityLen >= response.Length)
            {
                return result;
            }
            int oidLen = response[23 + communityLen];
            if (25 + communityLen + oidLen >= response.Length)
            {
                return result;
            }

            // The value tag and length follow the OID. With community length 6 and OID length 8,
            // the tag is at 38, the length at 39 and the value starts at 40.
            int type = response[24 + communityLen + oidLen];
            int len = response[25 + communityLen + oidLen];

            int offset = 26 + communityLen + oidLen;

            if (offset + len > response.Length)
            {
                return result;
            }

            // A tag not listed below leaves the result empty.
            switch ((SNMP_DATATYPE)type)
            {
                case SNMP_DATATYPE.INTEGER:
                    int intres = 0;
                    // Bytes accumulate big-endian: 0x01 0x2C gives 256 + 44 = 300.
                    for (; len > 0; len--)
                    {
                        intres = (intres << 8) + response[offset++];
                    }
                    result = Convert.ToString(intres);
                    break;
                case SNMP_DATATYPE.OCTET_STRING:
                    result = Encoding.ASCII.GetString(response, offset, len);
                    break;
                case SNMP_DATATYPE.OBJECT_IDENTIFIER:
                    // The first OID byte 0x2B encodes "1.3" and is skipped by the offset check below.
                    result = "1.3";
                    int oid = 0;
                    // Later bytes are read in base 128. A byte above 127 adds its low seven bits
                    // and carries on, and the next byte ends the number, so 0x81 0x01 decodes as
                    // 128 + 1 = 129.
                    for (int count = offset; count < offset + len; count++)
                    {
                        if (count != offset)
                        {
                            if (response[count] > 127)
                            { oid = (oid << 7) + (response[count] & 127); }
                            else
                            {
                                result = result + "." + ((oid << 7) + response[count]);
                                oid = 0;
                            }
                        }
                    }
                    break;
                case SNMP_DATATYPE.COUNTER:
                    // Counters accumulate in a uint, so FF FF FF FF prints as 4294967295. A
                    // leading 00 byte leaves the counter at 0 until the real bytes arrive.
                    uint counter = 0;
                    for (; len > 0; len--)
                    {
                        counter = (counter << 8) + response[offset++];
                    }
                    result = Convert.ToString(counter);
                    break;
                case SNMP_DATATYPE.UNSIGNED:
                    int uires = 0;
                    for (; len > 0; len--)
                    {
                        uires = (uires << 8) + response[offset++];
                    }
                    result = Convert.ToString(uires);
                    break;
                case SNMP_DATATYPE.TIME_TICKS:
                    int timeticks = 0;
                    for (; len > 0; len--)
                    {
                        timeticks = (timeticks << 8) + response[offset++];
                    }
                    result = Convert.ToString(timeticks);
                    break;
            }
            return result;
        }


        /// <summary>
        /// OID로 직접 조회
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="sHost"></param>
        /// <param name="sComm"></param>
        /// <param name="sMib"></param>
        /// <returns></returns>
        private string SnmpGet(SNMP conn, string sHost, string sComm, string sMib)
        {
            // Returns null when SNMP.get flags a receive timeout by setting byte 0 to 0xFF;
            // otherwise it returns the parsed text, which may be empty. Unlike SnmpGet2 it catches
            // nothing.
            string sResult = null;
            byte[] result = conn.get("get", sHost, sComm, sMib);
            if (result[0] != 255)
            {
                sResult = ResponseParser(result);
            }
            return sResult;
        }

        /// <summary>
        /// 등록된 이름의 OID로 조회
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="sHost"></param>
        /// <param name="sComm"></param>
        /// <param name="sMibName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private string SnmpGet2(SNMP conn, string sHost, string sComm, string sMibName, string defaultValue)
        {
            string sResult = null;

            try
            {
                // A name that is not in dicOidType1 throws here, and the empty catch turns it into
                // null, the same as no answer.
                string sMib = dicOidType1[sMibName];
                byte[] result = conn.get("get", sHost, sComm, sMib);
                if (result[0] != 255)
                {
                    sResult = ResponseParser(result);
                    // The default applies only to an empty or whitespace parse, never to a
                    // timeout, which stays null.
                    if (string.IsNullOrWhiteSpace(sResult))
                    {
                        sResult = defaultValue;
                    }
                }
            }
            catch (Exception)
            {
            }
            return sResult;
        }
    }
}
