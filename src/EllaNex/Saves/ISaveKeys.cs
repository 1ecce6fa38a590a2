namespace EllaNex.Saves
{
    /// <summary>
    /// A component naming the save keys SaveStorageManager syncs between storages.
    /// </summary>
    public interface ISaveKeys
    {
        SaveKey[] GetKeys();
    }
}
