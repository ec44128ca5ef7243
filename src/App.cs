/*
 * Starts the viewer. It registers a resolver that loads missing assemblies from resources embedded
 * in the executable, then opens a MainWindow for the file named as the first command-line
 * argument, or for one picked in a file dialog.
 */
namespace CRViewer
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (snd, arg) =>
            {
                // The resource name is the requested simple name with the fixed prefix and ".dll"
                // added; a null result tells the runtime this handler has no such assembly.
                string dllName = "AssemblyLoadingAndReflection." + new AssemblyName(arg.Name).Name + ".dll";
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(dllName))
                {
                    if (stream == null) return null;
                    byte[] assemblyBytes = new byte[stream.Length];
                    stream.Read(assemblyBytes, 0, assemblyBytes.Length);
                    return Assembly.Load(assemblyBytes);
                }
            };

            var args = Environment.GetCommandLineArgs();
            // args[0] is the program path, so a length of 1 means no file was passed; a path that
            // does not exist also leads to the dialog.
            if (args.Length == 1 || !File.Exists(args[1]))
            {
                var dlg = new Microsoft.Win32.OpenFileDialog();
                // Cancelling the dialog shuts the application down, since no window would be
                // shown.
                if (dlg.ShowDialog() == true) new MainWindow(dlg.FileName).Show();
                else this.Shutdown();
            }
            else
            {
                new MainWindow(args[1]).Show();
            }
        }
    }
}
