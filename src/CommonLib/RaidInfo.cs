using System.Collections.Generic;

namespace CommonLib.Control
{
    public class PhysicalDiskInfo
    {
        public int m_nSlotNumber;
        public INTEL_RAID_PHYSICAL_STATUS m_nStatus;
    }

    public class VirtualDiskInfo
    {
        public int m_nTargetID;
        public INTEL_RAID_VIRTUAL_STATUS m_nStatus;
        public ulong m_nTotalSpace;
    }

    /// <summary>
    /// One drive group of a RAID controller with the physical and virtual disks attached to it.
    /// </summary>
    public class RaidDriveGroupInfo
    {
        public RAID_CONTROLLER_VENDOR m_nDeviceVendor;
        public int m_nIndex;
        public List<PhysicalDiskInfo> m_lstPhysicalDisk = new List<PhysicalDiskInfo>();
        public List<VirtualDiskInfo> m_lstVirtualDisk = new List<VirtualDiskInfo>();
    }
}
