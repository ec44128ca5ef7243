/*
 * Shows a Crystal Reports document whose settings come from a configuration file read through
 * ConfReader. On load it opens the report, fills its parameters by position, and converts each
 * listed data file to an Excel workbook through Excel automation. It points the matching report
 * table at that workbook, then hands the report to the viewer. On close it closes the report and,
 * when the settings ask for it, deletes the report file, the listed data files and the workbooks
 * it made.
 */
namespace CRViewer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using CrystalDecisions.CrystalReports.Engine;
    using SAPBusinessObjects.WPF.Viewer;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// All keys read through this come from the Report section.
        /// </summary>
        private ConfReader conf;

        /// <summary>
        /// Path of the workbook made for the last data source handled.
        /// </summary>
        private string xls;

        /// <summary>
        /// Every workbook path created, deleted on close when DeleteXLS is yes.
        /// </summary>
        private List<string> spreadsheets = new List<string>();

        private ReportDocument report;

        public MainWindow(string path)
        {
            InitializeComponent();
            viewer.Owner = this;

            // Only the settings are read here; the report is loaded later, in Window_Loaded.
            conf = new ConfReader(path);
        }

        /// <summary>
        /// Only the last spreadsheet made is removed when the window is finalized.
        /// </summary>
        ~MainWindow()
        {
            if (xls != null) File.Delete(xls);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            report = new ReportDocument();
            report.Load(conf.key("Report", "ReportSource"));
            MessageBox.Show("Report loaded.");

            // Parameters are matched to values by position, so the order in the settings must
            // follow the report's parameter order; the list ends at the shorter of the two. A value
            // takes the .NET type named at its position in ParameterType, or stays text without one.
            var parameterFields = Enumerable.Range(0, report.ParameterFields.Count).Select(i => report.ParameterFields[i].Name).ToList();
            // Type names get a "System." prefix and are looked up ignoring case, so "int32"
            // resolves to System.Int32; an unknown name gives null.
            var parameterType = conf.key("Report", "ParameterType").Split(',').ToList();
            var parameterValue = conf.key("Report", "ParameterValue").Split(',').ToList();
            for (var i = 0; i < parameterValue.Count && i < parameterFields.Count; i++)
            {
                var type = i < parameterType.Count ? Type.GetType("System." + parameterType[i].Trim(), false, true) : null;
                // The invariant culture makes "1.5" parse with a period on any locale; a value
                // that cannot convert throws.
                report.SetParameterValue(parameterFields[i], type == null ? parameterValue[i] : Convert.ChangeType(parameterValue[i], type, CultureInfo.InvariantCulture));
            }
            MessageBox.Show("Parameters loaded.");

            var datasource = conf.key("Report", "DataSource").Split(',').ToList();
            var excel = new Microsoft.Office.Interop.Excel.Application();
            // Data sources pair with report tables by index; extra entries on either side are
            // ignored.
            for (var i = 0; i < datasource.Count && i < report.Database.Tables.Count; i++)
            {
                var csv = datasource[i];
                // The workbook goes beside its source and keeps the source's extension, e.g. a.csv
                // gives a.csv.<yyyyMMdd.HHmmss>.xls, so runs a second or more apart get distinct
                // names.
                xls = string.Format("{0}.{1}.xls", datasource[i], DateTime.Now.ToString("yyyyMMdd.HHmmss"));
                // The path is recorded before conversion, so it is listed even if saving fails.
                spreadsheets.Add(xls);
                try
                {
                    var workbook = excel.Workbooks.Open(
                        csv, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    var sheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.ActiveSheet;
                    // The sheet takes the report table's name with the listed characters removed,
                    // e.g. Orders_2$ becomes Orders2.
                    sheet.Name = string.Join(
                        string.Empty,
                        report.Database.Tables[i].LogOnInfo.TableName.Split("\\/|*[]'\"_$".ToCharArray()));
                    // A leftover file at that path is removed first; failing to remove it is
                    // ignored and left for SaveAs to meet.
                    try { File.Delete(xls); }
                    catch { }
                    // xlWorkbookNormal writes the binary workbook format that matches the .xls
                    // extension.
                    workbook.SaveAs(
                        xls,
                        Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    workbook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    // The error is shown, then rethrown, so loading stops at the first failed
                    // conversion.
                    throw;
                }

                var logOnInfoExcel = report.Database.Tables[i].LogOnInfo;
                // Blank server and credentials, with the workbook path as the database name, point
                // the table at the new file.
                logOnInfoExcel.ConnectionInfo.ServerName = string.Empty;
                logOnInfoExcel.ConnectionInfo.DatabaseName = xls;
                logOnInfoExcel.ConnectionInfo.UserID = string.Empty;
                logOnInfoExcel.ConnectionInfo.Password = string.Empty;
                report.Database.Tables[i].ApplyLogOnInfo(logOnInfoExcel);
            }
            // Releases this code's reference to the Excel automation object after all tables are
            // set.
            Marshal.ReleaseComObject(excel);
            MessageBox.Show("Data loaded.");

            this.Title = this.Title + " (" + conf.key("Report", "ReportSource") + ")";
            viewer.ViewerCore.ReportSource = report;
            // Yes/no settings are compared in lower case, so "Yes" and "YES" both count; anything
            // else means no.
            if (conf.key("Report", "PrintDirect").ToLower() == "yes")
            {
                viewer.ViewerCore.PrintReport();
            }
            // The side panel is hidden unless TreeView is yes.
            if (conf.key("Report", "TreeView").ToLower() != "yes")
            {
                viewer.ToggleSidePanel = Constants.SidePanelKind.None;
            }
            MessageBox.Show("Document shown.");
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The report lets go of its files before any of them is deleted.
            report.Close();
            if (conf.key("Report", "DeleteRPT").ToLower() == "yes") File.Delete(conf.key("Report", "ReportSource"));
            if (conf.key("Report", "DeleteXLS").ToLower() == "yes")
            {
                // The source data files are deleted along with every workbook made from them.
                var datasource = conf.key("Report", "DataSource").Split(',').ToList();
                foreach (var item in datasource)
                {
                    File.Delete(item);
                }
                spreadsheets.ForEach(File.Delete);
            }
        }
    }
}
