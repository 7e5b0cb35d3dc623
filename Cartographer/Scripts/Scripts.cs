/*
 * Reads the scripting layout of the meta at Index.Metas[8]. Fixed offsets inside it hold the
 * string table size and count/pointer pairs for scripts, globals and syntax. The string table is
 * loaded into ScriptStrings first. Then the script and global lists are built from this object, so
 * every count and position must already be set.
 */
using System;
using Halo3Map.Map;
using Halo3Map.IO;

namespace Cartographer.Scripts
{
	public class Scripts
	{
		public const int StringTableSizeOffset = 0x3E0;
		public const int StringTableOffset = 0x3EC;
		public const int ScriptsOffset = 0x3F4;
		public const int GlobalsOffset = 0x400;
		public const int SyntaxOffset = 0x4A4;
		
		public const bool logDatabase = true;
		public const bool logValueTypes = true;
		public EndianReader br;
		public int scnrOffset;
		
	    public int stringTableSize;
		
		public int scriptCount;
	    public int scriptsPos;
		
		public int globalCount;
	    public int globalsPos;
		
	    public int syntaxCount;
		public int syntaxPos;
		
		public ScriptDatabase database;
		public ScriptList scripts;
		public GlobalList globals;
		
		public Scripts(Map map, EndianReader br)
		{
			this.br = br;
            scnrOffset = map.Index.Metas[8].Offset;
			
			br.BaseStream.Position = StringTableSizeOffset + scnrOffset;
			stringTableSize = br.ReadInt32();
			
			br.BaseStream.Position = StringTableOffset + scnrOffset;
			// Subtracting map.Magic turns the stored pointer into a stream position, as the later
			// seek to stringOffset shows.
			int stringOffset = br.ReadInt32() - map.Magic;
			
			br.BaseStream.Position = ScriptsOffset + scnrOffset;
			// Each block stores a count followed by a pointer, so the second ReadInt32 reads the
			// four bytes after the count.
			scriptCount = br.ReadInt32();
			scriptsPos = br.ReadInt32() - map.Magic;
			
			br.BaseStream.Position = GlobalsOffset + scnrOffset;
			globalCount = br.ReadInt32();
			globalsPos = br.ReadInt32() - map.Magic;
			
			br.BaseStream.Position = SyntaxOffset + scnrOffset;
			syntaxCount = br.ReadInt32();
			syntaxPos = br.ReadInt32() - map.Magic;
			
			br.BaseStream.Position = stringOffset;
			ScriptStrings.Load(br, stringTableSize);
			
			scripts = new ScriptList(this);
			globals = new GlobalList(this);
		}
	}
}
