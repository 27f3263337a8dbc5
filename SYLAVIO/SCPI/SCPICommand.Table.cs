/*
 * Registers the instrument's whole SCPI command set on the shared listener ScpiListener.Entity and
 * then prepares that listener for use. Each header pattern is bound to a static handler of
 * SCPICommand through an OnCommandEventHandler delegate, so dispatching a received command means
 * matching its header against these patterns. After the table, the method marks application
 * commands as initialized, adds voltage suffixes, sets the error queue limit and the
 * status-register enable masks, and attaches the logging, command-processing and beep callbacks.
 * Every step writes to the same listener instance, so the result applies to every client of that
 * listener.
 */
using System;
using SelreFen.Protocols.SCPI;
using SelreFen.Communication;
using SelreFen;
using System.Net.NetworkInformation;
using SYLAVIO.Apps;
using SYLAVIO.Communication;
using SelreFen.Protocols.SCPI.ScpiListener;
using Net = SelreFen.OS.Net;
using SYLAVIO.Module.Controller;
using SelreFen.IO.Log;
using SelreFen.Diagnosis;
using SelreFen.UUT.SCPI;
using SYLAVIO.ConstantsDefinition;
using SYLAVIO.Module.Electricity;
using SelreFen.Protocols.SCPI.Message;
using SelreFen.Themes;
using SelreFen.Components;
using Windows = System.Windows;
using SelreFen.UWP;
using SelreFen.Protocols.ScpiV2;




namespace SYLAVIO.SCPI
{
    /// <summary>
    /// SCPI命令交互类
    /// </summary>
    public partial class SCPICommand
    {

