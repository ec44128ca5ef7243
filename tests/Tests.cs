/*
 * Checks that settings are looked up in a temporary INI file, and that the built program embeds
 * three assemblies and that its private resolve handler returns each one by name.
 */
namespace CRViewer
{
    using System;
    using System.IO;
    using System.Reflection;
    using Xunit;

    public class Tests
    {
        private static ConfReader Settings()
        {
            var path = Path.GetTempFileName();
            // PrintDirect sits under two sections with differently cased names, and the REPORT
            // value is padded with spaces, so a lookup tests both section matching and trimming.
            File.WriteAllText(path, "[Print]\r\nPrintDirect=yes\r\n\r\n[REPORT]\r\nreportsource =  C:\\reports\\sales.rpt \r\nPrintDirect= no\r\n");
            return new ConfReader(path);
        }

        [Fact]
        public void ValueComesFromItsOwnSectionWhateverTheCase()
        {
            var conf = Settings();
            Assert.Equal(@"C:\reports\sales.rpt", conf.key("Report", "ReportSource"));
            // The [Print] section gives yes, so getting no shows that only the named section
            // counts.
            Assert.Equal("no", conf.key("report", "PRINTDIRECT"));
        }

        [Fact]
        public void MissingSettingIsEmpty()
        {
            Assert.Equal(string.Empty, Settings().key("Report", "DeleteRPT"));
        }

        [Fact]
        public void StartupLoadsTheEmbeddedAssemblies()
        {
            // The path climbs four folders from the test output, so the Debug net48 build must
            // exist first.
            var exe = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "../../../../src/bin/Debug/net48/CRViewer.exe"));
            var resolve = exe.GetType("CRViewer.Startup").GetMethod("OnResolveAssembly", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (var name in new[] { "SAPBusinessObjects.WPF.Viewer", "CrystalDecisions.CrystalReports.Engine", "Microsoft.Office.Interop.Excel" })
            {
                Assert.NotNull(exe.GetManifestResourceStream("AssemblyLoadingAndReflection." + name + ".dll"));
                var loaded = (Assembly)resolve.Invoke(null, new object[] { null, new ResolveEventArgs(name + ", Version=1.0.0.0") });
                Assert.Equal(name, loaded.GetName().Name);
            }
        }
    }
}
