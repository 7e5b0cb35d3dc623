using System;
using System.Collections.Generic;
using Halo3Map.IO;


namespace Cartographer.Scripts
{
    public class Global : BaseClass
    {
        public ValueType type;
        public string innerText;
        public Global(GlobalHeader head) : base(head)
        {
            this.type = new ValueType(head.type.number);
        }
        public Global(GlobalHeader head, EndianReader br) : this(head)
        {
            this.br = br;
        }
        public override void Decompile()
        {
            base.Decompile();
            // Removes every occurrence of the header text, then drops the trailing ")" that the
            // base method added and trims; e.g. " 5\n)" becomes "5".
            innerText = this.scriptText.Replace(this.header.text, "");
            innerText = innerText.Remove(innerText.Length - 1).Trim();
        }
    }
}
