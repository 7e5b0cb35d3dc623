/*
 * Reads a tag's count-and-pointer entry and loads the chunks it points to as a list. The
 * constructor notes where the entry starts, takes the chunk size from T's SizeAttribute and calls
 * Read, which turns the pointer into a file offset and builds one T per count. It then leaves the
 * stream 12 bytes past the entry start, so the caller's next read follows the entry. Write,
 * WriteToXbox, Extract and Inject each walk the first ChunkCount items in order.
 */
using System;
using System.Collections.Generic;
using Halo3Map.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using Halo3Map.Map;

namespace Halo3Map.Data
{
    public class H3Reflexive<T> : List<T> where T : Chunk
    {
        private int chunkCount;
        private int chunkSize;
        private uint pointer;
        private int mapOffset;
        private int tagOffset;
        private Map.Map map;

        /// <summary>
        /// Setting this does not change the list contents; the four walking methods index up to
        /// this value, so it must not exceed Count.
        /// </summary>
        public int ChunkCount
        {
            get { return chunkCount; }
            set { chunkCount = value; }
        }
        public int ChunkSize
        {
            get { return chunkSize; }
        }
        public uint Pointer
        {
            get { return pointer; }
            set { pointer = value; }
        }
        public int MapOffset
        {
            get { return mapOffset; }
        }
        public int TagOffset
        {
            get { return tagOffset; }
        }
        public Map.Map Map
        {
            get { return map; }
            set { map = value; }
        }

        public H3Reflexive(EndianReader br, Map.Map Map)
        {
            map = Map;
            tagOffset = (int)br.BaseStream.Position;
            Type t = typeof(T);
            // Without a SizeAttribute on T, a message box is shown and ChunkSize stays 0, but
            // reading still goes ahead.
            object[] size = t.GetCustomAttributes(typeof(SizeAttribute), false);
            if (size.Length > 0)
                chunkSize = (size[0] as SizeAttribute).Size;
            else
                MessageBox.Show("There is no size for this! Chunk Type: " + t.ToString());
            Read(br);
            // Read moves the stream to the chunk data, so this reset is what puts it back after
            // the entry.
            br.BaseStream.Position = tagOffset + 12;
        }

        public void Read(EndianReader br)
        {
            chunkCount = br.ReadInt32();
            pointer = br.ReadUInt32();
            // Example: pointer 0x80010000 with Magic 0x80000000 gives file offset 0x10000.
            mapOffset = (int)((long)pointer - Map.Magic);
            if (chunkCount == 0) return;
            br.SeekTo(mapOffset);
            for (int x = 0; x < chunkCount; x++)
            {
                // T needs a public parameterless constructor, and Map is assigned before Read so
                // it is already set when the chunk reads itself.
                T item = (T)Activator.CreateInstance(typeof(T));
                item.Map = Map;
                item.Read(br);
                Add(item);
            }
        }

        public void Write(EndianWriter bw)
        {
            bw.SeekTo(mapOffset);
            for (int x = 0; x < chunkCount; x++)
            {
                T item = this[x];
                item.Write(bw);
            }
        }

        public void WriteToXbox()
        {
            for (int x = 0; x < chunkCount; x++)
            {
                T item = this[x];
                item.WriteToXbox(pointer);
            }
        }

        public void Extract(EndianWriter bw, XmlTextWriter xtw)
        {
            for (int x = 0; x < chunkCount; x++)
            {
                T item = this[x];
                item.Extract(bw, xtw);
            }
        }

        public void Inject(EndianReader br)
        {
            for (int x = 0; x < chunkCount; x++)
            {
                T item = this[x];
                item.Inject(br);
            }
        }
    }
}
