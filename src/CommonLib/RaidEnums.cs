namespace CommonLib
{
    public enum RAID_CONTROLLER_VENDOR
    {
        INTEL,
    };

    /// <summary>
    /// Physical drive states that SnmpRaidInfoMan.GetPDState gives; UNKNOWN is the default, for a
    /// disk whose state was not read.
    /// </summary>
    public enum INTEL_RAID_PHYSICAL_STATUS
    {
        UNKNOWN,
        UNCONFIGURED_GOOD,
        UNCONFIGURED_BAD,
        UNCONFIGURED_SHIELD,
        HOTSPARE,
        HOTSAPRE_SHIELD,
        ONLINE,
        FAILED,
        ONLINE_SHIELD,
        REBUILD,
        OFFLINE,
        COPYBACK,
        JBOD,
    };

    public enum INTEL_RAID_VIRTUAL_STATUS
    {
        OPTIMAL,
        DEGRADED,
        PARTIALLY_DEGRADED,
        OFFLINE,
    };
}
