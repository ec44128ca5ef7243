// Stand-in for Excel driven through COM (Microsoft.Office.Interop.Excel): a workbook saved under a
// new name gets the opened file's content, unconverted; the real interop replaces it on Windows.
namespace Microsoft.Office.Interop.Excel
{
    using System.IO;

    public enum XlFileFormat
    {
        xlWorkbookNormal,
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange,
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        public Workbook Open(
            string fileName, object option2, object option3, object option4, object option5, object option6, object option7, object option8,
            object option9, object option10, object option11, object option12, object option13, object option14, object option15)
        {
            return new Workbook(fileName);
        }
    }

    public class Workbook
    {
        private readonly string fileName;

        public Workbook(string fileName)
        {
            this.fileName = fileName;
        }

        public object ActiveSheet { get; } = new Worksheet();

        public void SaveAs(
            string fileName, XlFileFormat fileFormat, object option3, object option4, object option5, object option6,
            XlSaveAsAccessMode accessMode, object option8, object option9, object option10, object option11, object option12)
        {
            // This copies the opened file byte for byte and ignores the format and other options,
            // whereas Excel writes the workbook in the format it is asked for.
            File.Copy(this.fileName, fileName, true);
        }

        public void Close(object option1, object option2, object option3)
        {
        }
    }

    public class Worksheet
    {
        public string Name { get; set; }
    }
}
