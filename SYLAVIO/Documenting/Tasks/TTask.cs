/*
 * Holds a test task in memory with its devices under test, and converts it to and from DITask, the
 * stored form. The creating constructor assigns a new Guid, a local creation flag and current
 * timestamps. The DITask constructor copies the stored values and rebuilds the device list by
 * loading each saved id through InstrumentManager. Any device that cannot be found is replaced by
 * an EmptyInstrument carrying the saved name and serial number. The implicit operators wrap both
 * constructors and map null to null.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Documenting.Serialization.DITasks;
using SYLAVIO.Documenting.TxFunctions;
using SYLAVIO.Resources.Themes.Testing;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Constants;
using SYLAVIO.Documenting.Resolutions;
using SYLAVIO.Documenting.Serialization.DIInstruments;

namespace SYLAVIO.Documenting.Tasks
{
    public class TTask
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Stored as a ushort in DITask; the load path casts that number back to this enum.
        /// </summary>
        private CreationFlag _creationFlag;
        public CreationFlag CreationFlag
        {
            get { return _creationFlag; }
            set { _creationFlag = value; }
        }

        private ushort _taskRevision = 1;
        public ushort TaskRevision
        {
            get { return _taskRevision; }
            set { _taskRevision = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _notes;
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        private DateTime _createTime;
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        private DateTime _updateTime;
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        private bool _isExecuted = false;
        public bool IsExecuted
        {
            get { return _isExecuted; }
            set { _isExecuted = value; }
        }

        /// <summary>
        /// The creating constructor leaves this at the enum's default; only the DITask constructor
        /// sets it.
        /// </summary>
        private InstrumentCategory _category;
        public InstrumentCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }
        
        private TTestInfo _testInfo;
        public TTestInfo TestInfo
        {
            get { return _testInfo; }
            set { _testInfo = value; }
        }

        /// <summary>
        /// 所有被测仪器
        /// </summary>
        private List<TInstrument> _instruments = new List<TInstrument>();
        /// <summary>
        /// There is no setter, so the list object stays the same for the task's whole life and its
        /// contents are replaced with Clear and AddRange.
        /// </summary>
        public List<TInstrument> Instruments
        {
            get { return _instruments; }
        }

        /// <summary>
        /// 被测仪器数量
        /// </summary>
        public int InstrumentsCount
        {
            get { return Instruments.Count; }
        }

        #region Constructors
        public TTask()
        {
        }
        
        /// <summary>
        /// 创建新任务用的构造函数
        /// </summary>
        public TTask(string name, string notes, TTestInfo testInfo, List<TInstrument> instruments)
        {
            Id = Guid.NewGuid();
            CreationFlag = CreationFlag.Local;
            Name = name;
            Notes = notes;
            // The clock is read twice, so CreateTime and UpdateTime may differ by a few ticks;
            // both are local time.
            CreateTime = SelreFen.Application.Core.DateTimeEx.Now;
            UpdateTime = SelreFen.Application.Core.DateTimeEx.Now;
            IsExecuted = false;
            TestInfo = testInfo;

            // AddRange copies the references into the task's own list, so later changes to the
            // caller's list do not alter it; a null list throws.
            Instruments.Clear();
            Instruments.AddRange(instruments);
        }
        
        /// <summary>
        /// 从.dat读出的此Task对象序列化后的对象来反序列化Task对象
        /// </summary>
        /// <param name="diTask"></param>
        public TTask(DITask diTask)
        {
            Id = diTask.Id;
            CreationFlag = (CreationFlag) diTask.CreationFlag;
            TaskRevision = diTask.TaskRevision;
            CreateTime = diTask.CreateTime;
            UpdateTime = diTask.UpdateTime;
            Name = diTask.Name;
            Notes = diTask.Notes;
            IsExecuted = diTask.IsExecuted;
            TestInfo = diTask.TestInfo;
            Category = diTask.Category;

            Instruments.Clear();

            // Splitting a null string throws, and each id entry must parse as a Guid or new Guid
            // throws. Names and SNs may hold fewer entries than IDs.
            string[] IDs = diTask.UutIDs.Split(','), Names = diTask.UutNames.Split(','), SNs = diTask.UutSNs.Split(',');

            #region UUT
            
            for (int i = 0; i < IDs.Length; i++)
            {
                // Devices are added in id order, so Instruments[i] matches the i-th saved id. A
                // missing device gets category Unkown and empty remaining strings, with its name
                // and serial taken by position, or left empty when that list is too short.
                TInstrument uut = InstrumentManager.Load(new Guid(IDs[i]));
                /* 当uut未查找到(如发现仪器拓扑被修改过，或者待仪器保存到新表中)
                 * 则确保空对象与任务中保存的名称与编号一致(基于本地任务的存储存在外键限制是不可靠的,
                 * 因为本地数据库暂时放弃了外键约束，去除名称对于任务执行并非必要 )
                 * */
                if (uut == null)
                    uut = new EmptyInstrument(
                                            InstrumentCategory.Unkown,
                                            Names.Length <= i ? "" : Names[i],
                                            SNs.Length <= i ? "" : SNs[i],
                                            "","","");

                this.Instruments.Add(uut);
            }

            #endregion

        }
        #endregion

        /// <summary>
        /// Swaps the contents rather than the list object, so code already holding the Instruments
        /// list sees the new devices.
        /// </summary>
        public void UpdateUUTs(List<TInstrument> devices)
        {
            _instruments.Clear();
            _instruments.AddRange(devices);
        }

        #region Explicit Operatores

        /// <summary>
        /// DITask类型 隐式转换 TTask类型
        /// </summary>
        /// <param name="diTask"></param>
        /// <returns></returns>
        public static implicit operator TTask(DITask diTask)
        {
            // Null maps to null in both directions.
            return diTask != null ? new TTask(diTask) : null;
        }
        
        /// <summary>
        /// TTask类型 隐式转换 DITask类型
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static implicit operator DITask(TTask task)
        {
            // DITask's converting constructor needs at least one instrument in the task.
            return task != null ? new DITask(task) : null;
        }
        #endregion
    }
}
