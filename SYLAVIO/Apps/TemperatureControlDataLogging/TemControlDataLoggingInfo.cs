using System;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// One logging session: the record fields stored in the DataLoggingInfo table, plus the paths of
    /// its data file and its screenshot.
    /// </summary>
    public class TemControlDataLoggingInfo
    {
        private string _guid;
        private string _name;
        private string _operator;
        private string _note;
        private DateTime _startTime;
        private string _dataFilePath;
        private string _dataImagePath;

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        /// <summary>
        /// The tab-separated data file written by AutoDataLogger.
        /// </summary>
        public string DataFilePath
        {
            get { return _dataFilePath; }
            set { _dataFilePath = value; }
        }
        /// <summary>
        /// The PNG screenshot taken when the session is saved.
        /// </summary>
        public string DataImagePath
        {
            get { return _dataImagePath; }
            set { _dataImagePath = value; }
        }

        /// <summary>
        /// Leaves every field at its default, for rows filled in field by field.
        /// </summary>
        public TemControlDataLoggingInfo()
        {
        }

        public TemControlDataLoggingInfo(string guid, string name, string operatorName, string note,
            DateTime startTime, string dataFilePath, string dataImagePath)
        {
            Guid = guid;
            Name = name;
            Operator = operatorName;
            Note = note;
            StartTime = startTime;
            DataFilePath = dataFilePath;
            DataImagePath = dataImagePath;
        }
    }
}
