/*
 * Loads a map's script data from the meta at index 8. Three count-and-pointer pairs at fixed
 * offsets in that meta lead to the script table, the script entries and the syntax nodes. Each
 * pointer is an address turned into a file position by subtracting Map.Magic. The constructor
 * loads at once, so the map must already be open and read.
 */
using System;
using System.Collections.Generic;
using Halo3Map.Map;
using Halo3Map.IO;
using Halo3Map.Data;

namespace Halo3Map.Scripting
{
    public class ScriptsData
    {
        #region Fields

        public Map.Map map;

        public List<ScriptTable> scripttable;

        public List<Scripts> scripts;

        public List<ScriptSyntax> scriptsyntax;

        #endregion

        #region Constructors

        public ScriptsData(Map.Map Map)
        {
            map = Map;
            // Loading goes through the map's shared reader and leaves its position after the
            // syntax entries, so later reads on map.IO need to seek first.
            LoadScriptData(map.IO.In);
        }

        #endregion

        #region Functions

        public void LoadScriptData(EndianReader br)
        {
            // The count is read from meta offset +992; eight bytes are then skipped, so the
            // pointer comes from +1004.
            br.BaseStream.Position = map.Index.Metas[8].Offset + 992;
            int scriptextcount = br.ReadInt32();
            br.BaseStream.Position += 8;
            int scriptextOffset = br.ReadInt32() - map.Magic;
            br.BaseStream.Position = scriptextOffset;
            scripttable = new List<ScriptTable>();
            for (int scriptext = 0; scriptext < scriptextcount - 1; scriptext++)
            {
                ScriptTable scriptextdata = new ScriptTable();
                scriptextdata.Read(br);
                scripttable.Add(scriptextdata);
            }
            br.BaseStream.Position = map.Index.Metas[8].Offset + 1012;
            int scriptcount = br.ReadInt32();
            // Here the count and pointer are adjacent, at +1012 and +1016. The syntax pair below
            // follows the same pattern at +1188 and +1192.
            int scriptsOffset = br.ReadInt32() - map.Magic;
            // Each call builds new lists, so calling LoadScriptData again replaces all three.
            scripts = new List<Scripts>();
            br.BaseStream.Position = scriptsOffset;
            for (int script = 0; script < scriptcount; script++)
            {
                Scripts scriptdata = new Scripts();
                scriptdata.Read(br);
                scripts.Add(scriptdata);
            }
            br.BaseStream.Position = map.Index.Metas[8].Offset + 1188;
            int scriptsyntaxCount = br.ReadInt32();
            int scriptsyntaxOffset = br.ReadInt32() - map.Magic;
            scriptsyntax = new List<ScriptSyntax>();
            br.BaseStream.Position = scriptsyntaxOffset;
            for (int syntax = 0; syntax < scriptsyntaxCount; syntax++)
            {
                ScriptSyntax scriptsyntaxdata = new ScriptSyntax();
                scriptsyntaxdata.Read(br);
                scriptsyntax.Add(scriptsyntaxdata);
            }
        }

        #endregion
    }


    /// <summary>
    /// Each script table entry holds a single char.
    /// </summary>
    public class ScriptTable : Data.Chunk
    {
        public char c;
    }


    public class Scripts : Data.Chunk
    {
        public string Name;

        public ScriptType scriptType;

        public ReturnType returnType;

        public short ExpIndex;

        public short ChunkNum;

        [Size(12)]
        public byte[] Unused;
    }
    public class ScriptSyntax : Data.Chunk
    {
        public short ExpressionID;

        public short Indentity;

        public short ValueType;

        public short ExpressionType;

        public short SiblingPointer;

        public short SiblingIndex;

        public int ScriptStringOffset;

        [Size(4)]
        public byte[] Value;

        public short unknown20;

        public short unknown22;
    }
}
