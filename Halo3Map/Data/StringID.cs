namespace Halo3Map.Data
{
    /// <summary>
    /// A 4-byte field naming a string of the map's strings table by its index.
    /// </summary>
    public struct StringID
    {
        public int Index;
    }
}
