/*
 * Lists the partition kinds that the formatter can meet on a device.
 */
namespace MeltaZo.Encrypto.Formatter
{
    /// <summary>
    /// Kinds of partition a device can hold.
    /// </summary>
    public enum PartitionType
    {
        /// <summary>
        /// With no explicit values, members count up from 0 in this order, so FreeSpace is 0,
        /// ExtDos is 1 and so on. Inserting or reordering a member changes the number of every
        /// member after it.
        /// </summary>
        FreeSpace,
        ExtDos,
        Unformatted,
        Dos12,
        Dos16,
        Dos32,
        Dell,
        Config,
        HiddenDos,
        Ntfs,
        HiddenNtfs,
        Powermag,
        HiddenCpm,
        LinuxMinix,
        LinuxSwap,
        Novell,
        EzDrive,
        Os2Bm,
        Xenix,
        Unix,
        Scramdisk,
        XoslFs,
        InterMinix,
        LinuxSwap2,
        Linux,
        HiddenLinux,
        NtfsVolumeSet,
        BsdOs,
        Hibernation,
        Bsd,
        MacOsX,
        NetBsd,
        MacOsXBoot,
        BsdiSwap,
        HiddenLinuxSwap,
        VmWare,
        VmWareSwap,
        LinuxRaid,
        WinNtHidden
    }
}