        /// <summary>
        /// Runs once per call in a fixed order: command table, then the
        /// applicationCommandsInitialized flag, then units, then status reporting, then callbacks.
        /// Each callback and mask is a plain assignment, so calling the method again replaces those
        /// settings rather than merging with them. Command registration goes through AddCommands,
        /// and this method does not check whether the commands are already present. Anything
        /// reading the flag can therefore see it true while the units, masks and callbacks that
        /// follow are still unset.
        /// </summary>
        public static void InitialApplicationCommands()
        {
            // The patterns use SCPI header syntax. Upper-case letters mark the short form, square
            // brackets mark optional nodes or trailing arguments, and a pipe separates allowed
            // literal choices. Angle-bracket tokens such as <Numeric>, <QuoteStr>, <UnquoStr> and
            // <Boolean> stand for typed parameters, and #(…) lists the suffix values a node
            // admits. A trailing ? marks a query, which is how a setter and its query share one
            // header. For example, "[SOURce:]TEMPerature:TARGet <Numeric>,<Numeric>" goes to
            // SetTargetTemperature, while "[SOURce:]TEMPerature:TARGet?" goes to
            // GetTargetTemperature. Several patterns end in optional groups, such as
            // "[,0|1,<Numeric>]" on STATus:CONTrol or "[,<QuoteStr>]" on WLAN:CONNect, so the
            // bound handler can receive a different number of arguments on each call. Some
            // handlers are bound more than once: SetLanguage and QueryLanguage answer both
            // DISPlay:LANGuage and DIAGnostic:LANGuage. Changing either method therefore changes
            // both header trees.
            ScpiListener.Entity.AddCommands(new SCommand[]
            {
                #region 获取温度控制器温度值

                //读取温度控制器的温度值
                 new SCommand("MEASure[:SCALar][:TEMPerature]?",new OnCommandEventHandler(GetControlInfo)),
                 new SCommand("MEASure[:SCALar]:CONTrol?",new OnCommandEventHandler(GetControlBriefInfo)),
                #endregion

                #region 获取电学数据

                //读取电学模块测量值
                 new SCommand("MEASure[:SCALar]:ELECtricity#(1,2,3)?",new OnCommandEventHandler(MeasureElectricity)),

                #endregion

                #region 设置电学配置

                  #region 设置TC配置

                 new SCommand("SENSe:ELECtricity:TCCHannel#(1,2) <QuoteStr>,Auto|Fixed,<Numeric>",new OnCommandEventHandler(SetTCConfiguration)),

                     #endregion

                  #region 设置RTD配置
                new SCommand("SENSe:ELECtricity:RTDChannel#(1,2) <QuoteStr>,<QuoteStr>,2|3|4",new OnCommandEventHandler(SetRTDConfiguration)),

                new SCommand("SENSe:ELECtricity:RTDChannel:LRTD#(1,2) <QuoteStr>,<Numeric>,2|3|4",new OnCommandEventHandler(SetTemporaryRTDConfig)),
                     #endregion

                  #region 设置测量项

                 new SCommand("SENSe:ELECtricity:CHITem#(1,2) Current|Switch|RTD|TC|Volt|HART|None",new OnCommandEventHandler(SetElectricityItem)),

                  new SCommand("SENSe:ELECtricity:CHANsItem Current|Switch|RTD|TC|Volt|HART|None",new OnCommandEventHandler(SetElectricityItems)),
                    #endregion

                  #region 获取测量项

                  new SCommand("SENSe:ELECtricity:CHITem?",new OnCommandEventHandler(GetElectricityItem)),
                    #endregion

                  #region 获取通道数据的范围以及单位

                  new SCommand("SENSe:ElECtricity:CHINfo#(1,2)?",new OnCommandEventHandler(GetCurrentChannelInfo)),
                     #endregion

                 #region 获取设置TC

                  new SCommand("SENSe:ELECtricity:TCCHannel#(1,2)?",new OnCommandEventHandler(GetTCConfiguration)),

                    #endregion

                 #region 获取设置RTD

                 new SCommand("SENSe:ELECtricity:RTDChannel#(1,2)?",new OnCommandEventHandler(GetRTDConfiguration)),
                    #endregion

                 #region 获得测量项的范围以及单位
                  new SCommand("SENSe:ElECtricity:RANGe#(1,2)? Current|Switch|RTD|TC|Volt|HART",new OnCommandEventHandler(GetItemRange)),
                    #endregion

                 #region 设置and获取电压配置

                 new SCommand("SENSe:ELECtricity:VOLTchannel#(1,2) Volt12|Volt30",new OnCommandEventHandler(SetVoltConfiguration)),
                 new SCommand("SENSe:ELECtricity:VOLTchannel#(1,2)?",new OnCommandEventHandler(GetVoltConfiguration)),
                      #endregion

                 #region 设置and获取开关

                 new SCommand("SENSe:ELECtricity:SWITchchannel#(1,2) DryContact|WetContact|PNP|NPN",new OnCommandEventHandler(SetSwitchConfiguration)),
                new SCommand("SENSe:ELECtricity:SWITchchannel#(1,2)?",new OnCommandEventHandler(GetSwitchConfiguration)),
                #endregion

                #endregion

                #region 获取所有已连接的电学数据

                 new SCommand("MEASure[:SCALar]:AELectricity?",new OnCommandEventHandler(MeasureAllElectricity)),
                 new SCommand("MEASure[:SCALar]:AEINfo?",new OnCommandEventHandler(GetAllElecInfo)),

                 #endregion

                 #region 获取特定通道的测量数据

                 new SCommand("MEASure[:SCALar]:CH? PV|SV|TV|FV",new OnCommandEventHandler(MeasureCHValue)),

                 #endregion

                 #region 通道置零

                new SCommand("SENSe:ELECtricity:ZERo#(1,2) <Boolean>|ON|OFF",new OnCommandEventHandler(SetElectricalChannelZero)),
                 #endregion

                #region 冷端温度
                new SCommand("SENSe:ELECtricity:CJC:R0_?",new OnCommandEventHandler(GetCJCR0)),
                new SCommand("SENSe:ELECtricity:CJC:R0_#(0,1,2) Manufactor|User,<UnquoStr>,<Numeric>",new OnCommandEventHandler(SetCJCR0)),
                #endregion

                #region 电学设备挂接

                new SCommand("SENSe:ELECtricity:CHATtached?",new OnCommandEventHandler(GetElectricityAttached)),
                new SCommand("SENSe:ELECtricity:CHATtached <Boolean>",new OnCommandEventHandler(SetElectricityAttached)),

                #endregion

                #region 启动第一阶段的测量和控温
                new SCommand("[SOURce:]TEMPerature:STATus:MEASure",new OnCommandEventHandler(SetMeasureStatus)),
                #endregion

                #region 进行控温

                  //设置目标值=XX.XXX，设置下一阶段第一温度值=XX.XXX
                new SCommand("[SOURce:]TEMPerature:STATus:CONTrol <Numeric>,<Numeric>[,0|1,<Numeric>]",new OnCommandEventHandler(SetTargetValue)),

                new SCommand("[SOURce:]TEMPerature:TARGet <Numeric>,<Numeric>",new OnCommandEventHandler(SetTargetTemperature)),

                new SCommand("[SOURce:]TEMPerature:TARGet?",new OnCommandEventHandler(GetTargetTemperature)),

                new SCommand("[SOURce:]TEMPerature:STATus?",new OnCommandEventHandler(GetControllerStatus)),
                    #endregion

                #region 24V产生器
                new SCommand("OUTPut:24V[:STATe] 0|1|OFF|ON",new OnCommandEventHandler(Set24VState)),
                new SCommand("OUTPut:24V[:STATe]? [<Boolean>]",new OnCommandEventHandler(Get24VState)),
                #endregion

                #region 查询控温器控制参数
                  new SCommand("[SOURce:]TEMPerature:OPTions?",new OnCommandEventHandler(GetControllerOptions)),

                  new SCommand("[SOURce:]TEMPerature:OPTions <Numeric>,<Numeric>,<Numeric>,<Numeric>,0|1,<Numeric>,<Boolean>|ON|OFF,<Numeric>,<Numeric>,<Numeric>[,<Numeric>]",new OnCommandEventHandler(SetControllerOptions)),
                  new SCommand("[SOURce:]TEMPerature:STABility <Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerStabilityTolerance)),
                  new SCommand("[SOURce:]TEMPerature:STABility?",new OnCommandEventHandler(GetStabilityTolerance)),
                  new SCommand("[SOURce:]TEMPerature:STABility:LIMit?",new OnCommandEventHandler(GetStabilityToleranceLimit)),
                  new SCommand("[SOURce:]TEMPerature:DWELlminutes?",new OnCommandEventHandler(GetDwellMinutes)),
                  new SCommand("[SOURce:]TEMPerature:DWELlminutes <Numeric>",new OnCommandEventHandler(SetDwellMinutes)),
                  new SCommand("[SOURce:]TEMPerature:TARTolerance?",new OnCommandEventHandler(GetTargetTolerance)),
                  new SCommand("[SOURce:]TEMPerature:TARTolerance <Numeric>,<Numeric>",new OnCommandEventHandler(SetTargetTolerance)),
                  new SCommand("[SOURce:]TEMPerature:TARTolerance:LIMit?",new OnCommandEventHandler(GetTargetToleranceLimit)),
                  //设置目标值斜率
                  new SCommand("[SOURce:]TEMPerature:SLEW <Numeric>,<Numeric>",new OnCommandEventHandler(SetControlSlew)),
                  new SCommand("[SOURce:]TEMPerature:SLEW?",new OnCommandEventHandler(GetControlSlew)),
                  new SCommand("[SOURce:]TEMPerature:PERSlew <Numeric>",new OnCommandEventHandler(SetControlSlewPercent)),
                  new SCommand("[SOURce:]TEMPerature:PERSlew?",new OnCommandEventHandler(GetControlSlewPercent)),
                  new SCommand("[SOURce:]TEMPerature:SLEW:LIMit?",new OnCommandEventHandler(GetControlSlewLimits)),
                  new SCommand("[SOURce:]TEMPerature:SLEW:PERLimit?",new OnCommandEventHandler(GetControlSlewPercentLimit)),
                  new SCommand("[SOURce:]TEMPerature:SETPoints:LIMit?",new OnCommandEventHandler(GetControllerSetpointLimits)),
                  new SCommand("[SOURce:]TEMPerature:CLIMit?",new OnCommandEventHandler(GetControllerLimits)),
                  
                  //查询控温器控制参数
                new SCommand("[SOURce:]TEMPerature:SLIMit?",new OnCommandEventHandler(GetSetpointLimits)),
                new SCommand("[SOURce:]TEMPerature:SLIMit <Boolean>|ON|OFF,<Numeric>,<Numeric>",new OnCommandEventHandler(SetSetpointLimits)),
                            
                new SCommand("[SOURce:]TEMPerature:CONFig?",new OnCommandEventHandler(GetControllerMeasureConfig)),
                new SCommand("[SOURce:]TEMPerature:CONFig 0|1|2",new OnCommandEventHandler(SetControllerMeasureConfig)),

                //查询控温器参数
                new SCommand("[SOURce:]TEMPerature:CONParams?",new OnCommandEventHandler(GetUnderlyingParams)),
                new SCommand("[SOURce:]TEMPerature:CONParams <Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetUnderlyingParams)),
                new SCommand("[SOURce:]TEMPerature:CONAction:OUTTime?",new OnCommandEventHandler(GetControlTimeOutAction)),
                new SCommand("[SOURce:]TEMPerature:CONAction:OUTTime <Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControlTimeOutAction)),

                #endregion

                #region 校准

                new SCommand("CALibration:ELECtricity:DATA Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetCalibrateData)),
                new SCommand("CALibration:ELECtricity:DATA? Manufactor|User,<UnquoStr>,<Numeric>",new OnCommandEventHandler(GetCalibrationData)),
                new SCommand("CALibration:ELECtricity:PRESet <Numeric>",new OnCommandEventHandler(RestoreToFactoryCalibration)),

                 new SCommand("CALibration:CONTroller:DATA:INDication? Manufactor|User,<UnquoStr>",new OnCommandEventHandler(GetControllerIndicationCalData)),
                 new SCommand("CALibration:CONTroller:DATA:INDication:INCRement Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerIndicationCalDataIncrement)),
                 new SCommand("CALibration:CONTroller:DATA:INDication:ABSolute Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerIndicationCalDataAbsolute)),
                 new SCommand("CALibration:CONTroller:DATA:FACTorsecondorder:INDication:ABSolute <UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerIndicationSecondOrderCalDataAbsolute)),
                 new SCommand("CALibration:CONTroller:DATA:FIELd? Manufactor|User,<UnquoStr>",new OnCommandEventHandler(GetControllerTempFieldCalibrationData)),
                 new SCommand("CALibration:CONTroller:DATA:FIELd:INCRement Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerTempFieldCalibrationDataIncrement)),
                 new SCommand("CALibration:CONTroller:DATA:FIELd:ABSolute Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerTempFieldCalibrationDataAbsolute)),
                 new SCommand("CALibration:CONTroller:FRESet 1|2|3",new OnCommandEventHandler(TempFieldCalibrationDataRestore)),
                 new SCommand("CALibration:CONTroller:PERiod:COUNt?",new OnCommandEventHandler(GetPeriodCount)),
                 new SCommand("CALibration:CONTroller:PERiod:HEADer?",new OnCommandEventHandler(GetPeriodHeaders)),
                 new SCommand("CALibration:CONTroller:PERiod:INFo? <UnquoStr>",new OnCommandEventHandler(GetPeriodCalInfo)),
                #endregion

                #region 系统配置

                 new SCommand("SYSTem:ERRor[:NEXT]?",new OnCommandEventHandler(QueryErrorMessage)),
                new SCommand("SYSTem:VERSion? [\"APPLication\"|\"OS:FIRMware\"|\"OS:HARDware\"|\"CONTroller:FIRMware\"|\"CONTroller:HARDware\"|\"ElECtricity:FIRMware\"|\"ElECtricity:HARDware\"|\"DDLib-P\"|\"DDLib-T\"|\"XmlDDLib\"]",new OnCommandEventHandler(GetVersion)),

                new SCommand("SYSTem:DATE <Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetSystemDate)),
                 new SCommand("SYSTem:DATE?",new OnCommandEventHandler(GetSystemDate)),
                 new SCommand("SYSTem:TIME <Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetSystemTime)),
                 new SCommand("SYSTem:TIME?",new OnCommandEventHandler(GetSystemTime)),

                 new SCommand("SYSTem:TIME:FORMat?",new OnCommandEventHandler(GetSystemTimeFormat)),
                 new SCommand("SYSTem:TIME:FORMat <Boolean>,<Numeric>",new OnCommandEventHandler(SetSystemTimeFormat)),
                 new SCommand("SYSTem:KLOCk <Boolean>|ON|OFF",new OnCommandEventHandler(LockLocalControl)),
                new SCommand("SYSTem:KLOCk?",new OnCommandEventHandler(QueryLocalLockState)),

                new SCommand("SYSTem:BEEPer:ALARm <Boolean>|ON|OFF",new OnCommandEventHandler(SetAlarmBeeperState)),
                new SCommand("SYSTem:BEEPer:TOUCh <Boolean>|ON|OFF",new OnCommandEventHandler(SetTouchBeeperState)),
                new SCommand("SYSTem:BEEPer:ORANge <Boolean>|ON|OFF",new OnCommandEventHandler(SetOverRangeBeeperState)),

                new SCommand("SYSTem:ERSource:Auto <Boolean>|ON|OFF",new OnCommandEventHandler(SetAutoExtRefSourceStatus)),

                new SCommand("SYSTem:STABility:TIME <Numeric>",new OnCommandEventHandler(SetStabilityTime)),
                new SCommand("SYSTem:STABility:TOLerance <Numeric>",new OnCommandEventHandler(SetStabilityTolerance)),

                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN[:STATe] <Boolean>|ON|OFF",new OnCommandEventHandler(SetWLANState)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN[:STATe]?",new OnCommandEventHandler(QueryWLANState)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:ADDRess <UnquoStr>",new OnCommandEventHandler(SetWLANAddress)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:ADDRess?",new OnCommandEventHandler(QueryWLANAddress)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MASK <UnquoStr>",new OnCommandEventHandler(SetWLANMask)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MASK?",new OnCommandEventHandler(QueryWLANMask)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:GATeway <UnquoStr>",new OnCommandEventHandler(SetWLANGateway)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:GATeway?",new OnCommandEventHandler(QueryWLANGateway)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MAC?",new OnCommandEventHandler(QueryWLANMac)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe] <Boolean>|OFF|ON",new OnCommandEventHandler(SetWLANDHCPState)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe]?",new OnCommandEventHandler(QueryWLANDHCPState)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:SSID? [ALL]",new OnCommandEventHandler(QueryWLANSSID)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:CONNect <QuoteStr>,<QuoteStr>[,<QuoteStr>]",new OnCommandEventHandler(ConnectWLAN)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:CONNect?",new OnCommandEventHandler(QueryWLANConnectState)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DISConnect",new OnCommandEventHandler(DisconnectWLAN)),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DBM?",new OnCommandEventHandler(QueryWLANdBm)),

                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:DHCP?",new OnCommandEventHandler(GetEthernetDHCPEnable)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:DHCP <Boolean>|OFF|ON",new OnCommandEventHandler(SetEthernetDHCPEnable)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess?",new OnCommandEventHandler(GetEthernetAddress)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess <UnquoStr>",new OnCommandEventHandler(SetEthernetAddress)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:MASK?",new OnCommandEventHandler(GetEthernetMask)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:MASK <UnquoStr>",new OnCommandEventHandler(SetEthernetMask)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:GATeway?",new OnCommandEventHandler(GetEthernetGateway)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:GATeway <UnquoStr>",new OnCommandEventHandler(SetEthernetGateway)),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:PHYSicaladdress?",new OnCommandEventHandler(GetEthernetPhysicalAddress)),


                new SCommand("SYSTem:REGistry:INITiate [<Boolean>]",new OnCommandEventHandler(InitiateRegistry)),
                new SCommand("SYSTem:REGistry:DATA <QuoteStr>,<QuoteStr>,<QuoteStr>,BINary|DWord|ExpandString|MultiString|QWord|String",new OnCommandEventHandler(SetRegistry)),
                new SCommand("SYSTem:REGistry:DATA? <QuoteStr>,<QuoteStr>",new OnCommandEventHandler(GetRegistry)),
                new SCommand("SYSTem:REGistry:DELete <QuoteStr>,<QuoteStr>",new OnCommandEventHandler(DeleteRegistry)),
                new SCommand("SYSTem:REGistry:SAVE HKEY_LOCAL_MACHINE|HKEY_CLASSES_ROOT|HKEY_CURRENT_USER|HKEY_USERS|ALL",new OnCommandEventHandler(SaveRegistry)),

                new SCommand("SYSTem:STATe?",new OnCommandEventHandler(QuerySystemState)),
                new SCommand("SYSTem:STATe <Boolean>",new OnCommandEventHandler(SetSystemState)),

                new SCommand("SYSTem:PASSword:EDIT <UnquoStr>,<UnquoStr>,<UnquoStr>",new OnCommandEventHandler(EditUserPassword)),
                new SCommand("SYSTem:PASSword:ENABle:TASK?",new OnCommandEventHandler(GetPasswordEnableTask)),
                new SCommand("SYSTem:PASSword:ENABle:TASK <Boolean>",new OnCommandEventHandler(SetPasswordEnableTask)),
                new SCommand("SYSTem:PASSword:ENABle:SENSor?",new OnCommandEventHandler(GetPasswordEnableSensor)),
                new SCommand("SYSTem:PASSword:ENABle:SENSor <Boolean>",new OnCommandEventHandler(SetPasswordEnableSensor)),

                new SCommand("SYSTem:VOLume?",new OnCommandEventHandler(GetSoundVolume)),
                new SCommand("SYSTem:VOLume <Numeric>",new OnCommandEventHandler(SetSoundVolume)),

                new SCommand("SYSTem:COMMunicate:BLUEtooth[:STATe]?",new OnCommandEventHandler(QueryBlueToothState)),
                new SCommand("SYSTem:COMMunicate:BLUEtooth[:STATe] <Boolean>|ON|OFF",new OnCommandEventHandler(SetBlueToothState)),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:NAMe?",new OnCommandEventHandler(QueryBlueToothName)),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:NAMe <UnquoStr>",new OnCommandEventHandler(SetBlueToothName)),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:SEARch <Boolean>",new OnCommandEventHandler(SearchBlueToothDevices)),

                new SCommand("SYSTem:SCReensaver 1|5|10|30|60|-1",new OnCommandEventHandler(SetScreenSaverSettings)),
                new SCommand("SYSTem:SCReensaver?",new OnCommandEventHandler(GetScreenSaverSettings)),

                new SCommand("SYSTem:COMMunicate:BLE:CONFig? Name|Enable|PackSize|PackIntervalMillisecond|TimeIntervalLivedataMillisecond|SR|SE|SS|PS|ST|PC_1|PC_2|PC_3|PC_4|SUW_1|SUW_2|SUW_3|SUW_4",new OnCommandEventHandler(GetBLEParams)),
                new SCommand("SYSTem:COMMunicate:BLE:CONFig Manufactor|User,<UnquoStr>,Name|Enable|PackSize|PackIntervalMillisecond|TimeIntervalLivedataMillisecond|SR|SE|SS|PS|ST|PC_1|PC_2|PC_3|PC_4|SUW_1|SUW_2|SUW_3|SUW_4,<UnquoStr>[,<UnquoStr>][,<UnquoStr>]",new OnCommandEventHandler(SetBLEParams)),
                #endregion

                #region 运行程序

                   new SCommand("PROGram:RUN <QuoteStr>[,<QuoteStr>]",new OnCommandEventHandler(RunProgram)),
                  new SCommand("PROGram:EXIT [<QuoteStr>]",new OnCommandEventHandler(StopProgram)),
                  new SCommand("PROGram:STATe? [<QuoteStr>]",new OnCommandEventHandler(QueryProgramState)),
                #endregion

                #region 命令搜集

                new SCommand("TRACe:CATalog?",new OnCommandEventHandler(QueryTraceCatalog)),
                new SCommand("TRACe#(-1)[:DATA]?",new OnCommandEventHandler(QueryTraceData)),
                new SCommand("TRACe:STARt",new OnCommandEventHandler(StartTrace)),
                new SCommand("TRACe:STOP",new OnCommandEventHandler(StopTrace)),
                new SCommand("TRACe:STATe?",new OnCommandEventHandler(QueryTraceState)),
                #endregion

                #region 单元

                new SCommand("UNIT:TEMPerature <Numeric>|<QuoteStr>",new OnCommandEventHandler(SetSystemTemperatureUnit)),
                new SCommand("UNIT:TEMPerature?",new OnCommandEventHandler(GetSystemTemperatureUnit)),

                #endregion

                new SCommand("TASK:INSTrument:COUNt?",new OnCommandEventHandler(QueryInstrumentCount)),
                new SCommand("TASK:INSTrument:RESult:COUNt? <UnquoStr>",new OnCommandEventHandler(QueryInstrumentResultCount)),
                new SCommand("TASK:INSTrument:CATalog? <Numeric>,<Numeric>",new OnCommandEventHandler(QueryInstrumentHeader)),
                new SCommand("TASK:INSTrument:RESult:CATalog? <UnquoStr>,<Numeric>,<Numeric>",new OnCommandEventHandler(QueryInstrumentResultHeader)),
                new SCommand("TASK:INSTrument:INFo? <UnquoStr>|<QuoteStr>",new OnCommandEventHandler(QueryInstrumentInfo)),
                new SCommand("TASK:INSTrument:RESult:CLEAr <UnquoStr>",new OnCommandEventHandler(ClearInstrumentResults)),
                new SCommand("TASK:INSTrument:SEARch:COUNt? <QuoteStr>",new OnCommandEventHandler(QueryInstrumentSearchCount)),
                new SCommand("TASK:INSTrument:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>",new OnCommandEventHandler(QueryInstrumentSearchHeader)),


                //任务不合并，需要将任务作为仪器进行协议
                new SCommand("TASK:TEST:COUNt?",new OnCommandEventHandler(QueryTaskCount)),
                new SCommand("TASK:TEST:RESult:COUNt? <UnquoStr>",new OnCommandEventHandler(QueryTaskResultCount)),
                new SCommand("TASK:TEST:CATalog? <Numeric>,<Numeric>",new OnCommandEventHandler(QueryTaskHeader)),
                new SCommand("TASK:TEST:RESult:CATalog? <UnquoStr>,<Numeric>,<Numeric>",new OnCommandEventHandler(QueryTaskResultHeader)),
                new SCommand("TASK:TEST:INFo? <UnquoStr>|<QuoteStr>",new OnCommandEventHandler(QueryTaskInfo)),
                new SCommand("TASK:TEST:RESult:CLEAr <UnquoStr>",new OnCommandEventHandler(ClearTaskResults)),
                new SCommand("TASK:TEST:SEARch:COUNt? <QuoteStr>",new OnCommandEventHandler(QueryTaskSearchCount)),
                new SCommand("TASK:TEST:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>",new OnCommandEventHandler(QueryTaskSearchHeader)),
                

                new SCommand("TASK:RESult:COUNt?",new OnCommandEventHandler(QueryResultCount)),
                new SCommand("TASK:RESult:CATalog? <Numeric>,<Numeric>",new OnCommandEventHandler(QueryResultHeader)),
                new SCommand("TASK:RESult:INFo? <UnquoStr>|<QuoteStr>",new OnCommandEventHandler(QueryResultInfo)),
                new SCommand("TASK:RESult:SEARch:COUNt? <QuoteStr>",new OnCommandEventHandler(QueryResultSearchCount)),
                new SCommand("TASK:RESult:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>",new OnCommandEventHandler(QueryResultSearchHeader)),
                new SCommand("TASK:DELete TASK|RESult|INSTrument,<UnquoStr>|<QuoteStr>",new OnCommandEventHandler(ExecuteDelete)),
                new SCommand("TASK:ADD:TEST <UnquoStr>",new OnCommandEventHandler(AddTask)),
                new SCommand("TASK:ADD:INSTrument <UnquoStr>,<UnquoStr>",new OnCommandEventHandler(AddInstrument)),
                new SCommand("TASK:ADD:RESult <UnquoStr>",new OnCommandEventHandler(AddResult)),

                #region 控制器下HART改成插件后的接口替换
                new SCommand("HART:SEARCH Start|Stop|Zero[,<Numeric>][,<Numeric>]",new OnCommandEventHandler(SetHartToSearch)),
                new SCommand("HART:DEVICES?",new OnCommandEventHandler(QueryHartDevices)),
                new SCommand("HART:CONnect <Numeric>",new OnCommandEventHandler(SetHartToConnectDevice)),
                new SCommand("HART:ONLDEVice:INFO? [<UnquoStr>]",new OnCommandEventHandler(QueryHartDeviceInfo)),
                new SCommand("HART:ONLDEVice:SENSor? [<UnquoStr>]",new OnCommandEventHandler(QueryHartDeviceSensorInfo)),
                new SCommand("HART:ONLDEVice:OUTput? [<UnquoStr>]",new OnCommandEventHandler(QueryHartDeviceOutputInfo)),
                new SCommand("HART:ONLDEVice:PARameter? <QuoteStr>",new OnCommandEventHandler(QueryHartDeviceParameters)),
                new SCommand("HART:ONLDEVice:PARameter <QuoteStr>,<QuoteStr>|<Numeric>",new OnCommandEventHandler(SetHartDeviceParameters)),
                new SCommand("HART:ONLDEVice:CONNected?",new OnCommandEventHandler(QueryHartDeviceConnected)),
                new SCommand("HART:ONLDEVice:PROCess?",new OnCommandEventHandler(QueryHartDeviceProcessVariable)),
                new SCommand("HART:ONLDEVice:PROCess PV|AO|%|SV|TV|FV|LoopCurrent",new OnCommandEventHandler(SetHartDeviceProcessVariable)),
                new SCommand("HART:ONLDEVice:PROCess:VALue? [PV|AO|%|SV|TV|FV|LoopCurrent]",new OnCommandEventHandler(QueryHartDeviceProcessValue)),
                #endregion

                #region 应用资料库管理

                   new SCommand("APPLication:DATas:COUNt? POWer|STEP|SWITch|SNAPshot|CONTrolcurve",new OnCommandEventHandler(GetApplicationDataCount)),
                  new SCommand("APPLication:DATas:DATa? POWer|STEP|SWITch|SNAPshot|CONTrolcurve,<Numeric>",new OnCommandEventHandler(GetApplicationData)),
                   new SCommand("APPLication:DATas:DELete POWer|STEP|SWITch|SNAPshot|CONTrolcurve,<UnquoStr>",new OnCommandEventHandler(DeleteApplicationData)),
new SCommand("APPLication:DATas:DIAGnosis:RESult:LENGth? <QuoteStr>",new OnCommandEventHandler(GetDiagnosisDataResultsLength)),
new SCommand("APPLication:DATas:DIAGnosis:RESult:DATa? <QuoteStr>,<Numeric>,<Numeric>",new OnCommandEventHandler(GetDiagnosisDataResult)),


                #endregion

                #region 传感器库

                 new SCommand("SENSor:COUNt? RTD|SPRT|CVD|NTC|NTC_SH2|SMART|UUT|<Numeric>",new OnCommandEventHandler(GetSensorsCount)),
                 new SCommand("SENSor:CATalog? UUT|SPRT|RTD|CVD|NTC|NTC_SH2|SMART|<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(GetSensorsHeader)),
                 new SCommand("SENSor:INFormations? <UnquoStr>|<QuoteStr>",new OnCommandEventHandler(GetSensorInfo)),

                 new SCommand("SENSor:SETSensorinfo:ADD RTD|SPRT|CVD|NTC|NTC_SH2|<Numeric>,<QuoteStr>",new OnCommandEventHandler(AddSensorInfo)),
                 new SCommand("SENSor:SETSensorinfo:UPDate RTD|SPRT|CVD|NTC|NTC_SH2|<Numeric>,<QuoteStr>",new OnCommandEventHandler(UpdateSensorInfo)),
                 new SCommand("SENSor:Delete <QuoteStr>",new OnCommandEventHandler(DeleteSensor)),
                 new SCommand("SENSor:SEARch? <QuoteStr>",new OnCommandEventHandler(SearchSensors)),

                #endregion

                #region 读取参考传感器信息

new SCommand("SENSor:REF:AVAilable?",new OnCommandEventHandler(GetExtRefAvailable)),
                new SCommand("SENSor:REF[:SENSorinfo]?",new OnCommandEventHandler(GetRefInfo)),
                new SCommand("SENSor:REF[:SENSorinfo]:ORDinary <UnquoStr>,<QuoteStr>",new OnCommandEventHandler(SetRefOrdinarySensor)),
                new SCommand("SENSor:REF[:SENSorinfo]:SMARt <UnquoStr>,<QuoteStr>",new OnCommandEventHandler(SetRefSmartSensor)),

                #endregion

                #region 显示器及菜单配置

                  new SCommand("DISPlay:BRIGhtness Percentage|Value,<Numeric>",new OnCommandEventHandler(SetDisplayBrightness)),
                  new SCommand("DISPlay:BRIGhtness? Percentage|Value",new OnCommandEventHandler(QueryDisplayBrightness)),
                  new SCommand("DISPlay:LANGuage <UnquoStr>[,<Boolean>]",new OnCommandEventHandler(SetLanguage)),
                  new SCommand("DISPlay:LANGuage?",new OnCommandEventHandler(QueryLanguage)),
                  new SCommand("DISPlay:MESSagebox <QuoteStr>",new OnCommandEventHandler(DisplayMessagebox)),
                  new SCommand("DISPlay:DECimals:CONTrol?",new OnCommandEventHandler(GetDisplayControllerDecimal)),
                  new SCommand("DISPlay:DECimals:CONTrol 0|1|2|3",new OnCommandEventHandler(SetDisplayControllerDecimal)),
                  new SCommand("DISPlay:DECimals:REF?",new OnCommandEventHandler(GetDisplayRefDecimals)),
                  new SCommand("DISPlay:DECimals:REF 0|1|2|3",new OnCommandEventHandler(SetDisplayRefDecimals)),
                  new SCommand("DISPlay:DECimals:CHTemp?",new OnCommandEventHandler(GetCHTempDecimals)),
                  new SCommand("DISPlay:DECimals:CHTemp 0|1|2|3",new OnCommandEventHandler(SetCHTempDecimals)),
                  new SCommand("DISPlay:DECimals:ELECtric?",new OnCommandEventHandler(GetCHElectricItemsDecimals)),
                  new SCommand("DISPlay:DECimals:ELECtric 0|1|2|3|4",new OnCommandEventHandler(SetCHElectricItemsDecimals)),
                  new SCommand("DISPlay:HOME?",new OnCommandEventHandler(QueryDisplayBackToHome)),
                  new SCommand("DISPlay:HOME",new OnCommandEventHandler(SetDisplayBackToHome)),

                new SCommand("DISPlay:THEMe?",new OnCommandEventHandler(GetSystemThemeName)),
                new SCommand("DISPlay:THEMe:ALLNames?",new OnCommandEventHandler(GetSystemThemesAllName)),
                new SCommand("DISPlay:THEMe <UnquoStr>[,<Boolean>]",new OnCommandEventHandler(SetSystemTheme)),

                #region 敲击验证码

                  new SCommand("DISPlay:ACLOud:CAPTcha 0|1,<UnquoStr>,<Numeric>",new OnCommandEventHandler(DisplayCaptcha)),
                #endregion

                #endregion

                #region 读取文件

                new SCommand("MMEMory:FREE[:ALL]?",new OnCommandEventHandler(QueryMMemoryFreeSize)),
                new SCommand("MMEMory:DISK:FREE? <QuoteStr>",new OnCommandEventHandler(QueryDiskFreeSize)),
                new SCommand("MMEMory:CATalog? [<QuoteStr>]",new OnCommandEventHandler(QueryMMemoryCatalog)),
                new SCommand("MMEMory:EXISt:FILE? <QuoteStr>",new OnCommandEventHandler(QueryFileIsExist)),
                new SCommand("MMEMory:EXISt:DIREctory? <QuoteStr>",new OnCommandEventHandler(QueryDirectoryIsExist)),
                new SCommand("MMEMory:DATA <QuoteStr>,<UnquoStr>,APPend|TRUNcate",new OnCommandEventHandler(WriteFile)),
                new SCommand("MMEMory:DATA? <QuoteStr>",new OnCommandEventHandler(ReadFile)),
                new SCommand("MMEMory:UNPAck <QuoteStr>,<QuoteStr>[,<QuoteStr>]",new OnCommandEventHandler(UnpackFile)),
                new SCommand("MMEMory:DELete <QuoteStr>",new OnCommandEventHandler(DeleteFile)),
                new SCommand("MMEMory:DELete:DIRectory <QuoteStr>[,<Boolean>]",new OnCommandEventHandler(DeleteDirectory)),
                new SCommand("MMEMory:VALue <QuoteStr>,<QuoteStr>",new OnCommandEventHandler(WriteToConfigFile)),
                new SCommand("MMEMory:VALue? <QuoteStr>,<QuoteStr>",new OnCommandEventHandler(ReadFromConfigFile)),
                 new SCommand("MMEMory:FILE <QuoteStr>,<UnquoStr>,<Numeric>",new OnCommandEventHandler(WriteFileWithCheck)),
                 new SCommand("MMEMory:CHECk? <QuoteStr>,MD5|CRC16",new OnCommandEventHandler(QueryFileMD5)),
                 new SCommand("MMEMory:USBDirectory?",new OnCommandEventHandler(QueryUsbDirectory)),


                #endregion

                #region 诊断相关
                //虚拟化置位
                 new SCommand("DIAGnostic:VirtualDiagnosis 0|1",new OnCommandEventHandler(SetVirtualDiagnosisState)),
                 
                 new SCommand("DIAGnostic:VirtualDiagnosisItemError 0|1,<QuoteStr>",new OnCommandEventHandler(SetVirtualDiagnosisItems)),

                 new SCommand("DIAGnostic:IDN?",new OnCommandEventHandler(GetSerialNumber)),
                 new SCommand("DIAGnostic:IDN <UnquoStr>",new OnCommandEventHandler(SetSerialNumber)),
                 new SCommand("DIAGnostic:MODel?",new OnCommandEventHandler(GetModel)),
                 new SCommand("DIAGnostic:MODel <UnquoStr>",new OnCommandEventHandler(SetModel)),

                 new SCommand("DIAGnostic:TAG?",new OnCommandEventHandler(GetTag)),
                 new SCommand("DIAGnostic:TAG <UnquoStr>",new OnCommandEventHandler(SetTag)),

                 new SCommand("DIAGnostic:NAMe?",new OnCommandEventHandler(GetName)),
                 new SCommand("DIAGnostic:NAMe <UnquoStr>",new OnCommandEventHandler(SetName)),

                 new SCommand("DIAGnostic:GUID?",new OnCommandEventHandler(GetGuid)),
                 new SCommand("DIAGnostic:GUID <UnquoStr>",new OnCommandEventHandler(SetGuid)),

                 new SCommand("DIAGnostic:HOST? <UnquoStr>",new OnCommandEventHandler(QueryHostFieldValue)),
                 new SCommand("DIAGnostic:HOST <UnquoStr>,<UnquoStr>",new OnCommandEventHandler(SetHostFieldValue)),

                 new SCommand("DIAGnostic:RANGe?",new OnCommandEventHandler(GetRange)),
                 new SCommand("DIAGnostic:RANGe <Numeric>,<Numeric>,<Numeric>|<QuoteStr>",new OnCommandEventHandler(SetRange)),

                 new SCommand("DIAGnostic:CONTroller:RANGe:TRANsfer?",new OnCommandEventHandler(GetControllerRangeTransfer)),
                 new SCommand("DIAGnostic:CONTroller:RANGe:TRANsfer <Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetControllerRangeTransfer)),

                 new SCommand("DIAGnostic:PROFile? <QuoteStr>,<UnquoStr>,<UnquoStr>",new OnCommandEventHandler(QueryProfileFieldValue)),
                 new SCommand("DIAGnostic:PROFile <QuoteStr>,<UnquoStr>,<UnquoStr>,<QuoteStr>",new OnCommandEventHandler(SetProfileFieldValue)),

                 new SCommand("DIAGnostic:VERSion[:PRODuct]? [ALL|<QuoteStr>]",new OnCommandEventHandler(QueryAppVersion)),

                 new SCommand("DIAGnostic:FEATures:ENABle? [0|1|2|3|4|5|ALL|HART|TASK|Electric|WLAN|BLE]",new OnCommandEventHandler(QueryFunctionEnable)),
                 new SCommand("DIAGnostic:FEATures:ENABle [0|1|2|3|4|5|ALL|HART|TASK|Electric|WLAN|BLE,]<Boolean>",new OnCommandEventHandler(SetFunctionEnable)),

                 new SCommand("DIAGnostic:SYSTem:UPDAte <QuoteStr>[,<UnquoStr>]",new OnCommandEventHandler(GotoUpdate)),
                 new SCommand("DIAGnostic:SYSTem:UPDAte?",new OnCommandEventHandler(GetToolingUpdateStatus)),

                 new SCommand("DIAGnostic:SYSTem:VPID?",new OnCommandEventHandler(GetSystemVidPid)),
                 new SCommand("DIAGnostic:SYSTem:VPID MICRosoft|TelveRia",new OnCommandEventHandler(SetSystemVidPid)),

                 new SCommand("DIAGnostic:SYSTem:RESTore Manufactor|User,<UnquoStr>[,0|1]",new OnCommandEventHandler(RestoreSystem)),

                 new SCommand("DIAGnostic:LiveDate:Run 0|1",new OnCommandEventHandler(SetLiveDataLogState)),
                 new SCommand("DIAGnostic:StatisticalTime?",new OnCommandEventHandler(GetStatisticsTime)),

                 new SCommand("DIAGnostic:SYSTem:INFOs:VOLTages?",new OnCommandEventHandler(GetSystemVoltages)),
                 new SCommand("DIAGnostic:SYSTem:INFOs:SCREen?",new OnCommandEventHandler(GetScreenPixels)),

                 #region logo设置

                 new SCommand("DIAGnostic:LOGO?",new OnCommandEventHandler(GetExistLogoImagesName)),
                 new SCommand("DIAGnostic:LOGO <UnquoStr>",new OnCommandEventHandler(SetLogo)),
                 new SCommand("DIAGnostic:LOGO:DELete <UnquoStr>",new OnCommandEventHandler(DeleteLogo)),
                 new SCommand("DIAGnostic:BLOGo <QuoteStr>",new OnCommandEventHandler(SetBootLogo)),
                 #endregion

                 new SCommand("DIAGnostic:LANGuage <UnquoStr>[,<Boolean>]",new OnCommandEventHandler(SetLanguage)),
                 new SCommand("DIAGnostic:LANGuage?",new OnCommandEventHandler(QueryLanguage)),

                 new SCommand("DIAGnostic:LANGuage:CONFig <QuoteStr>",new OnCommandEventHandler(SetLanguageStr)),
                 new SCommand("DIAGnostic:LANGuage:CONFig?",new OnCommandEventHandler(QueryLanguageStr)),

                 #region 系统重启
                    new SCommand("DIAGnostic:SYSTem:REBoot",new OnCommandEventHandler(SystemReboot)), 
                #endregion

                #region 校准到期后标志
                      //校准到期后标志设置
                  new  SCommand("DIAGnostic:DIAGnosis 0|1",new OnCommandEventHandler(DiagnosisEnable)),
                  new  SCommand("DIAGnostic:CalDueDate?",new OnCommandEventHandler(GetCalDueDate)),
                  new  SCommand("DIAGnostic:CalDueDate <Boolean>[,<Numeric>,<Numeric>,<Numeric>]",new OnCommandEventHandler(SetCalDueDate)),
                #endregion

                  #region 开机启动命令
                  new SCommand("DIAGnostic:SYSTem:LNKRun <QuoteStr>",new OnCommandEventHandler(ResetStartupProgram)),
                  #endregion
                #endregion

                #region 控温器及电学诊断接口

                new SCommand("SENSe:CONTrol:STATus:SEMiAuto <Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetSemiAutoStatus)),
                new SCommand("SENSe:CONTrol:STATus:MANual <Numeric>,<Numeric>,<Numeric>,<Numeric>",new OnCommandEventHandler(SetManualStatus)),
                new SCommand("MEASure:PV?",new OnCommandEventHandler(MeasurePV)),
                new SCommand("MEASure:SV?",new OnCommandEventHandler(MeasureSV)),
                new SCommand("SENSe:ELECtricity:TEST <Numeric>",new OnCommandEventHandler(SetTestMode)),

                new SCommand("SENSe:CONTrol:SEMiauto#(0,1)",new OnCommandEventHandler(SetControllerSemiAutoVisible)),

                new SCommand("DIAGnostic:CONTroller:RUNinfo? <Numeric>",new OnCommandEventHandler(GetControllerRunInfo)),

                new SCommand("DIAGnostic:CONTroller:POWer <Boolean>",new OnCommandEventHandler(SetControllerPowerEnable)),
                new SCommand("DIAGnostic:CONTroller:FRAM? B64|HEX,<Numeric>,<Numeric>",new OnCommandEventHandler(GetFeRAMData)),
                new SCommand("DIAGnostic:CONTroller:FRAM B64|HEX,<Numeric>,<QuoteStr>",new OnCommandEventHandler(SetFeRamData)),
                new SCommand("DIAGnostic:CONTroller:IDN?",new OnCommandEventHandler(GetControllerSN)),
                new SCommand("DIAGnostic:CONTroller:IDN <QuoteStr>",new OnCommandEventHandler(SetControllerSN)),

                new SCommand("DIAGnostic:CONTroller:TAG?",new OnCommandEventHandler(GetControllerTag)),
                new SCommand("DIAGnostic:CONTroller:TAG <QuoteStr>",new OnCommandEventHandler(SetControllerTag)),

                new SCommand("DIAGnostic:CONTroller:ROOMtemp?",new OnCommandEventHandler(GetRoomTemp)),
                new SCommand("DIAGnostic:CONTroller:COMParisonres? <UnquoStr>",new OnCommandEventHandler(GetComparisonRTD)),
                new SCommand("DIAGnostic:CONTroller:COMParisonres <UnquoStr>,<Numeric>",new OnCommandEventHandler(SetComparisonRTD)),
                new SCommand("DIAGnostic:CONTroller:SOFTcutdown <Boolean>",new OnCommandEventHandler(SetSoftCutDownEnable)),

                new SCommand("DIAGnostic:CONTroller:TEMP:STARt P1|P2",new OnCommandEventHandler(SetTempFieldCalPhaseStart)),
                new SCommand("DIAGnostic:CONTroller:TEMP:QUERy?",new OnCommandEventHandler(QueryTempFieldStageInfo)),
                new SCommand("DIAGnostic:CONTroller:TEMP:QDIFfdata?",new OnCommandEventHandler(QueryTempFieldPh1CaledData)),
                new SCommand("DIAGnostic:CONTroller:TEMP:CALData?",new OnCommandEventHandler(GetCurrentTempFieldCalData)),
                new SCommand("DIAGnostic:CONTroller:TEMP:CALSave",new OnCommandEventHandler(SaveTempFieldCalData)),
                new SCommand("DIAGnostic:CONTroller:TEMP:SDATa?",new OnCommandEventHandler(GetTempFieldShowData)),
                new SCommand("DIAGnostic:CONTroller:TEMP:RSETfacsetpoints <QuoteStr>,<QuoteStr>",new OnCommandEventHandler(ResetTempFieldFacCalSetpoints)),
                new SCommand("DIAGnostic:CONTroller:LOADer?",new OnCommandEventHandler(CheckControllerLoader)),
                new SCommand("DIAGnostic:CONTroller:TOPext?",new OnCommandEventHandler(GetTopExtControlEnable)),
                new SCommand("DIAGnostic:CONTroller:TOPext <Boolean>",new OnCommandEventHandler(SetTopExtControlEnable)),

                new SCommand("DIAGnostic:ELECtricity:POWer <Boolean>",new OnCommandEventHandler(SetElectricityPowerEnable)),
                new SCommand("DIAGnostic:ELECtricity:DEVicetype?",new OnCommandEventHandler(GetElectricityDeviceType)),

                new SCommand("DIAGnostic:ELECtricity:IDN?",new OnCommandEventHandler(GetElectricitySN)),
                new SCommand("DIAGnostic:ELECtricity:IDN <QuoteStr>",new OnCommandEventHandler(SetElectricitySN)),

                new SCommand("DIAGnostic:ELECtricity:TAG?",new OnCommandEventHandler(GetElectricityTag)),
                new SCommand("DIAGnostic:ELECtricity:TAG <QuoteStr>",new OnCommandEventHandler(SetElectricityTag)),

                new SCommand("DIAGnostic:ELECtricity:CRINfo?",new OnCommandEventHandler(GetElectricityCopyRightInfo)),
                new SCommand("DIAGnostic:ELECtricity:CRINfo <QuoteStr>",new OnCommandEventHandler(SetElectricityCopyRightInfo)),

                new SCommand("DIAGnostic:ELECtricity:MFRDate?",new OnCommandEventHandler(GetManufactureDate)),
                new SCommand("DIAGnostic:ELECtricity:MFRDate <UnquoStr>",new OnCommandEventHandler(SetManufactureDate)),

                new SCommand("DIAGnostic:ELECtricity:LFRDate?",new OnCommandEventHandler(GetProductionDate)),
                new SCommand("DIAGnostic:ELECtricity:LFRDate <UnquoStr>",new OnCommandEventHandler(SetProductionDate)),

                new SCommand("DIAGnostic:ELECtricity:POWerstatus?",new OnCommandEventHandler(GetElectricPowerStatus)),

                new SCommand("DIAGnostic:ElECtricity:CLS:STACtions#(1,2)",new OnCommandEventHandler(ClearElectricitySTActions)),

                new SCommand("DIAGnostic:ELECtricity:IDIagnosis <Numeric>",new OnCommandEventHandler(SetElectricItemDiagnosis)),
                new SCommand("DIAGnostic:ELECtricity:LOADer?",new OnCommandEventHandler(CheckElectricityLoader)),

                new SCommand("DIAGnostic:ELECtricity:CATegory?",new OnCommandEventHandler(GetElectricityCategory)),
                new SCommand("DIAGnostic:ELECtricity:CATegory <Numeric>",new OnCommandEventHandler(SetElectricityCategory)),

                new SCommand("DIAGnostic:MEMory?",new OnCommandEventHandler(GetSystemMemory)),
                new SCommand("DIAGnostic:CPU?",new OnCommandEventHandler(QueryCpuPercent)),
                new SCommand("DIAGnostic:WRITe? <Numeric>",new OnCommandEventHandler(WriteOutBuffers)),
                new SCommand("DIAGnostic:WRITe:CLEar",new OnCommandEventHandler(OutBufferClear)),

                new SCommand("DIAGnostic:FORWardform 0|1[,<QuoteStr>]",new OnCommandEventHandler(ShowForwardForm)),
                new SCommand("DIAGnostic:FORWardform?",new OnCommandEventHandler(QueryForwardForm)),
                new SCommand("DIAGnostic:FORWardform:VALue <Numeric>,<UnquoStr>",new OnCommandEventHandler(SetForwardFormValue)),
                new SCommand("DIAGnostic:LOCKforward 0|1",new OnCommandEventHandler(LockForwardForm)),

                new SCommand("DIAGnostic:CONTroller:COMMand <QuoteStr>",new OnCommandEventHandler(SendControllerCommand)),
                new SCommand("DIAGnostic:ElECtricity:COMMand <QuoteStr>",new OnCommandEventHandler(SendElectricityCommand)),

                //屏幕坏点和音频故障自检功能以及须受二校和特性校准
                new SCommand("DIAGnostic:SCREen:CHECker <Numeric>[,<Numeric>]",new OnCommandEventHandler(ScreenAndAudioCheckCommand)),
                //诊断认证
                new SCommand("DIAGnostic:AUTHoriaztion:ENABle <Boolean>",new OnCommandEventHandler(SetDiagnosticAuthorizationEnableState)),
                new SCommand("DIAGnostic:AUTHoriaztion:ENABle?",new OnCommandEventHandler(GetDiagnosticAuthorizationEnableState)),
                new SCommand("DIAGnostic:AUTHoriaztion:WRITe <UnquoStr>,<Numeric>,<QuoteStr>",new OnCommandEventHandler(SetDiagnosticAuthorization)),
                new SCommand("DIAGnostic:AUTHoriaztion:READ? <UnquoStr>,<Numeric>",new OnCommandEventHandler(GetDiagnosticAuthorization)),
                new SCommand("DIAGnostic:AUTHoriaztion:RESet <UnquoStr>,<Numeric>",new OnCommandEventHandler(ResetDiagnosticAuthorization)),
                #endregion

                #region 上传值

                  new SCommand("DATA:LIVe?",new OnCommandEventHandler(GetLiveData)),
                  new SCommand("DATA:LIVe:UPLoad <Boolean>[,<Numeric>]",new OnCommandEventHandler(SetUpLoadLiveData)),
                   new SCommand("DATA:DEViceinfo?",new OnCommandEventHandler(GetDeviceInfo)),
                #endregion

                #region 特殊工序调试用

                //某工序的调试用
                new SCommand("DIAGnostic:EXCeption:TEST:SET <Numeric>,<Boolean>",new OnCommandEventHandler(SetExceptionTestEnable)),
                new SCommand("DIAGnostic:DEHumidification:TEST:SKIP",new OnCommandEventHandler(SkipDehumidificationTest)),
                
                #endregion
            });
            // This assignment runs only after AddCommands returns. If registration throws, the
            // exception leaves the method before this line, the flag keeps its earlier value, and
            // none of the unit, status or callback setup below is done.
            applicationCommandsInitialized = true;

            #region 增加单位
            // Each UnitInfo ties a lower-case suffix to the voltage unit type and to "v" as its
            // base, with a scale factor. Neighbouring suffixes differ by a factor of 1000, from nv
            // at 0.000000001 through uv, mv and v up to kv at 1000. Read as multipliers to volts,
            // 3 mv gives 3 × 0.001 = 0.003 v and 2 kv gives 2 × 1000 = 2000 v. Because mv is
            // already bound to 0.001, the 1000000 factor needs its own suffix, mav. Any new suffix
            // must also avoid the ones already in this list.
            ScpiListener.Entity.AddUnits(new UnitInfo[]
            {
                  new UnitInfo( UnitType.VoltageUnit ,"nv" ,"v" ,0.000000001),
                  new UnitInfo( UnitType.VoltageUnit ,"uv" ,"v" ,0.000001 ),
                  new UnitInfo( UnitType.VoltageUnit ,"mv" ,"v" ,0.001 ),
                  new UnitInfo( UnitType.VoltageUnit ,"v" ,"v" ,1 ),
                  new UnitInfo( UnitType.VoltageUnit ,"kv" ,"v" ,1000 ),
                  new UnitInfo( UnitType.VoltageUnit ,"mav" ,"v" ,1000000 )//小写的mv 大写的MV表示 兆伏
            });
            #endregion

            // Caps the listener's error queue at 50 entries. This bounds how many errors can pile
            // up between reads through the SYSTem:ERRor[:NEXT]? query registered above with
            // QueryErrorMessage. A client that never drains the queue is limited to this many
            // stored entries, so a larger or smaller value changes how much error history survives
            // between polls.
            ScpiListener.Entity.MaxCountOfErrorQueue = 50;
            ScpiListener.Entity.StatusByteEnable = StatusByteEnableRegister.ErrorQueueInformationEnable
                | StatusByteEnableRegister.MessageQueueInformationEnable
                | StatusByteEnableRegister.QuestionableDataRegisterSummaryBitEnable
                | StatusByteEnableRegister.StandardEventStatusRegisterSummaryBitEnable
                | StatusByteEnableRegister.OperationStatusRegisterSummaryBitEnable;

            // Chooses which standard-event bits feed the standard-event summary in the status
            // byte: operation complete, device-dependent error, execution error, command error and
            // power-on. Event bits outside this mask can still be latched in the event register,
            // but they never raise the summary bit. A client polling only the status byte will
            // therefore not notice them.
            ScpiListener.Entity.StandardEventStatusEnable = StandardEventStatusEnableRegister.OperationComlete

                | StandardEventStatusEnableRegister.DeviceDependentError
                | StandardEventStatusEnableRegister.ExecutionError
                | StandardEventStatusEnableRegister.CommandError

                | StandardEventStatusEnableRegister.PowerOn;

            // Uses |= so that any bits already set in the standard event status register stay set,
            // and only the ServiceRequest bit is added. A plain assignment here would wipe out
            // bits that were latched before this method ran.
            ScpiListener.Entity.StandardEventStatus |= StandardEventStatusRegister.ServiceRequest;

            ScpiListener.Entity.QuestionableDataStatusEnable = QuestionableDataStatusEnableRegister.SetPointUnstableStatusBit
                | QuestionableDataStatusEnableRegister.ControlTemperaturorCommunicationErrorStatusBit
                | QuestionableDataStatusEnableRegister.ElectricsCommunicationErrorStatusBit;

            // Only the controller-is-setting condition is enabled in the operation status
            // register. This is therefore the only operation event that can set the operation
            // summary bit enabled in the status byte. Other operation flags change nothing at the
            // status-byte level until they are ORed in here.
            ScpiListener.Entity.OperationStatusEnable = OperationStatusEnableRegister.ControllerIsSettingStatus;

            // Routes the listener's informational log output to LogHelper.WriteInfo as a method
            // group. The listener calls the shared log helper directly instead of keeping its own
            // log, so WriteInfo's signature must stay compatible with the LogInfo delegate type.
            ScpiListener.Entity.LogInfo = LogHelper.WriteInfo;
            // Error messages go through a separate delegate, LogHelper.WriteError. This keeps
            // listener errors apart from the informational entries hooked up on the line above,
            // and WriteError's signature must likewise match LogError.
            ScpiListener.Entity.LogError = LogHelper.WriteError;
            // Hooks ProcessForwardTemperatureModuleCommand, a static method of this class, into
            // the listener as its command-processing callback. This is a plain assignment, so any
            // handler set earlier on the listener is replaced. It is separate from the table
            // entries: DIAGnostic:CONTroller:COMMand is still dispatched to SendControllerCommand
            // through the pattern match.
            ScpiListener.Entity.ProcessCommandHandle = ProcessForwardTemperatureModuleCommand;
            // Sets BeepError as the listener's beep callback and completes the setup. Like the
            // other callbacks, it overwrites any earlier value, so after this method the
            // listener's behaviour depends only on the handlers assigned here.
            ScpiListener.Entity.BeepAction = BeepError;
        }
    }
}
