/*
 * Builds the main-board supply-voltage checks once, in the static constructor, and hands them to
 * DiagnosisManager. There is a 24V item for the low- or high-temperature dry block, and 12V, 5V
 * and 3.3V items for every device type, each with the 20000 interval constant. Each callback reads
 * the latest sample from SelfTestManager.MainboardLiveData and compares it with the
 * DiagnosisParams limits. Virtual mode can override the result. The callback then stores a
 * SingleDiagnosisResult on the item and returns false on a fault. ControlType must be set by
 * InitialRunningDiagnosis before this class is first touched.
 */
using System.Collections.Generic;
using System.Text;

using SYLAVIO.Resources;
using SelreFen.Application.ExceptionV2;

namespace SYLAVIO.Diagnosis
{
    /// <summary>
    /// Registers main-board voltage checks with DiagnosisManager and judges each against its limits
    /// for the device type.
    /// </summary>
    public static class MainBoardMapping
    {

        private static int _decimals = 3;
        /// <summary>
        /// InitItems appends to this list without clearing it, so each extra call adds another full
        /// set of items.
        /// </summary>
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();
        /// <summary>
        /// Read on every 24V check to pick limits and error code, so assigning it later changes how
        /// the 24V item is judged without re-registering anything.
        /// </summary>
        public static DeviceType ControlType = SelfTestManager.ControlType;

