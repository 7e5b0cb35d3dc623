/*
 * Rebuilds readable script text from a map's script tables and records what it meets along the
 * way. ScriptList and GlobalList read fixed-size headers into holders sorted by Order. SyntaxChunk
 * then walks each script's syntax records: its constructor recursively builds the first child and
 * then the next sibling, and appends parenthesised, indented text to the owning script's
 * scriptText. As it goes, it passes each call's identity, name, return type and parameter types,
 * and each value of an "unknown" type, to ScriptDatabase. ScriptDatabase's static stores collect
 * these across all scripts until Flush sorts them and writes two text files beside the
 * application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Halo3Map;
using LibraryManager;
using Halo3Map.IO;
using Halo3Map.Data;

namespace Cartographer.Scripts
{
  /// <summary>
  /// A node for one 24-byte syntax record. Constructing one node also builds its whole subtree and
  /// every sibling that follows it at that level.
  /// </summary>
  public class SyntaxChunk
  {
    public BaseClass script;
    public Int32 syntaxNumber;
    public Int32 scriptChunkNumber;
    public SyntaxChunk parent;
    public SyntaxChunk child;
    public SyntaxChunk sibling;
    /// <summary>
    /// Resolved from stringPointer for non-expression records and left null for expressions
    /// (expType 8 or 10).
    /// </summary>
    public ScriptString cmd;

    /// <summary>
    /// Not read from the file. It starts at zero and is raised by each chunk that takes this one as
    /// parent, so it holds the full child count only after the child's constructor returns.
    /// </summary>
    public Int32 childCount;

    public Int32 expIndex; //int16

    public Int32 identity; //int16
    public ValueType valueType;
    public Int32 expType; //int16

    /// <summary>
    /// 65535 marks that no sibling follows.
    /// </summary>
    public Int32 siblingPointer; //uint16
    public Int32 stringPointer; //int32

    public Byte[] value;
    public Byte[] extraFour;

    public SyntaxChunk(BaseClass main, Int32 chunkNumber, SyntaxChunk prevChunk)
    {
      EndianReader br = main.br;
      // Records are 24 bytes apart from the syntax table start; for example, chunk 3 with the
      // table at 0x1000 is read at 0x1048.
      br.BaseStream.Position = (chunkNumber * 24) + main.syntaxStartPos;

      script = main;
      syntaxNumber = chunkNumber;
      // The index is taken before the add, so it equals this chunk's position in script.chunks.
      scriptChunkNumber = script.chunks.Count;
      script.chunks.Add(this);
      if (prevChunk != null)
      {
        // The previous chunk is the parent when it is an expression with no children yet, meaning
        // it is building its first child; otherwise this chunk follows it as a sibling and shares
        // its parent.
        if ((prevChunk.expType == 8 || prevChunk.expType == 10) && prevChunk.childCount == 0) parent = prevChunk;
        else parent = prevChunk.parent;
        parent.childCount++;
      }

      expIndex = br.ReadInt16();

      identity = br.ReadInt16();
      valueType = new ValueType(br.ReadInt16());
      expType = br.ReadInt16();

      // Skips two bytes so the layout totals 24: four int16 fields, two skipped bytes, a uint16,
      // an int32 and two four-byte arrays.
      br.BaseStream.Position += 2;
      siblingPointer = br.ReadUInt16();
      stringPointer = br.ReadInt32();

      value = br.ReadBytes(4);
      extraFour = br.ReadBytes(4);

      String output;

      if (expType == 8 || expType == 10)
      {
        output = "(";

        // The opening parenthesis starts a new line at the current indent at top level, under
        // parents of identity 0 or 1, or under identity 2 from its third child on (the parent's
        // count already includes this chunk).
        if (parent == null || parent.identity == 0 || parent.identity == 1 ||
        (parent.identity == 2 && parent.childCount > 2)) output = "\n" + script.indent + output;

        // Adding one to the length before the append skips a leading newline written with this
        // parenthesis, so the later search finds only newlines written by the children.
        Int32 pos = script.scriptText.Length + 1;
        script.scriptText += output;

        script.indent += ' ';

        // The reversal is in place, so the value later logged for an unknown type is the reversed
        // array. On a little-endian host, bytes 00 00 01 2A become 2A 01 00 00 and the child index
        // reads as 0x012A = 298.
        Array.Reverse(value);

        Int32 chunkNumberForChild = BitConverter.ToUInt16(value, 0);
        // The child's constructor builds its siblings too, each raising this chunk's childCount,
        // so all child text is written before the closing parenthesis.
        child = new SyntaxChunk(script, chunkNumberForChild, this);
        if (expType == 8)
        {
          // For a call, the first child holds the command name and the next childCount - 1
          // siblings are its arguments. A fresh list is built each time because DiscoveredCommands
          // may keep it.
          List<ValueType> variableValueTypes = new List<ValueType>();
          SyntaxChunk cur = child;
          String commandName = cur.cmd.text;
          for (int i = 0; i < childCount - 1; i++)
          {
            cur = cur.sibling;
            variableValueTypes.Add(new ValueType(cur.valueType.number));
          }

          ScriptDatabase.Add(identity, commandName, valueType.number, variableValueTypes);
        }

        // The indent is undone after the children so that siblings print at this chunk's level.
        script.indent = script.indent.Substring(1);
        // The closing parenthesis goes on its own line only if the children wrote a line break;
        // otherwise the expression stays on one line.
        if (script.scriptText.IndexOf('\n', pos) >= 0) output = "\n" + script.indent + ")";
        else output = ")";
        if (siblingPointer < 65535) output += " ";
        script.scriptText += output;
      }
      else if (expType == 9 || expType == 13 || expType == 29)
      {
        cmd = new ScriptString(stringPointer);

        // Only expType 9 records with a value type below 9 are decoded from the value bytes; other
        // records keep the text read at stringPointer.
        if (valueType.number < 9 && expType == 9)
        {
          // After this reversal on a little-endian host, type 7 bytes 00 05 xx xx become xx xx 05
          // 00, and ToInt16 at offset 2 gives 5. Type 5 tests the file's first byte.
          Array.Reverse(value);

          switch (valueType.number)
          {
            case 4:
              cmd.text = "void";
              break;

            case 5:
              cmd.text = BitConverter.ToBoolean(value, 3).ToString();
              break;

            case 6:
              cmd.text = BitConverter.ToSingle(value, 0).ToString();
              break;

            case 7:
              cmd.text = BitConverter.ToInt16(value, 2).ToString();
              break;

            case 8:
              cmd.text = BitConverter.ToInt32(value, 0).ToString();
              break;
          }
        }
        else if ((cmd.text.IndexOf(' ') >= 0 || valueType.number == 9))
        {
          cmd.text = '\"' + cmd.text + '\"';
        }

        script.scriptText += cmd.text;

        if (siblingPointer < 65535) script.scriptText += " ";
      }
      else
      {
        // Other expression types keep their string but add nothing to the script text.
        cmd = new ScriptString(stringPointer);
      }

      // Siblings are built after this chunk's own text, so the output follows the tree in order.
      if (siblingPointer < 65535)
      {
        sibling = new SyntaxChunk(script, siblingPointer, this);
      }

      // Values whose type name contains "unknown" are logged with their text; for an expression,
      // that text is the first child's name in parentheses.
      if (valueType.name.IndexOf("unknown") >= 0)
      {
        String text = "";
        if (expType == 8 || expType == 10)
          text = '(' + child.cmd.text + ')';
        else text = cmd.text;

        ScriptDatabase.Add(valueType.number, text, value);
      }
    }
  }
  
  
  /// <summary>
  /// Loads every script header and keeps the scripts sorted by Order; it sets itself as
  /// parent.scripts before reading.
  /// </summary>
  public class ScriptList
  {
    private Scripts parent;
    public Int32 ScriptCount { get { return scripts.list.Count; } }
    private ScriptHolder scripts;
    public Script this[Int32 i] { get { return scripts[i]; } set { scripts[i] = value; } }
    public ScriptList(Scripts that)
    {
      parent = that;
      parent.scripts = this;
      scripts = new ScriptHolder();
      scripts.list = new List<BaseClass>();
      EndianReader br = parent.br;
      for (Int32 i = 0; i < parent.scriptCount; i++)
      {
        // Script headers are 52 bytes apart, so the third header (i = 2) is at scriptsPos + 104.
        br.BaseStream.Position = parent.scriptsPos + (i * 52);
        ScriptHeader sc = new ScriptHeader(br);
        Script script = new Script(sc, br);
        // Every script shares the single syntax table start, which SyntaxChunk uses to locate
        // records.
        script.syntaxStartPos = parent.syntaxPos;
        scripts.list.Add(script);
      }
      // Sorting runs after all headers are read, so indexes follow Order rather than file order.
      scripts.Sort(SortType.Order);
    }
  }

  /// <summary>
  /// Reads parent.globalCount global headers of 40 bytes each from globalsPos, then sorts them by
  /// Order. It registers itself on parent before reading.
  /// </summary>
  public class GlobalList
  {
    private Scripts parent;
    public Int32 GlobalCount { get { return globals.list.Count; } }
    private GlobalHolder globals;
    public Global this[Int32 i] { get { return globals[i]; } }
    public GlobalList(Scripts that)
    {
      parent = that;
      parent.globals = this;
      globals = new GlobalHolder();
      globals.list = new List<BaseClass>();
      EndianReader br = parent.br;
      for (Int32 i = 0; i < parent.globalCount; i++)
      {
        br.BaseStream.Position = parent.globalsPos + (i * 40);
        GlobalHeader gh = new GlobalHeader(br);
        Global global = new Global(gh, br);
        // Globals use the same syntax table start as scripts.
        global.syntaxStartPos = parent.syntaxPos;
        globals.list.Add(global);
      }
      globals.Sort(SortType.Order);
    }
  }

  /// <summary>
  /// Front for static stores shared by every Scripts instance. Data added by any SyntaxChunk builds
  /// up for the life of the process, and Flush does not clear it.
  /// </summary>
  public class ScriptDatabase
  {
    private Scripts parent;
    public static ValueTypeDatabase valueTypes;
    public static DiscoveredCommands discovered;
    public static CommandDatabase cmdDatabase;
    public ScriptDatabase(Scripts that)
    {
      parent = that;
      // The instance only registers itself on its owner; all recording goes through the static
      // members.
      that.database = this;
    }
    /// <summary>
    /// Runs once before the first use of any static member, so Add works without any instance being
    /// created.
    /// </summary>
    static ScriptDatabase()
    {
      valueTypes = new ValueTypeDatabase();
      discovered = new DiscoveredCommands();
      cmdDatabase = new CommandDatabase();
    }
    public static void Add(Int32 number, String text, Byte[] value)
    {
      valueTypes.Add(number, text, value);
    }

    public static void Add(Int32 identity, String cmd, Int32 returnType, List<ValueType> children)
    {
      discovered.Add(identity, cmd, returnType, children);
    }

    /// <summary>
    /// Sorts both stores, then writes valueTypes.txt and commands.txt to the startup folder,
    /// replacing any earlier files.
    /// </summary>
    public static void Flush()
    {
      valueTypes.Sort();
      discovered.Sort();

      FileStream fs = new FileStream(Application.StartupPath + "\\valueTypes.txt", FileMode.Create, FileAccess.Write);
      StreamWriter sw = new StreamWriter(fs);

      for (int i = 0; i < valueTypes.db.Count; i++)
      {
        // Example: number 12, text abc and stored bytes 2A 01 00 00 give 12, tab, abc, two tabs,
        // then 0x0000012a.
        String text = valueTypes.db[i].num + "\t" + valueTypes.db[i].text + "\t\t0x";
        // Bytes print in the reverse of stored order and are then reversed back, leaving the
        // stored array unchanged; values reversed by SyntaxChunk therefore print in file order.
        Array.Reverse(valueTypes.db[i].value);
        for (int j = 0; j < 4; j++)
        {
          text += String.Format("{0:x2}", valueTypes.db[i].value[j]);
        }
        Array.Reverse(valueTypes.db[i].value);
        sw.WriteLine(text);
      }

      sw.Flush();
      sw.Close();
      fs.Close();

      fs = new FileStream(Application.StartupPath + "\\commands.txt", FileMode.Create, FileAccess.Write);
      sw = new StreamWriter(fs);

      for (int i = 0; i < discovered.db.Count; i++)
      {
        Command cmd = discovered.db[i];

        String text = cmd.identity + "\t" + cmd.name;
        // Return types and parameter lists are recorded separately, so rows run to the longer list
        // and pair entries by position. With one return type and two lists, the second row has an
        // empty return column.
        Int32 count = cmd.discoveredParams.Count > cmd.returnTypes.Count ? cmd.discoveredParams.Count : cmd.returnTypes.Count;
        for (Int32 j = 0; j < count; j++)
        {
          text += "\n\t";
          if (j < cmd.returnTypes.Count)
          {
            text += cmd.returnTypes[j].name;
          }
          text += "\t";

          if (j < cmd.discoveredParams.Count)
          {
            for (int k = 0; k < cmd.discoveredParams[j].Count; k++)
            {
              // Each parameter prints as its type name in angle brackets, followed by a space.
              text += '<' + cmd.discoveredParams[j][k].name + "> ";
            }
          }
        }

        // This newline plus WriteLine's own leaves a blank line between commands.
        text += '\n';
        sw.WriteLine(text);
      }

      sw.Flush();
      sw.Close();
      fs.Close();
    }
  }

  /// <summary>
  /// Keeps (type number, text, value) entries for unknown-typed values; Add keeps duplicates.
  /// </summary>
  public class ValueTypeDatabase
  {
    public List<ValueType> db;
    public ValueTypeDatabase()
    {
      db = new List<ValueType>();
    }
    public void Add(Int32 number, String text, Byte[] value)
    {
      db.Add(new ValueType(number, text, value));
    }
    public void Sort()
    {
      db.Sort(new Sorter());
    }

    private class Sorter : IComparer<ValueType>
    {
      /// <summary>
      /// Orders by number, then by text using String.CompareTo, then byte by byte over the first
      /// four value bytes, so both arrays need at least four bytes.
      /// </summary>
      int IComparer<ValueType>.Compare(ValueType x, ValueType y)
      {
        if (x.num == y.num)
        {
          if (x.text == y.text)
          {
            for (int i = 0; i < 4; i++)
            {
              if (x.value[i] != y.value[i]) return x.value[i].CompareTo(y.value[i]);
            }
            return 0;
          }
          else return x.text.CompareTo(y.text);
        }
        else return x.num.CompareTo(y.num);
      }
    }
    /// <summary>
    /// An entry with num and text, distinct from the ValueType with number and name used by the
    /// syntax code.
    /// </summary>
    public class ValueType
    {
      public Int32 num;
      public String text;
      public Byte[] value;

      public ValueType(Int32 number, String text, Byte[] value)
      {
        num = number;
        this.text = text;
        this.value = value;
      }
    }

  }

  /// <summary>
  /// The commands met while decompiling, one per identity, in the order they were first met until
  /// Sort orders them by identity.
  /// </summary>
  public class CommandDatabase
  {
    public List<Command> db;
    public CommandDatabase()
    {
      db = new List<Command>();
    }
    public void Sort()
    {
      // Orders by identity alone.
      db.Sort((x, y) => x.identity.CompareTo(y.identity));
    }
  }

  /// <summary>
  /// Each call adds to the command of that identity the return type and the parameter list, each
  /// one only if the command has not been seen with it before. The first name given is kept.
  /// </summary>
  public class DiscoveredCommands : CommandDatabase
  {
    public void Add(Int32 identity, String cmd, Int32 returnType, List<ValueType> children)
    {
      // A linear search by identity, so each Add scans every command held.
      Command command = db.Find(c => c.identity == identity);
      if (command == null)
      {
        command = new Command(identity, cmd);
        db.Add(command);
      }
      // Return types count as equal by number alone.
      if (!command.returnTypes.Exists(t => t.number == returnType))
        command.returnTypes.Add(new ValueType(returnType));
      // Parameter lists match only if they have the same length and the same type numbers in the
      // same order; the list passed in is stored as given.
      if (!command.discoveredParams.Exists(p => SameTypes(p, children)))
        command.discoveredParams.Add(children);
    }
    private static Boolean SameTypes(List<ValueType> x, List<ValueType> y)
    {
      if (x.Count != y.Count) return false;
      for (Int32 i = 0; i < x.Count; i++)
      {
        if (x[i].number != y[i].number) return false;
      }
      return true;
    }
  }

  /// <summary>
  /// Holds one command's name with every distinct return type and parameter list seen for it; the
  /// two lists are filled independently.
  /// </summary>
  public class Command
  {
    public Int32 identity;
    public String name;
    public List<ValueType> returnTypes;
    public List<List<ValueType>> discoveredParams;

    public Command(Int32 identity, String name)
    {
      this.identity = identity;
      this.name = name;
      returnTypes = new List<ValueType>();
      discoveredParams = new List<List<ValueType>>();
    }
  }

  public enum SortType
  {
    Order, Reverse, Alphabetical, Reverse_Alphabetical
  };
}
