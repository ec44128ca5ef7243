// Stand-in for the Crystal Reports WPF viewer (SAPBusinessObjects.WPF.Viewer): it keeps what it is
// given but draws no report and prints nothing; the real viewer replaces it on Windows.
namespace SAPBusinessObjects.WPF.Viewer
{
    using System.Windows;
    using System.Windows.Controls;

    public class CrystalReportsViewer : Control
    {
        public Window Owner { get; set; }

        public ViewerCore ViewerCore { get; } = new ViewerCore();

        public Constants.SidePanelKind ToggleSidePanel { get; set; } = Constants.SidePanelKind.Tree;
    }

    public class ViewerCore
    {
        public object ReportSource { get; set; }

        public void PrintReport()
        {
        }
    }

    public static class Constants
    {
        public enum SidePanelKind
        {
            None,
            Tree,
        }
    }
}
