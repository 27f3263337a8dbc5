using System;
using System.Globalization;
using SelreFen.Application.Core;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The remote temperature control: readings, target and status, the controller's set-up
    /// (stability, dwell, target tolerance, slew, set-point limits, measuring configuration, control
    /// parameters, time-out) and the manual and semi-automatic outputs. All act on Controller.Entity,
    /// which keeps the set-up in the host profile.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        // The limits of the set-up, in the controller's unit (bands), seconds and minutes.
        private const double MinControllerBand = 0.001, MaxControllerBand = 10;
        private const double MinStabilitySeconds = 1, MaxStabilitySeconds = 3600;
        private const double MaxControllerMinutes = 1440;

        #region 获取温度控制器温度值
        /// <summary>
        /// unit id,PV,target,status,PV stable (1/0),next stage's first set point.
        /// </summary>
        private static bool GetControlInfo(CommandInfo commandInfo)
        {
            if (ControllerOffline(commandInfo))
                return false;
            Controller controller = Controller.Entity;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}", controller.TemperatureUnit.Id,
                controller.PV, controller.TargetValue, controller.ControlStatus, controller.PVStabled ? 1 : 0, controller.NextTargetValue));
            return true;
        }

        /// <summary>
        /// PV,target,status.
        /// </summary>
        private static bool GetControlBriefInfo(CommandInfo commandInfo)
        {
            if (ControllerOffline(commandInfo))
                return false;
            Controller controller = Controller.Entity;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", controller.PV, controller.TargetValue, controller.ControlStatus));
            return true;
        }
        #endregion

        #region 控温
        /// <summary>
        /// Stops controlling; the controller only measures.
        /// </summary>
        private static bool SetMeasureStatus(CommandInfo commandInfo)
        {
            if (ControllerOffline(commandInfo))
                return false;
            Controller.Entity.SetMeasure();
            return true;
        }

        /// <summary>
        /// target,next stage's first set point[,go on to it (0|1),dwell minutes]: controls to the
        /// target; with 1 the controller moves on to the next set point once the target has been
        /// stable for the dwell minutes.
        /// </summary>
        private static bool SetTargetValue(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            Controller controller = Controller.Entity;
            if (ControllerOffline(commandInfo) || !ControllerInRange(commandInfo, values[0], controller.SetpointLower, controller.SetpointUpper)
                || !ControllerInRange(commandInfo, values[1], controller.SetpointLower, controller.SetpointUpper)
                || (!double.IsNaN(values[3]) && !ControllerInRange(commandInfo, values[3], 0, MaxControllerMinutes)) || !ControllerReading(commandInfo))
                return false;
            if (!double.IsNaN(values[3]))
                controller.SetDwellMinutes(values[3]);
            controller.ControlTo(values[0], values[1], values[2] == 1);
            return true;
        }

        /// <summary>
        /// value,unit id: controls to the value, which must lie within the set-point limits.
        /// </summary>
        private static bool SetTargetTemperature(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            Controller controller = Controller.Entity;
            TemperatureUnit unit = ControllerUnit(commandInfo, values[1]);
            if (ControllerOffline(commandInfo) || unit == null)
                return false;
            double target = Unit.Convert(values[0], unit, controller.TemperatureUnit);
            if (!ControllerInRange(commandInfo, target, controller.SetpointLower, controller.SetpointUpper) || !ControllerReading(commandInfo))
                return false;
            controller.SetTargetValue(target);
            return true;
        }

        private static bool GetTargetTemperature(CommandInfo commandInfo)
        {
            Controller controller = Controller.Entity;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", controller.TargetValue, controller.TemperatureUnit.Id));
            return true;
        }

        /// <summary>
        /// 0 measuring, 1 controlling, 2 stable at the target, 3 stable for the dwell time, 4 timed out,
        /// 5 manual, 6 semi-automatic.
        /// </summary>
        private static bool GetControllerStatus(CommandInfo commandInfo)
        {
            if (ControllerOffline(commandInfo))
                return false;
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.ControlStatus.ToString(CultureInfo.InvariantCulture));
            return true;
        }
        #endregion

        #region 查询控温器控制参数
        /// <summary>
        /// stability band,stability seconds,target tolerance,dwell minutes,set-point limits on (0|1),
        /// slew,slew limited (0|1),set-point low,set-point high,measuring configuration,unit id.
        /// </summary>
        private static bool GetControllerOptions(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            double[] limits = c.SetpointLimits;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}", c.StabilityBand, c.StabilitySeconds,
                c.ArrivedBand, c.DwellMinutes, c.SetpointLimitsEnabled ? 1 : 0, c.Slew, c.SlewRateLimited ? 1 : 0, limits[0], limits[1], c.MeasureConfig, c.TemperatureUnit.Id));
            return true;
        }

        /// <summary>
        /// The whole set-up in the order of OPTions? (the unit id last, by default the controller's);
        /// nothing is taken unless every value lies within its limits.
        /// </summary>
        private static bool SetControllerOptions(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            Controller c = Controller.Entity;
            TemperatureUnit unit = double.IsNaN(values[10]) ? c.TemperatureUnit : ControllerUnit(commandInfo, values[10]);
            if (unit == null)
                return false;
            double band = ControllerDifference(values[2], unit), slew = ControllerDifference(values[5], unit);
            double low = Unit.Convert(values[7], unit, c.TemperatureUnit), high = Unit.Convert(values[8], unit, c.TemperatureUnit);
            if (!ControllerInRange(commandInfo, values[0], MinControllerBand, MaxControllerBand) || !ControllerInRange(commandInfo, values[1], MinStabilitySeconds, MaxStabilitySeconds)
                || !ControllerInRange(commandInfo, band, MinControllerBand, MaxControllerBand) || !ControllerInRange(commandInfo, values[3], 0, MaxControllerMinutes)
                || !ControllerInRange(commandInfo, slew, c.MaxControlSpeed / 100, c.MaxControlSpeed) || !ControllerSetpointLimits(commandInfo, low, high)
                || !ControllerMeasureConfig(commandInfo, (int)values[9]))
                return false;
            c.SetStability(values[0], values[1]);
            c.SetArrivedBand(band);
            c.SetDwellMinutes(values[3]);
            c.SetSetpointLimits(values[4] == 1, low, high);
            c.SetSlew(slew, values[6] == 1);
            c.SetMeasureConfig((int)values[9]);
            return true;
        }

        /// <summary>
        /// band,seconds: the reading counts as stable when it stays within the band for the seconds.
        /// </summary>
        private static bool SetControllerStabilityTolerance(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            if (!ControllerInRange(commandInfo, values[0], MinControllerBand, MaxControllerBand) || !ControllerInRange(commandInfo, values[1], MinStabilitySeconds, MaxStabilitySeconds))
                return false;
            Controller.Entity.SetStability(values[0], values[1]);
            return true;
        }

        private static bool GetStabilityTolerance(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", Controller.Entity.StabilityBand, Controller.Entity.StabilitySeconds));
            return true;
        }

        private static bool GetStabilityToleranceLimit(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", MinControllerBand, MaxControllerBand, MinStabilitySeconds, MaxStabilitySeconds));
            return true;
        }

        private static bool GetDwellMinutes(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.DwellMinutes.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool SetDwellMinutes(CommandInfo commandInfo)
        {
            double minutes = ControllerNumbers(commandInfo)[0];
            if (!ControllerInRange(commandInfo, minutes, 0, MaxControllerMinutes))
                return false;
            Controller.Entity.SetDwellMinutes(minutes);
            return true;
        }

        /// <summary>
        /// band,unit id of the band around the target that counts as reached.
        /// </summary>
        private static bool GetTargetTolerance(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", Controller.Entity.ArrivedBand, Controller.Entity.TemperatureUnit.Id));
            return true;
        }

        private static bool SetTargetTolerance(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            TemperatureUnit unit = ControllerUnit(commandInfo, values[1]);
            if (unit == null || !ControllerInRange(commandInfo, ControllerDifference(values[0], unit), MinControllerBand, MaxControllerBand))
                return false;
            Controller.Entity.SetArrivedBand(ControllerDifference(values[0], unit));
            return true;
        }

        private static bool GetTargetToleranceLimit(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", MinControllerBand, MaxControllerBand));
            return true;
        }

        /// <summary>
        /// rate per minute,unit id: the ramp is limited to it from now on.
        /// </summary>
        private static bool SetControlSlew(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            TemperatureUnit unit = ControllerUnit(commandInfo, values[1]);
            double max = Controller.Entity.MaxControlSpeed;
            if (unit == null || !ControllerInRange(commandInfo, ControllerDifference(values[0], unit), max / 100, max))
                return false;
            Controller.Entity.SetSlew(ControllerDifference(values[0], unit), true);
            return true;
        }

        /// <summary>
        /// The ramp rate per minute the controller uses (the fastest while the slew is not limited),unit id.
        /// </summary>
        private static bool GetControlSlew(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", c.SlewRateLimited ? c.Slew : c.MaxControlSpeed, c.TemperatureUnit.Id));
            return true;
        }

        private static bool SetControlSlewPercent(CommandInfo commandInfo)
        {
            double percent = ControllerNumbers(commandInfo)[0];
            if (!ControllerInRange(commandInfo, percent, 1, 100))
                return false;
            Controller.Entity.SetSlew(Controller.Entity.MaxControlSpeed * percent / 100, true);
            return true;
        }

        private static bool GetControlSlewPercent(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            ScpiListener.Entity.WriteToOutBuffer(Math.Round((c.SlewRateLimited ? c.Slew : c.MaxControlSpeed) * 100 / c.MaxControlSpeed, 3).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool GetControlSlewLimits(CommandInfo commandInfo)
        {
            double max = Controller.Entity.MaxControlSpeed;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", max / 100, max));
            return true;
        }

        private static bool GetControlSlewPercentLimit(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer("1,100");
            return true;
        }

        /// <summary>
        /// The set points the controller takes: low,high (its range).
        /// </summary>
        private static bool GetControllerSetpointLimits(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1}", Controller.Entity.LRV, Controller.Entity.URV));
            return true;
        }

        /// <summary>
        /// lowest,highest temperature,fastest ramp per minute,unit id.
        /// </summary>
        private static bool GetControllerLimits(CommandInfo commandInfo)
        {
            Controller c = Controller.Entity;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", c.LRV, c.URV, c.MaxControlSpeed, c.TemperatureUnit.Id));
            return true;
        }

        /// <summary>
        /// on (1/0),low,high of the user's set-point limits.
        /// </summary>
        private static bool GetSetpointLimits(CommandInfo commandInfo)
        {
            double[] limits = Controller.Entity.SetpointLimits;
            ScpiListener.Entity.WriteToOutBuffer(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", Controller.Entity.SetpointLimitsEnabled ? 1 : 0, limits[0], limits[1]));
            return true;
        }

        private static bool SetSetpointLimits(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            if (!ControllerSetpointLimits(commandInfo, values[1], values[2]))
                return false;
            Controller.Entity.SetSetpointLimits(values[0] == 1, values[1], values[2]);
            return true;
        }

        /// <summary>
        /// 0 the internal reference, 1 the external probe, 2 the external probe when plugged in.
        /// </summary>
        private static bool GetControllerMeasureConfig(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.MeasureConfig.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private static bool SetControllerMeasureConfig(CommandInfo commandInfo)
        {
            int config = int.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture);
            if (!ControllerMeasureConfig(commandInfo, config))
                return false;
            Controller.Entity.SetMeasureConfig(config);
            return true;
        }

        /// <summary>
        /// heating P,I,D,cooling P,I,D,heating and cooling output limits (%).
        /// </summary>
        private static bool GetUnderlyingParams(CommandInfo commandInfo)
        {
            if (ControllerOffline(commandInfo))
                return false;
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", Array.ConvertAll(Controller.Entity.ControlParams, v => v.ToString(CultureInfo.InvariantCulture))));
            return true;
        }

        /// <summary>
        /// Gains and times may not be negative, output limits lie within 0..100 %.
        /// </summary>
        private static bool SetUnderlyingParams(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            if (ControllerOffline(commandInfo))
                return false;
            for (int i = 0; i < values.Length; i++)
            {
                if (!(values[i] >= 0 && values[i] <= (i < 6 ? double.MaxValue : 100)))
                {
                    AddMessageToErrorQueue(CustomError.Failed_to_configure_control_parameters, commandInfo);
                    return false;
                }
            }
            Controller.Entity.ControlParams = values;
            return true;
        }

        /// <summary>
        /// on (1/0),minutes,action (0 report it in the status, 1 stop controlling).
        /// </summary>
        private static bool GetControlTimeOutAction(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", Array.ConvertAll(Controller.Entity.TimeOut, v => v.ToString(CultureInfo.InvariantCulture))));
            return true;
        }

        private static bool SetControlTimeOutAction(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            bool choices = (values[0] == 0 || values[0] == 1) && (values[2] == 0 || values[2] == 1);
            if (!ControllerInRange(commandInfo, choices ? values[1] : double.NaN, 1, MaxControllerMinutes))
                return false;
            Controller.Entity.SetTimeOut(values[0] == 1, values[1], (int)values[2]);
            return true;
        }
        #endregion

        #region 控温器诊断接口
        /// <summary>
        /// target,output (% of the fastest ramp),fan (%).
        /// </summary>
        private static bool SetSemiAutoStatus(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            Controller c = Controller.Entity;
            if (ControllerOffline(commandInfo) || !ControllerInRange(commandInfo, values[0], c.SetpointLower, c.SetpointUpper)
                || !ControllerInRange(commandInfo, values[1], 1, 100) || !ControllerInRange(commandInfo, values[2], 0, 100))
                return false;
            c.SetSemiAuto(values[0], values[1], values[2]);
            return true;
        }

        /// <summary>
        /// heating (%),cooling (%),fan (%),minutes (0: until changed).
        /// </summary>
        private static bool SetManualStatus(CommandInfo commandInfo)
        {
            double[] values = ControllerNumbers(commandInfo);
            if (ControllerOffline(commandInfo) || !ControllerInRange(commandInfo, values[0], 0, 100) || !ControllerInRange(commandInfo, values[1], 0, 100)
                || !ControllerInRange(commandInfo, values[2], 0, 100) || !ControllerInRange(commandInfo, values[3], 0, MaxControllerMinutes))
                return false;
            Controller.Entity.SetManual(values[0], values[1], values[2], values[3]);
            return true;
        }

        /// <summary>
        /// SEMiauto1 shows the semi-automatic panel, SEMiauto0 hides it and ends a manual or
        /// semi-automatic output.
        /// </summary>
        private static bool SetControllerSemiAutoVisible(CommandInfo commandInfo)
        {
            Controller.Entity.SemiAutoVisible = commandInfo.NumericSuffix[0] == 1;
            return true;
        }
        #endregion

        #region 控温辅助
        /// <summary>
        /// The parameters as numbers (ON 1, OFF 0); NaN for an optional one not given or no finite number.
        /// </summary>
        private static double[] ControllerNumbers(CommandInfo commandInfo)
        {
            return Array.ConvertAll(commandInfo.ParamInfo, p =>
            {
                double value;
                if (p.Value == "ON" || p.Value == "OFF")
                    return p.Value == "ON" ? 1 : 0;
                return double.TryParse(p.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && !double.IsInfinity(value) ? value : double.NaN;
            });
        }

        /// <summary>
        /// 300 when the controller board does not answer.
        /// </summary>
        private static bool ControllerOffline(CommandInfo commandInfo)
        {
            if (Controller.Entity.IsOnline)
                return false;
            AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
            return true;
        }

        /// <summary>
        /// 240 when the controlled reading is missing (e.g. the external probe is unplugged).
        /// </summary>
        private static bool ControllerReading(CommandInfo commandInfo)
        {
            if (!double.IsNaN(Controller.Entity.PV))
                return true;
            AddMessageToErrorQueue(CustomError.Control_error, commandInfo);
            return false;
        }

        private static bool ControllerInRange(CommandInfo commandInfo, double value, double min, double max)
        {
            if (value >= min && value <= max)
                return true;
            AddMessageToErrorQueue(ExecutionError.data_out_of_range, commandInfo);
            return false;
        }

        /// <summary>
        /// The temperature unit of an id; 211 when there is none.
        /// </summary>
        private static TemperatureUnit ControllerUnit(CommandInfo commandInfo, double id)
        {
            TemperatureUnit unit = Unit.ParseText(id.ToString(CultureInfo.InvariantCulture)) as TemperatureUnit;
            if (unit == null)
                AddMessageToErrorQueue(CustomError.Is_not_qualified_temperature_unit, commandInfo);
            return unit;
        }

        /// <summary>
        /// A temperature difference (a band, a rate) in the unit, in the controller's unit (to 1e-9,
        /// without the noise of the conversion through Celsius).
        /// </summary>
        private static double ControllerDifference(double value, TemperatureUnit unit)
        {
            TemperatureUnit to = Controller.Entity.TemperatureUnit;
            return Math.Round(Unit.Convert(value, unit, to) - Unit.Convert(0, unit, to), 9);
        }

        /// <summary>
        /// Set-point limits lie within the controller's range, low below high.
        /// </summary>
        private static bool ControllerSetpointLimits(CommandInfo commandInfo, double low, double high)
        {
            return ControllerInRange(commandInfo, low, Controller.Entity.LRV, Controller.Entity.URV) && ControllerInRange(commandInfo, high, low, Controller.Entity.URV);
        }

        /// <summary>
        /// 0, 1 or 2; 1 only while the external probe is plugged in (240).
        /// </summary>
        private static bool ControllerMeasureConfig(CommandInfo commandInfo, int config)
        {
            if (!ControllerInRange(commandInfo, config, 0, 2))
                return false;
            if (config != 1 || ExternalReferenceChannel.Entity.IsOnline)
                return true;
            AddMessageToErrorQueue(CustomError.Control_error, commandInfo);
            return false;
        }
        #endregion
    }
}
