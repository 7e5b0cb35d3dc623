using System;
using Halo3Map.Data;
using Halo3Map.Tags.Layouts;
using System.Windows.Forms;
using System.IO;
  
namespace Halo3Map.Tags
{
    public class TagHandler
    {
        /// <summary>
        /// The different type of tags
        /// </summary>
        public enum TagType
        {
            /// <summary>
            /// Fixed tags that can not be customiz
            /// </summary>
            HardCoded =0,
            /// <summary>
            /// An editable C# files for tags
            /// </summary>
            Plugin =1,
        }
        /// <summary>
        /// Returns null when no layout exists for the class, whichever source is asked, so callers
        /// must check the result.
        /// </summary>
        public static H3Tag GetTag(string TagClass, TagType Type)
        {
            H3Tag T=null;
            if (Type == TagType.HardCoded)
                T = GetHardCodedTag(TagClass);
            else
                T = GetPluginTag(TagClass);

            return T;
        }
        /// <summary>
        /// Classes not listed here fall through the switch and yield null.
        /// </summary>
        static H3Tag GetHardCodedTag(string TagClass)
        {
            H3Tag T = null;
            switch(TagClass)
            {
                case "bitm":
                    T = new bitm();
                    break;
                case "hlmt":
                    T=new hlmt();
                    break;
                case "perf":
                    T = new perf();
                    break;
                case "play":
                    T = new play();
                    break;
                case "sbsp":
                    T = new sbsp();
                    break;
                case "scnr":
                    T = new scnr();
                    break;
                case "sily":
                    T = new sily();
                    break;
                case "trak":
                    T = new trak();
                    break;
                // This class name contains '!', which a C# type name cannot, so its layout type is
                // ugh_.
                case "ugh!":
                    T = new ugh_();
                    break;
                case "weap":
                    T = new weap();
                    break;
                case "zone":
                    T = new zone();
                    break;
                case "colo":
                    T = new colo();
                    break;
            }
            return T;
        }
        static H3Tag GetPluginTag(string TagClass)
        {
            // Plugins are looked up as one source file per class, named after the class, in a
            // CSPlugins folder beside the executable.
            string T = Application.StartupPath + @"\CSPlugins\";
            string TF = T + TagClass + ".cs";

            // '<' and '>' are not allowed in Windows file names, so both become '_'. The same
            // mapped path is then given to the compiler.
            if (!File.Exists(TF.Replace('<', '_').Replace('>', '_'))) return null;

            return pluginCompiler.CompileTagPlugin(TF.Replace('<', '_').Replace('>', '_'));
        }
    }


}
