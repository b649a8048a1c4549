/*
 * Reads RAID controller tables from the local SNMP agent and assembles them into a list of drive
 * groups that hold their physical and virtual disks. GetIntelRaidInfo first reads the three
 * counts, then builds one RaidDriveGroupInfo per group together with a parallel list of member
 * device IDs. It attaches each physical disk whose device ID is listed in exactly one group. It
 * attaches each virtual disk through a virtual-ID-to-group map taken from the span table. The
 * group list must exist before the disk loops, since both index into it, and any exception in the
 * sequence makes the whole result null.
 */
using CommonLib;
using CommonLib.Control;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SnmpLib
{
    public class SnmpRaidInfoMan
    {
        /// <summary>
        /// SNMP 응답 데이터 파싱
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private string ResponseParser(byte[] response)
        {
            // Decodes the first varbind's value with the same fixed offsets as
            // SnmpMan.ResponseParser, so only one-byte BER lengths line up.
            string result = "";

            if (response == null || response.Length <= 6)
            {
                return result;
            }

            // The community length is read from byte 6 of the reply; for "public" it is 6.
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

            int type = response[24 + communityLen + oidLen];
            int len = response[25 + communityLen + oidLen];

            int offset = 26 + communityLen + oidLen;

            if (offset + len > response.Length)
            {
                return result;
            }

            switch ((SNMP_DATATYPE)type)
            {
                case SNMP_DATATYPE.INTEGER:
                    // Example: three content bytes 0x01 0x00 0x00 give 65536.
                    int intres = 0;
                    for (; len > 0; len--)
                    {
                        intres = (intres << 8) + response[offset++];
                    }
                    result = Convert.ToString(intres);
                    break;
                case SNMP_DATATYPE.OCTET_STRING:
                    result = System.Text.Encoding.ASCII.GetString(response, offset, len);
                    break;
                case SNMP_DATATYPE.OBJECT_IDENTIFIER:
                    result = "1.3";
                    int oid = 0;
                    for (int count = offset; count < offset + len; count++)
                    {
                        if (count != offset)
                        {
                            if (response[count] > 127)
                            { oid = (oid << 7) + (response[count] & 127); }
                            else
                            {
                                // Each completed sub-identifier is appended, so content 2B 06 01
                                // 04 01 decodes to "1.3.6.1.4.1".
                                result = result + "." + ((oid << 7) + response[count]);
                                oid = 0;
                            }
                        }
                    }
                    break;
                case SNMP_DATATYPE.COUNTER:
                    // A uint keeps four-byte counters above 2147483647 positive when printed.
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

        private string SnmpGet(SNMP conn, string sHost, string sComm, string sMib)
        {
            // Null means no usable reply: either a timeout, flagged by 0xFF in byte 0, or any
            // exception such as an unparsable host. An empty string means the reply was received
            // but did not decode.
            string sResult = null;
            try
            {
                byte[] result = conn.get("get", sHost, sComm, sMib);
                if (result[0] != 255)
                {
                    sResult = ResponseParser(result);
                }
            }
            catch (Exception)
            {
            }
            return sResult;
        }

        private INTEL_RAID_PHYSICAL_STATUS GetPDState(string result)
        {
            // Maps the agent's decimal state codes. Each *_SHIELD case is its base code plus 128
            // (0 and 128, 2 and 130, 16 and 144), and any other string, including an empty one,
            // returns UNKNOWN.
            switch (result)
            {
                case "0": return INTEL_RAID_PHYSICAL_STATUS.UNCONFIGURED_GOOD;
                case "1": return INTEL_RAID_PHYSICAL_STATUS.UNCONFIGURED_BAD;
                case "128": return INTEL_RAID_PHYSICAL_STATUS.UNCONFIGURED_SHIELD;

                case "2": return INTEL_RAID_PHYSICAL_STATUS.HOTSPARE;
                case "130": return INTEL_RAID_PHYSICAL_STATUS.HOTSAPRE_SHIELD;

                case "16": return INTEL_RAID_PHYSICAL_STATUS.ONLINE;
                case "17": return INTEL_RAID_PHYSICAL_STATUS.FAILED;
                case "144": return INTEL_RAID_PHYSICAL_STATUS.ONLINE_SHIELD;

                case "20": return INTEL_RAID_PHYSICAL_STATUS.REBUILD;
                case "32": return INTEL_RAID_PHYSICAL_STATUS.OFFLINE;
                case "24": return INTEL_RAID_PHYSICAL_STATUS.COPYBACK;
                case "64": return INTEL_RAID_PHYSICAL_STATUS.JBOD;
                default: return INTEL_RAID_PHYSICAL_STATUS.UNKNOWN;
            }
        }

        private INTEL_RAID_VIRTUAL_STATUS GetVDState(string result)
        {
            // Codes 0 to 3 map to named states; any other string falls back to OPTIMAL.
            switch (result)
            {
                case "0": return INTEL_RAID_VIRTUAL_STATUS.OPTIMAL;
                case "1": return INTEL_RAID_VIRTUAL_STATUS.DEGRADED;
                case "2": return INTEL_RAID_VIRTUAL_STATUS.PARTIALLY_DEGRADED;
                case "3": return INTEL_RAID_VIRTUAL_STATUS.OFFLINE;
                default: return INTEL_RAID_VIRTUAL_STATUS.OPTIMAL;
            }
        }

        public List<RaidDriveGroupInfo> GetIntelRaidInfo()
        {

            try
            {
                string sCommunity = "public";
                string sHost = "127.0.0.1";
                SNMP conn = new SNMP(SNMP.VER2);

                // A count stays 0 when its reply is missing or empty, which skips the matching
                // loop. A non-numeric reply throws, and the method returns null.
                int nDiskGroup = 0, nVD = 0, nPD = 0;

                string result;

                // Holds one member-ID array per drive group, index-aligned with lstDriveGroup. A
                // group without a reply gets null so that the positions stay aligned.
                List<int[]> DiskGroupPhysicalDeviceIDInfo = new List<int[]>();

                result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.DISKGROUP_NUMBER);
                if (result != null && result != "")
                {
                    nDiskGroup = Convert.ToInt32(result);
                }
                result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_NUMBER);
                if (result != null && result != "")
                {
                    nVD = Convert.ToInt32(result);
                }
                result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.PD_NUMBER);
                if (result != null && result != "")
                {
                    nPD = Convert.ToInt32(result);
                }



                #region Get Disk Group Info
                List<RaidDriveGroupInfo> lstDriveGroup = new List<RaidDriveGroupInfo>();
                for (int i = 0; i < nDiskGroup; i++)
                {
                    RaidDriveGroupInfo info = new RaidDriveGroupInfo();
                    info.m_nDeviceVendor = RAID_CONTROLLER_VENDOR.INTEL;
                    info.m_nIndex = i;
                    lstDriveGroup.Add(info);

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.DISKGROUP_PD_LIST_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        string[] resultSplit = result.Split(' ');
                        // The last token is dropped, which suits a list that ends in a separator:
                        // "3 4 5 " splits into four parts and yields IDs 3, 4 and 5. A token that
                        // fails to parse leaves 0 in its slot.
                        int nCount = resultSplit.Count() - 1;
                        int[] arrPDID = new int[nCount];

                        for (int j = 0; j < nCount; j++)
                        {
                            try
                            {
                                arrPDID[j] = Convert.ToInt32(resultSplit[j]);
                            }
                            catch
                            {

                            }
                        }

                        DiskGroupPhysicalDeviceIDInfo.Add(arrPDID);
                    }
                    else
                    {
                        DiskGroupPhysicalDeviceIDInfo.Add(null);
                    }
                }
                #endregion

                #region Get Physical Disk Info
                // Physical disks are read by row index 0 to nPD - 1. Each is attached to a group
                // only when its device ID reply arrives.
                for (int i = 0; i < nPD; i++)
                {
                    PhysicalDiskInfo PDInfo = new PhysicalDiskInfo();

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.PD_SLOT_NUMBER_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        PDInfo.m_nSlotNumber = Convert.ToInt32(result);
                    }

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.PD_STATE_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        PDInfo.m_nStatus = GetPDState(result);
                    }

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.PD_DEVICE_ID_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        int deviceID = Convert.ToInt32(result);

                        // IndexOf compares arrays by reference, so it returns the matching array's
                        // own position, which equals the group's index in lstDriveGroup.
                        var DriveGroupIndex = DiskGroupPhysicalDeviceIDInfo.Where(info => info != null && info.Contains(deviceID)).Select(info => DiskGroupPhysicalDeviceIDInfo.IndexOf(info));

                        // A disk whose ID appears in no group, or in more than one, is left out of
                        // the result.
                        if (DriveGroupIndex != null && DriveGroupIndex.Count() == 1)
                        {
                            int index = DriveGroupIndex.First();
                            lstDriveGroup[index].m_lstPhysicalDisk.Add(PDInfo);
                        }
                    }

                }
                #endregion

                #region Get Virtual Disk Info
                // Virtual device ID to drive group index; a spanned drive has a span row in each of
                // its groups and is put in the group of its first one.
                Dictionary<int, int> dicVirtualDiskToDiskGroup = new Dictionary<int, int>();

                // A drive has at most one span row per group, so the span table has at most
                // nVD * nDiskGroup rows; a row that is not there is skipped below.
                for (int i = 0; i < nVD * nDiskGroup; i++)
                {
                    // -1 marks a missing column; the row is recorded only when both values are
                    // present and non-negative.
                    int nDiskGroupVirtualDeviceID = -1;
                    int nDiskGroupArrayRef = -1;

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_SPAN_VIRTUAL_DEVICE_ID_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        nDiskGroupVirtualDeviceID = Convert.ToInt32(result);
                    }

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_SPAN_ARRAY_REF_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        nDiskGroupArrayRef = Convert.ToInt32(result);
                    }

                    if (nDiskGroupVirtualDeviceID >= 0 && nDiskGroupArrayRef >= 0 && !dicVirtualDiskToDiskGroup.ContainsKey(nDiskGroupVirtualDeviceID))
                    {
                        // The array reference is later used directly as an index into
                        // lstDriveGroup. Example: rows (VD 0, ref 0), (VD 1, ref 1) and (VD 1, ref
                        // 2) give the map {0: 0, 1: 1}.
                        dicVirtualDiskToDiskGroup.Add(nDiskGroupVirtualDeviceID, nDiskGroupArrayRef);
                    }
                }

                // Virtual disks are read by row index 0 to nVD - 1 and matched to groups by the
                // drive ID column, not by the row index.
                for (int i = 0; i < nVD; i++)
                {
                    VirtualDiskInfo VDInfo = new VirtualDiskInfo();

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_TARGET_ID_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        VDInfo.m_nTargetID = Convert.ToInt32(result);
                    }

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_STATE_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        VDInfo.m_nStatus = GetVDState(result);
                    }

                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_SIZE_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        VDInfo.m_nTotalSpace = Convert.ToUInt64(result);
                    }


                    result = SnmpGet(conn, sHost, sCommunity, IntelRaidSnmpOidList.VD_VIRTUAL_DRIVE_ID_dot + i.ToString());
                    if (result != null && result != "")
                    {
                        int nVDID = Convert.ToInt32(result);

                        // A virtual disk whose ID has no span row is read but left out of the
                        // result; with no disk groups the map is empty, so every virtual disk is
                        // dropped.
                        if (dicVirtualDiskToDiskGroup.ContainsKey(nVDID))
                        {
                            int nDiskGroupArrayRef = dicVirtualDiskToDiskGroup[nVDID];

                            // An array reference at or past lstDriveGroup.Count throws here, and
                            // the catch returns null for the whole call.
                            lstDriveGroup[nDiskGroupArrayRef].m_lstVirtualDisk.Add(VDInfo);
                        }
                    }

                }
                #endregion

                // With no disk groups this returns an empty list rather than null.
                return lstDriveGroup;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
