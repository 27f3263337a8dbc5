/*
 * Bundles one test record: its id, name, operator, note, start time, configuration and data
 * object. The full constructor fills all of these, building TestData from two enable flags read
 * from the configuration.
 */
using SYLAVIO.Apps.SwitchTest.Model;
using System;

namespace SYLAVIO.Apps.SwitchTest
{
    /// <summary>
    /// 开关试验信息类
    /// </summary>
    public class SwitchInfo
    {
        private string _guid;

        private string _name;

        private string _operator;

        private string _note;

        private DateTime _startTime;

        private SwitchTestConfig _testConfig;

        private SwitchTestData _testData;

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

        public SwitchTestConfig TestConfig
        {
            get { return _testConfig; }
            set { _testConfig = value; }
        }

        public SwitchTestData TestData
        {
            get { return _testData; }
            set { _testData = value; }
        }

        /// <summary>
        /// Leaves every field at its default, so TestConfig and TestData stay null until a caller
        /// sets them.
        /// </summary>
        public SwitchInfo() { }

        public SwitchInfo(string id, string name, string operatePerson, string note, DateTime startTime, SwitchTestConfig testConfig)
        {
            // Arguments are stored without checks, and TestConfig keeps the caller's object
            // reference.
            this.Guid = id;
            this.Name = name;
            this.Operator = operatePerson;
            this.Note = note;
            this.StartTime = startTime;
            this.TestConfig = testConfig;
            // A null testConfig throws here. The flags are read only once, so assigning a
            // different TestConfig later does not rebuild TestData.
            _testData = new SwitchTestData(testConfig.ChaSwitchEnable, testConfig.ChbSwitchEnable);
        }
    }
}
