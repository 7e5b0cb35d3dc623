namespace Halo3Map.Data
{
    /// <summary>
    /// A 16-byte field naming another tag: its 4-character class, 8 bytes kept as they are, and the
    /// tag's ident.
    /// </summary>
    public struct TagReference
    {
        public string TagClass;
        public byte[] Unknown;
        public int Ident;
    }
}
