/*
 * Engineer library that reads a user-chosen forge file into public fields for the header, world
 * info, placements and tags. Run ignores its arguments and only calls Open. Open reads big-endian:
 * the header and world info in sequence from offset 0, then 640 placement records 84 bytes apart
 * from offset 320, then 256 tag records 12 bytes apart. Tags start 16 bytes past where the last
 * placement read left the stream. If the dialog is cancelled, nothing is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Halo3Map;
using Halo3Map.Map;
using Halo3Map.IO;
using Halo3Map.Data;
using LibraryManager;

namespace Engineer.Librarys.Scnr.Forge
{
  public class Patch : EngineerLibrary
  {
    public Header header;
    public WorldInfo worldInfo;
    public class Header : Chunk
    {
      [Size(4)]
      public char[] mapv;
      public Int32 size;
      public Int32 unknown8;
      [Size(12)]
      public Byte[] unknown12;
      [StringAttribute(StringType.Unicode, 32)]
      public String mapName;
      [StringAttribute(128)]
      public String mapDescription;
      [StringAttribute(16)]
      public String profileName;
      public Int32 unknown200;
      public Int32 unknown204;
      public Int32 unknown208;
      public Int32 unknown212;
      public Int32 unknown216;
      public Int32 fullSize;
      public Int32 conName1;
      public Int32 conName2;
      public Int32 unknown232;
      public Int32 unknown236;
      public Int32 placementOffset;
      public Int32 unknown244;
      public Int32 unknown248;
      public Int32 unknown252;
      public Int32 unknown256;
      public Int32 unknown260;
    }
    public class WorldInfo : Chunk
    {
      public Int32 unknown;
      public Int32 unknown4;
      public Int32 unknown8;
      public Single worldBoundsXMin;
      public Single worldBoundsXMax;
      public Single worldBoundsYMin;
      public Single worldBoundsYMax;
      public Single worldBoundsZMin;
      public Single worldBoundsZMax;
      public Int32 unknown36;
      public Int32 unknown40;
      public Int32 unknown44;
      public Int32 unknown48;
      public Int32 unknown52;
    }
    /// <summary>
    /// Filled by Open with 640 entries and replaced on each read.
    /// </summary>
    public List<PlacementInfo> placementInfo;
		public class PlacementInfo : Chunk
    {
      public Int32 unknown;
	    public Int32 unknown4;
	    public Int32 unknown8;
	    public Int32 tagsIndex;
	    public Single X;
	    public Single Y;
	    public Single Z;
      public Int32 unknown28;
	    public Int32 unknown32;
	    public Int32 unknown36;
	    public Int32 unknown40;
	    public Int32 unknown44;
	    public Int32 unknown48;
	    public Int32 unknown52;
	    public Int32 unknown56;
	    public Int32 unknown60;
	    public Int32 unknown64;
	    public Int32 unknown68;
	    public Int32 unknown72;
      public Int32 unknown76;
      public Int32 unknown80;
    }
    public List<Tag> tags;
    public class Tag : Chunk
    {
      public Int16 Ident;
      public Int16 Index;
      public Int32 Unknown4;
      public Int32 Unknown8;
    }
    
    #region Main Constructor
		/// <summary>
		/// Sets the name, author and tag type listed for this library.
		/// </summary>
		public Patch(): base()
		{
			LibraryName = "Apply Forge Patch";
		  Author = "forge_author";
			TagType = "scnr";
		}
    #endregion

    #region Run
    //Executes the library
		public override void Run(Map map, int MetaIndex)
    {
      // The map and MetaIndex arguments are not used.
      Open();
    }
    #endregion
    #region Method 1
    
    public void Open()
    {
      // Show OpenFileDialog to get the forge file
      OpenFileDialog ofd = new OpenFileDialog();
      if (ofd.ShowDialog() == DialogResult.OK)
      {
        EndianIO IOReader = new EndianIO(ofd.FileName, EndianType.BigEndian);
        IOReader.Open();
        // Close runs in finally, so the file is released even if a read throws; fields assigned
        // before the failure keep their new values.
        try
        {
        IOReader.In.BaseStream.Position = 0;
          header = new Header();
          header.Read(IOReader.In); // header
        // World info is read from wherever the header read left the stream.
        worldInfo = new WorldInfo();
          worldInfo.Read(IOReader.In); // worldInfo
        placementInfo = new List<PlacementInfo>();
        // Runs for i from 0 to 639, giving 640 records at fixed offsets 320, 404, through 53996,
        // regardless of where earlier reads stopped.
        for (int i = 0; i <= 639;i++)
        {
          IOReader.In.BaseStream.Position = 320 + (i*84);
          PlacementInfo pi = new PlacementInfo();
          pi.Read(IOReader.In); // placementInfo
          placementInfo.Add(pi);
        }
        tags = new List<Tag>();
        // The tag table starts 16 bytes past the position left by the last placement read; if that
        // read consumes 84 bytes, this is 320 + 640 * 84 + 16 = 54096.
        int tagsOffset = (int)IOReader.In.BaseStream.Position + 16;
        // Reads 256 tag records, 12 bytes apart.
        for (int i = 0; i <= 255;i++)
        {
          IOReader.In.BaseStream.Position=(tagsOffset+(i*12));
          Tag tag = new Tag();
          tag.Read(IOReader.In); // Tags
          tags.Add(tag);
        }
        }
        finally
        {
          IOReader.Close();
        }
      }
    }
    #endregion
  }
	
}
