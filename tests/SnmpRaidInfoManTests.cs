using System.Collections.Generic;
using CommonLib;
using CommonLib.Control;
using SnmpLib;
using Xunit;

namespace SnmpLib.Tests
{
    /// <summary>
    /// GetIntelRaidInfo against the controller table that stubs/intel-raid.table ships.
    /// </summary>
    public class SnmpRaidInfoManTests
    {
        [Fact]
        public void GetIntelRaidInfo_ShippedTable_AttachesDisksToTheirGroups()
        {
            List<RaidDriveGroupInfo> lstDriveGroup = new SnmpRaidInfoMan().GetIntelRaidInfo();

            Assert.NotNull(lstDriveGroup);
            Assert.Equal(2, lstDriveGroup.Count);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(i, lstDriveGroup[i].m_nIndex);
                Assert.Equal(RAID_CONTROLLER_VENDOR.INTEL, lstDriveGroup[i].m_nDeviceVendor);
            }

            // The hot spare in slot 4 belongs to no group and is left out.
            Assert.Collection(lstDriveGroup[0].m_lstPhysicalDisk,
                pd => { Assert.Equal(0, pd.m_nSlotNumber); Assert.Equal(INTEL_RAID_PHYSICAL_STATUS.ONLINE, pd.m_nStatus); },
                pd => { Assert.Equal(1, pd.m_nSlotNumber); Assert.Equal(INTEL_RAID_PHYSICAL_STATUS.REBUILD, pd.m_nStatus); });
            Assert.Collection(lstDriveGroup[1].m_lstPhysicalDisk,
                pd => { Assert.Equal(2, pd.m_nSlotNumber); Assert.Equal(INTEL_RAID_PHYSICAL_STATUS.ONLINE, pd.m_nStatus); },
                pd => { Assert.Equal(3, pd.m_nSlotNumber); Assert.Equal(INTEL_RAID_PHYSICAL_STATUS.ONLINE, pd.m_nStatus); });

            // Span rows put virtual drive 1, a RAID 10 over both groups, in group 0, its first span,
            // and virtual drive 0, whose row comes after those two, in group 1.
            VirtualDiskInfo vd0 = Assert.Single(lstDriveGroup[0].m_lstVirtualDisk);
            Assert.Equal(1, vd0.m_nTargetID);
            Assert.Equal(INTEL_RAID_VIRTUAL_STATUS.DEGRADED, vd0.m_nStatus);
            Assert.Equal(952720UL, vd0.m_nTotalSpace);
            VirtualDiskInfo vd1 = Assert.Single(lstDriveGroup[1].m_lstVirtualDisk);
            Assert.Equal(0, vd1.m_nTargetID);
            Assert.Equal(INTEL_RAID_VIRTUAL_STATUS.OPTIMAL, vd1.m_nStatus);
            Assert.Equal(1905440UL, vd1.m_nTotalSpace);
        }
    }
}
