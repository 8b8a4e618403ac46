namespace Migrator.Common
{
    /// <summary>
    /// The numbers of the system kinds, as Configuration.SOLRIFENType has them.
    /// </summary>
    public enum SOLRIFENTypeConstants
    {
        FILESYSTEM = 1,
        SHAREPOINT = 3
    }
}
