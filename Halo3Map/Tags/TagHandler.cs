/*
 * Turns a four-character tag class into an H3Tag object. It either creates one of a fixed set of
 * built-in classes or compiles a C# source file named after the class from a CSPlugins folder
 * under the application's startup path. Both routes return null when nothing matches.
 */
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
        /// Any Type other than HardCoded takes the plugin route.
        /// </summary>
        public static H3Tag GetTag(string TagClass, TagType Type)
        {
            H3Tag tag=null;
            if (Type == TagType.HardCoded)
                tag = GetHardCodedTag(TagClass);
            else
                tag = GetPluginTag(TagClass);

            return tag;
        }
        static H3Tag GetHardCodedTag(string TagClass)
        {
            H3Tag tag = null;
            // A class not listed here leaves tag null. "ugh!" maps to ugh_ because '!' cannot
            // appear in a C# identifier.
            switch(TagClass)
            {
                case "bitm":
                    tag = new bitm();
                    break;
                case "hlmt":
                    tag=new hlmt();
                    break;
                case "perf":
                    tag = new perf();
                    break;
                case "play":
                    tag = new play();
                    break;
                case "sbsp":
                    tag = new sbsp();
                    break;
                case "scnr":
                    tag = new scnr();
                    break;
                case "sily":
                    tag = new sily();
                    break;
                case "trak":
                    tag = new trak();
                    break;
                case "ugh!":
                    tag = new ugh_();
                    break;
                case "weap":
                    tag = new weap();
                    break;
                case "zone":
                    tag = new zone();
                    break;
                case "colo":
                    tag = new colo();
                    break;
            }
            return tag;
        }
        static H3Tag GetPluginTag(string TagClass)
        {
            string pluginFolder = Application.StartupPath + @"\CSPlugins\";
            // For example, class "bitm" gives <startup path>\CSPlugins\bitm.cs.
            string pluginFile = pluginFolder + TagClass + ".cs";

            // '<' and '>' are not allowed in Windows file names, so both become '_' (e.g. "<fx>"
            // looks for "_fx_.cs"). The same rewritten path is then handed to the compiler.
            if (!File.Exists(pluginFile.Replace('<', '_').Replace('>', '_'))) return null;

            return pluginCompiler.CompileTagPlugin(pluginFile.Replace('<', '_').Replace('>', '_'));
        }
    }


}
