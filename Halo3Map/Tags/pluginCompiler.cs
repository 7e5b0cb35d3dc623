using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows.Forms;
using Microsoft.CSharp;
using Halo3Map.Data;

namespace Halo3Map.Tags
{
    /// <summary>
    /// Compiles a tag layout written as a C# file at run time, against this library.
    /// </summary>
    public static class pluginCompiler
    {
        /// <summary>
        /// Returns the layout the file declares, or null when it does not compile or declares none.
        /// </summary>
        public static H3Tag CompileTagPlugin(string FilePath)
        {
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add(typeof(H3Tag).Assembly.Location);

            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, File.ReadAllText(FilePath));
            if (results.Errors.HasErrors)
            {
                string errors = "";
                foreach (CompilerError error in results.Errors)
                    errors += error.ToString() + "\n";
                MessageBox.Show(errors, "Plugin " + Path.GetFileName(FilePath) + " did not compile");
                return null;
            }
            foreach (Type t in results.CompiledAssembly.GetTypes())
            {
                if (t.IsSubclassOf(typeof(H3Tag)))
                    return (H3Tag)Activator.CreateInstance(t);
            }
            return null;
        }
    }
}
