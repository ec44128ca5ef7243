/*
 * Entry point that registers an assembly resolver before starting the WPF application, so
 * assemblies embedded as resources in the executable can be loaded when the runtime cannot find
 * them. The handler is attached before App.Main runs, so it is already in place when a type from
 * an embedded assembly is first needed.
 */
namespace CRViewer
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    
    class Startup
    {
        [STAThread]
        public static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
            App.Main();
        }

        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs e)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = new AssemblyName(e.Name);

            string dllName = assemblyName.Name + ".dll";

            var resources = executingAssembly.GetManifestResourceNames().Where(s => s.EndsWith(dllName));
            if (resources.Any())
            {
                var resourceName = resources.First();
                using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null) return null;
                    var block = new byte[stream.Length];
                    try
                    {
                        stream.Read(block, 0, block.Length);
                        return Assembly.Load(block);
                    }
                    catch (IOException)
                    {
                        return null;
                    }
                    catch (BadImageFormatException)
                    {
                        return null;
                    }
                }
            }
            return null;
        }
    }
}
