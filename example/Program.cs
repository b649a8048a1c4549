/*
 * Queries one host's figures over SNMP and then lists the RAID controller's drive groups, printing
 * both to the console. The address from the command line goes only to RunSnmp. The RAID listing
 * takes no address and runs whether or not the host answered.
 */
using System;
using System.Collections.Generic;
using CommonLib.Control;
using SnmpLib;

namespace Example
{
    /// <summary>
    /// Prints a host's figures through SnmpMan.RunSnmp and the local RAID controller's drive groups
    /// through SnmpRaidInfoMan.GetIntelRaidInfo.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Exactly one argument, the address, is accepted; none or several print the usage line
            // and stop before any query.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: dotnet run --project example -- <IPv4 address>");
                return;
            }

            DeviceSnmpInfo info = new SnmpMan().RunSnmp(args[0]);
            // Null stands for no answer; the tests also get null for a host name such as
            // localhost.
            if (info == null)
            {
                Console.WriteLine(args[0] + " did not answer");
            }
            else
            {
                // The tests show nVER is 1 for an answer read in v2c and 0 for one in v1, so 1
                // prints 2c and anything else prints 1.
                Console.WriteLine("memory " + info.GetMemory() + " %, out " + info.GetBPS() + " KB, cpu " + info.GetCPU()
                    + " %, disk " + info.GetHDD() + " % (" + info.nFreeSize + " KB free of " + info.nTotalSize
                    + " KB), SNMP version " + (info.nVER == 1 ? "2c" : "1"));
            }

            List<RaidDriveGroupInfo> lstDriveGroup = new SnmpRaidInfoMan().GetIntelRaidInfo();
            // Null and an empty list both end the run after one message.
            if (lstDriveGroup == null || lstDriveGroup.Count == 0)
            {
                Console.WriteLine("no RAID drive group came back");
                return;
            }
            foreach (RaidDriveGroupInfo group in lstDriveGroup)
            {
                Console.WriteLine(group.m_nDeviceVendor + " drive group " + group.m_nIndex);
                foreach (PhysicalDiskInfo pd in group.m_lstPhysicalDisk)
                {
                    Console.WriteLine("  physical disk in slot " + pd.m_nSlotNumber + ": " + pd.m_nStatus);
                }
                foreach (VirtualDiskInfo vd in group.m_lstVirtualDisk)
                {
                    Console.WriteLine("  virtual disk " + vd.m_nTargetID + ": " + vd.m_nStatus + ", size " + vd.m_nTotalSpace);
                }
            }
        }
    }
}
