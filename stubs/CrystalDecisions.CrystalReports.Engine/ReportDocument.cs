// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine): it reads no .rpt,
// so a report starts with no parameters and no tables; the real engine replaces it on Windows.
namespace CrystalDecisions.CrystalReports.Engine
{
    using System.Collections.Generic;

    public class ReportDocument
    {
        private readonly Dictionary<string, object> parameterValues = new Dictionary<string, object>();

        private string fileName;

        public List<ParameterField> ParameterFields { get; } = new List<ParameterField>();

        public Database Database { get; } = new Database();

        public void Load(string fileName)
        {
            // This only records the name, whereas the real engine reads the .rpt file, which fills
            // the parameter fields and tables; here those stay empty.
            this.fileName = fileName;
        }

        public void SetParameterValue(string name, object value)
        {
            parameterValues[name] = value;
        }

        public void Close()
        {
        }
    }

    public class ParameterField
    {
        public string Name { get; set; }
    }

    public class Database
    {
        public List<Table> Tables { get; } = new List<Table>();
    }

    public class Table
    {
        public LogOnInfo LogOnInfo { get; private set; } = new LogOnInfo();

        public void ApplyLogOnInfo(LogOnInfo logOnInfo)
        {
            LogOnInfo = logOnInfo;
        }
    }

    public class LogOnInfo
    {
        public string TableName { get; set; }

        public ConnectionInfo ConnectionInfo { get; } = new ConnectionInfo();
    }

    public class ConnectionInfo
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserID { get; set; }

        public string Password { get; set; }
    }
}
