using System;
using System.Collections.Generic;
using Halo3Map.IO;

namespace Halo3Map.Map
{
    /// <summary>
    /// The map's strings, null-terminated one after another, found by their index.
    /// </summary>
    public class StringsTable : List<string>
    {
        public void Read(int count, EndianReader br)
        {
            for (int i = 0; i < count; i++)
                Add(br.ReadNullTerminatedString());
        }
    }
}
