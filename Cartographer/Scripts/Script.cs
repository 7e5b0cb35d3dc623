/*
 * A script adds a script type, a return value type and an argument list to the shared BaseClass
 * data, all taken from a ScriptHeader.
 */
using System;
using System.Collections.Generic;
using Halo3Map.IO;


namespace Cartographer.Scripts
{
	public class Script : BaseClass
	{
	    public ScriptType type;
	    public ValueType returnType;
	    public List<Argument> args;
		
        public Script(ScriptHeader head) : base(head)
        {
			type = new ScriptType(head.type.number);
			returnType = new ValueType(head.returnType.number);
			args = new List<Argument>();
			// Copies the arguments into a new list, so adding or removing arguments here leaves
			// head.args unchanged.
			args.AddRange(head.args);
		}
		public Script(ScriptHeader head, EndianReader br) : this(head)
		{
			this.br = br;	
		}
	}
	
	public class Argument
	{
	    public string name;
	    public ValueType type;
	}
}