        /// <summary>
        /// 主板自检项初始化
        /// </summary>
        static MainBoardMapping()
        {
            
            // Runs once, on first access; ControlType starts as SelfTestManager.ControlType, which
            // InitialRunningDiagnosis sets beforehand.
            InitItems(ControlType);
            // Registration comes after InitItems so the manager receives the complete list.
            DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// 主板检测项注册,回调方法
        /// </summary>
        public static void InitItems(DeviceType controlType)
        {
            // 主板
            // 24V
            if (controlType == DeviceType.LowTemperatureDryBlock)
            {
                // The low-temperature block reports under AD_24V.
                DiagnosisItem Vol_24V_Item = new DiagnosisItem(BoardType.MainBoard, DiagnosisConstDefine.AD_24V, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_24VItemCallBack);
                _diagItems.Add(Vol_24V_Item);
            }
            else if (controlType == DeviceType.HighTemperatureDryBlock)
            {
                // Same callback as the low-temperature item; the callback decides limits and code
                // from ControlType, not from which item it was given.
                DiagnosisItem Vol_24V_Item = new DiagnosisItem(BoardType.MainBoard, DiagnosisConstDefine.AD_HighTemperature_24V, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_24VItemCallBack);
                _diagItems.Add(Vol_24V_Item);
            }

            // 12V
            DiagnosisItem Vol_12V_Item = new DiagnosisItem(BoardType.MainBoard, DiagnosisConstDefine.AD_12V, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_12VItemCallBack);
            // Registered for every device type, while the 24V item is skipped for any type other
            // than the two dry blocks, giving three or four items.
            _diagItems.Add(Vol_12V_Item);
            // 5V
            DiagnosisItem Vol_5V_Item = new DiagnosisItem(BoardType.MainBoard, DiagnosisConstDefine.AD_5V, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_5VItemCallBack);
            _diagItems.Add(Vol_5V_Item);
            // 3.3V
            DiagnosisItem Vol_3_3V_Item = new DiagnosisItem(BoardType.MainBoard, DiagnosisConstDefine.AD_3_3V, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_3_3VItemCallBack);
            _diagItems.Add(Vol_3_3V_Item);
        }

        #region 主板检测回调函数

        private static bool Vol_24VItemCallBack(DiagnosisItem item)
        {
            // With no sample yet, the check passes instead of reporting a fault.
            if (SelfTestManager.MainboardLiveData == null)
                return true;
            // SysVoltage is refreshed from ADC channel 1 by SelfTestManager's timer every 5
            // seconds.
            float volValue = SelfTestManager.MainboardLiveData.SysVoltage;
            float highLimit;
            float lowLimit;
            // Any type other than high temperature is checked against the low-temperature limits.
            if (ControlType == DeviceType.HighTemperatureDryBlock)
            {
                highLimit = DiagnosisParams.MB24VHighTempHighLimit;
                lowLimit = DiagnosisParams.MB24VHighTempLowLimit;
            }
            else
            {
                highLimit = DiagnosisParams.MB24VLowTempHighLimit;
                lowLimit = DiagnosisParams.MB24VLowTempLowLimit;
            }
            // Limits are inclusive: a reading equal to either limit passes.
            bool isError = volValue > highLimit || volValue < lowLimit;

            // Chosen the same way as at registration, so the result code matches the item
            // registered for this device type.
            ushort errCode = ControlType == DeviceType.HighTemperatureDryBlock ? DiagnosisConstDefine.AD_HighTemperature_24V : DiagnosisConstDefine.AD_24V;
            // The measured outcome is discarded here; a virtual flag on either 24V code reports a
            // fault, so one flag covers both dry-block types.
            if (VirtualDiagnosisManager.IsVirtualStateOn)
            {
                // 虚拟模式下模拟电压异常
                isError = VirtualDiagnosisManager.IsVirtualError(DiagnosisConstDefine.AD_24V) || VirtualDiagnosisManager.IsVirtualError(DiagnosisConstDefine.AD_HighTemperature_24V);
            }

            // Example: with a low limit of 22 and a high limit of 26, a reading of 26.0 passes and
            // 26.1 fails.
            if (isError)
            {
                // Faults are raised at factory level, so they go to the factory log only and never
                // reach the user log.
                TExceptionOption logOption = SelfTestManager.LogOption;
                string description = StringsManager.GetString("Diagnosis_101");
                // The format string takes low limit, high limit and reading as {0}, {1} and {2}.
                description = string.Format(description, lowLimit, highLimit, volValue);
                // Causes and solution are left empty; the description alone carries the limits and
                // the reading.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode, logOption, true, description, "", ""));
                return false;
            }
            // A result built from the code alone records this item as passing.
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
            return true;
        }

        private static bool Vol_12VItemCallBack(DiagnosisItem item)
        {
            // Returning early leaves item.DiagnosisResult as it was, so any earlier result stays
            // on the item until a sample exists.
            if (SelfTestManager.MainboardLiveData == null)
                return true;
            // Filled from ADC channel 2 by the sampling timer.
            float volValue = SelfTestManager.MainboardLiveData.Voltage_12V;
            float highLimit = DiagnosisParams.MB12VHighLimit;
            float lowLimit = DiagnosisParams.MB12VLowLimit;
            bool isError = volValue > highLimit || volValue < lowLimit;

            ushort errCode = DiagnosisConstDefine.AD_12V;
            // Unlike the 24V check, only this item's own code is consulted.
            if (VirtualDiagnosisManager.IsVirtualStateOn) // 虚拟模式下模拟电压异常
                isError = VirtualDiagnosisManager.IsVirtualError(DiagnosisConstDefine.AD_12V);

            if (isError)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                // Diagnosis_103 receives low limit, high limit and reading in that order, matching
                // the 24V message layout.
                string description = string.Format(StringsManager.GetString("Diagnosis_103"), lowLimit, highLimit, volValue);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode, logOption, true, description, "", ""));
                return false;
            }
            // Overwrites any earlier fault result, so a recovered voltage shows as passing on the
            // next run.
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
            return true;
        }

        private static bool Vol_5VItemCallBack(DiagnosisItem item)
        {
            if (SelfTestManager.MainboardLiveData == null)
                return true;
            // Filled from ADC channel 3 by the sampling timer.
            float volValue = SelfTestManager.MainboardLiveData.Voltage_5V;
            float highLimit = DiagnosisParams.MB5VHighLimit;
            float lowLimit = DiagnosisParams.MB5VLowLimit;
            bool isError = volValue > highLimit || volValue < lowLimit;

            ushort errCode = DiagnosisConstDefine.AD_5V;
            if (VirtualDiagnosisManager.IsVirtualStateOn) // 虚拟模式下模拟电压异常
                isError = VirtualDiagnosisManager.IsVirtualError(DiagnosisConstDefine.AD_5V);

            if (isError)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                // Diagnosis_104 takes the same three arguments in the same order.
                string description = string.Format(StringsManager.GetString("Diagnosis_104"), lowLimit, highLimit, volValue);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode, logOption, true, description, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
            return true;
        }

        private static bool Vol_3_3VItemCallBack(DiagnosisItem item)
        {
            if (SelfTestManager.MainboardLiveData == null)
                return true;
            // Filled from ADC channel 0 by the sampling timer.
            float volValue = SelfTestManager.MainboardLiveData.Voltage_3_3V;
            float highLimit = DiagnosisParams.MB3_3VHighLimit;
            float lowLimit = DiagnosisParams.MB3_3VLowLimit;
            bool isError = volValue > highLimit || volValue < lowLimit;

            ushort errCode = DiagnosisConstDefine.AD_3_3V;
            if (VirtualDiagnosisManager.IsVirtualStateOn) // 虚拟模式下模拟电压异常
                isError = VirtualDiagnosisManager.IsVirtualError(DiagnosisConstDefine.AD_3_3V);

            if (isError)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                // Diagnosis_105 takes the same three arguments in the same order.
                string description = string.Format(StringsManager.GetString("Diagnosis_105"), lowLimit, highLimit, volValue);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode, logOption, true, description, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
            // True tells the caller this item passed; the result stored just above carries only
            // the code.
            return true;
        }

        #endregion
    }
}
