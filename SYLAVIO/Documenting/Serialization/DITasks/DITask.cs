/*
 * Protobuf contract for a saved test task. Besides identity, revision, name, notes, timestamps,
 * executed flag, category and test info, it flattens the devices under test into three
 * comma-joined strings of names, serial numbers and ids. The same position in each string refers
 * to the same device. The converting constructor builds this form from a TTask, and TTask's
 * constructor that takes a DITask splits the strings again to reload the devices; the other
 * constructor sets the same values from separate arguments.
 */
using System;
using System.Xml.Serialization;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Documenting.Instruments;
using ProtoBuf;

namespace SYLAVIO.Documenting.Serialization.DITasks
{
    [ProtoContract()]
    public class DITask
    {
        private Guid _id;
        /// <summary>
        /// Task的唯一标示，使用Guid
        /// </summary>
        [ProtoMember(1)]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Holds the numeric value of TTask's CreationFlag enum; both conversions cast between the
        /// two.
        /// </summary>
        private ushort _creationFlag;
        [ProtoMember(2)]
        public ushort CreationFlag
        {
            get { return _creationFlag; }
            set { _creationFlag = value; }
        }

        /// <summary>
        /// protobuf-net skips zero-valued members by default, so a revision of 0 would be read back
        /// as this initial 1.
        /// </summary>
        private ushort _taskRevision = 1;
        [ProtoMember(3)]
        public ushort TaskRevision
        {
            get { return _taskRevision; }
            set { _taskRevision = value; }
        }
        
        private string _name;
        [ProtoMember(4)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _notes;
        [ProtoMember(5)]
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }


        private DateTime _createTime;
        [ProtoMember(6)]
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        private DateTime _updateTime;
        [ProtoMember(7)]
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        private bool _isExecuted = false;
        [ProtoMember(8)]
        public bool IsExecuted
        {
            get { return _isExecuted; }
            set { _isExecuted = value; }
        }

        /// <summary>
        /// Entries are split on ',' when loading, so a name that contains a comma adds an entry and
        /// shifts the later names out of line with the ids.
        /// </summary>
        private string _uutNames;
        /// <summary>
        /// 被测仪器名称列表,以','分割
        /// </summary>
        [ProtoMember(9)]
        public string UutNames
        {
            get { return _uutNames; }
            set { _uutNames = value; }
        }

        private string _uutSNs;
        /// <summary>
        /// 被测仪器编号列表,以','分割
        /// </summary>
        [ProtoMember(10)]
        public string UutSNs
        {
            get { return _uutSNs; }
            set { _uutSNs = value; }
        }

        /// <summary>
        /// Each entry is a Guid string, and loading parses every entry with new Guid, so each one
        /// must stay in that format.
        /// </summary>
        private string _uutIDs;
        /// <summary>
        /// 被测设备ID列表,以','分割
        /// </summary>
        [ProtoMember(11)]
        public string UutIDs
        {
            get { return _uutIDs; }
            set { _uutIDs = value; }
        }

        private InstrumentCategory _category;
        /// <summary>
        /// IsRequired writes the category even at the enum's zero value.
        /// </summary>
        [ProtoMember(12, IsRequired = true)]
        public InstrumentCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Tag 20 stands apart from tags 1 to 12; because tags identify members in stored data,
        /// none of them may be renumbered.
        /// </summary>
        private DITestInfo _testInfo;
        [ProtoMember(20)]
        public DITestInfo TestInfo
        {
            get { return _testInfo; }
            set { _testInfo = value; }
        }

        #region Constructors
        public DITask()
        {
        }

        /// <summary>
        /// 创建新任务用的方法
        /// </summary>
        /// <param name="id"></param>
        /// <param name="creationFlag"></param>
        /// <param name="name"></param>
        /// <param name="notes"></param>
        /// <param name="createTime"></param>
        /// <param name="updateTime"></param>
        /// <param name="isExecute"></param>
        /// <param name="uutNames"></param>
        /// <param name="uutSNs"></param>
        /// <param name="uutIds"></param>
        /// <param name="category"></param>
        public DITask(Guid id, ushort creationFlag, string name, string notes, DateTime createTime, DateTime updateTime, bool isExecute, string uutNames, string uutSNs, string uutIds, InstrumentCategory category)
        {
            // TaskRevision keeps its initial 1 and TestInfo stays null; the uut lists must already
            // be comma-joined.
            Id = id;
            Name = name;
            CreationFlag = creationFlag;
            Notes = notes;
            CreateTime = createTime;
            UpdateTime = updateTime;
            IsExecuted = isExecute;
            UutIDs = uutIds;
            UutNames = uutNames;
            UutSNs = uutSNs;
            Category = category;
        }

        /// <summary>
        /// 将Task对象转换成DITask对象（用于序列化）
        /// </summary>
        /// <param name="task"></param>
        public DITask(TTask task)
        {
            Id = task.Id;
            CreationFlag = (ushort)task.CreationFlag;
            TaskRevision = task.TaskRevision;
            Name = task.Name;
            Notes = task.Notes;
            CreateTime = task.CreateTime;
            UpdateTime = task.UpdateTime;
            IsExecuted = task.IsExecuted;

            // The task needs at least one instrument: with none, the strings stay null so TrimEnd
            // throws, and so does Instruments[0]. Each pass appends "value," starting from null,
            // so instruments A and B give "A,B,".
            for (int i = 0; i < task.Instruments.Count; i++)
            {
                UutNames += string.Format("{0},", task.Instruments[i].Name);
                UutSNs += string.Format("{0},", task.Instruments[i].SN);
                UutIDs += string.Format("{0},", task.Instruments[i].Id.ToString());
            }

            // TrimEnd removes every trailing comma, so empty trailing values vanish too. For
            // example, SNs "S1" and "" give "S1,," and then "S1", one entry fewer than the ids,
            // which TTask's loader fills with empty strings.
            UutNames = UutNames.TrimEnd(',');
            UutSNs = UutSNs.TrimEnd(',');
            UutIDs = UutIDs.TrimEnd(',');

            // The task's category is taken from the first instrument only.
            Category = task.Instruments[0].Category;
            TestInfo = task.TestInfo;

        }
        #endregion
    }
}
