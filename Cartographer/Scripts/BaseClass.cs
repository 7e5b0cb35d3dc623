using System.Collections.Generic;
using Halo3Map.IO;


namespace Cartographer.Scripts
{
	public class BaseClass
	{
	    public Header header;
	    public string name;
	    public BaseType type;
	    public int syntaxOffset;
        public int syntaxStartPos;
        public string scriptText;
	    public List<SyntaxChunk> chunks;
	    public string indent;
	    public EndianReader br;
	
	    public BaseClass(Header head)
	    {
			header = head;
			name = head.name;
			type = head.type;
		    syntaxOffset = head.syntaxChunkNumber;
		}
		public BaseClass(Header head, EndianReader br) : this(head)
		{
			this.br = br;
		} 
		public virtual void Decompile()
		{
			// Each call starts again from the header text and a new chunk list, so repeated calls
			// do not stack output.
			scriptText = header.text;
			indent = "    ";
			chunks = new List<SyntaxChunk>();
			SyntaxChunk first = new SyntaxChunk(this, syntaxOffset, null);
			scriptText += "\n)";
		}
	}
}
