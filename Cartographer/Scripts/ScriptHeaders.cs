/*
 * Parses script and global header records from an EndianReader, each constructor reading one fixed
 * layout field by field and starting the record's text with its kind, type name and name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Halo3Map.IO;

namespace Cartographer.Scripts
{
    public class Header
    {
        public string name;
        public BaseType type;
        public int syntaxChunkNumber;
        public string text;
    }

    public class ScriptHeader : Header
    {
        public ValueType returnType;
        public List<Argument> args;
        /// <summary>
        /// Consumes 48 bytes: a 32-byte NUL-padded ASCII name, two 16-bit types, 2 skipped bytes,
        /// the chunk number and two 32-bit values; type 0 named main gives text "(script startup
        /// main".
        /// </summary>
        public ScriptHeader(EndianReader br)
        {
            name = Encoding.ASCII.GetString(br.ReadBytes(32)).TrimEnd(new char[] { '\0' });
            type = new ScriptType(br.ReadInt16());
            returnType = new ValueType(br.ReadInt16());
            br.BaseStream.Position += 2;
            syntaxChunkNumber = br.ReadUInt16();

            text = "(script " + type.name + " " + name;
            args = new List<Argument>();

            int firstArgument = br.ReadInt32();
            int firstOpCode = br.ReadInt32();
        }
    }

    public class GlobalHeader : Header
    {
        /// <summary>
        /// Consumes 40 bytes: the 32-byte name, a 16-bit value type, 4 skipped bytes and the chunk
        /// number.
        /// </summary>
        public GlobalHeader(EndianReader br)
        {
            name = Encoding.ASCII.GetString(br.ReadBytes(32)).TrimEnd(new char[] { '\0' });
            type = new ValueType(br.ReadInt16());
            br.BaseStream.Position += 4;
            syntaxChunkNumber = br.ReadUInt16();

            text = "(global " + type.name + " " + name;
        }
    }
}
