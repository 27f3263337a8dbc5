using System;
using System.Collections.Generic;
using SYLAVIO.Core;
using SYLAVIO.Core.ControllerCalibration;
using SYLAVIO.Module.Controller;
using SelreFen.Application.Core;
using Stubs.Devices;

namespace SYLAVIO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// The automatic temperature-field calibration: it controls to each set point in turn
    /// (Controller.TempFieldCalSetpoints), waits until the reading has settled and notes the internal
    /// and the external reference there. Phase 1 gives the new tables, phase 2 checks them; saving
    /// writes them to the controller as the factory's and keeps them as the factory record.
    /// </summary>
    public static class TempFieldCalibrationMgr
    {
        private class Point
        {
            public float SetPoint, IntRef, IntRaw, ExtRef, Room, Mains, Kh, Kl;
        }

        private static readonly object sync = new object();
        private static List<Point> run = new List<Point>();
        private static List<Point> phaseOne;
        private static float[] setpoints = new float[0];

        public static TempFieldCalPhase Phase { get; private set; }

        public static TempFieldCalStatus Status { get; private set; }

        /// <summary>
        /// The index of the set point being measured.
        /// </summary>
        public static int CalIndex { get; private set; }

        public static float CurrentSetpoint { get; private set; }

        /// <summary>
        /// Starts phase 1 or 2 (2 after a finished phase 1); -1 saves phase 1's tables. False while
        /// a phase runs, without an external reference, or with nothing to save.
        /// </summary>
        public static bool PhaseStart(int phase)
        {
            lock (sync)
            {
                if (phase == -1)
                    return Save();
                if ((phase != 1 && phase != 2) || Status == TempFieldCalStatus.Running || !ExternalReferenceChannel.Entity.IsOnline ||
                    (phase == 2 && phaseOne == null))
                    return false;
                Phase = (TempFieldCalPhase)phase;
                Status = TempFieldCalStatus.Running;
                if (phase == 1)
                    phaseOne = null;
                run = new List<Point>();
                setpoints = Controller.Entity.TempFieldCalSetpoints;
                CalIndex = 0;
            }
            Next();
            return true;
        }

        private static void Next()
        {
            float setpoint;
            lock (sync)
            {
                if (CalIndex >= setpoints.Length)
                {
                    Status = TempFieldCalStatus.Finished;
                    if (Phase == TempFieldCalPhase.PhaseOne)
                        phaseOne = run;
                    Controller.Entity.SetMeasure();
                    return;
                }
                setpoint = CurrentSetpoint = setpoints[CalIndex];
            }
            Controller.Entity.SetTargetValue(setpoint, Controller.Entity.MaxControlSpeed, 0, OnArrived, 1, 0.5, 0.02);
        }

        private static void OnArrived(double target, int delaySec)
        {
            Controller controller = Controller.Entity;
            TemperatureFieldCalibrationData field = null;
            Controller.Commands.GetTempFieldCalibration(ref field, CalibrationRole.Manufactor);
            lock (sync)
            {
                if (Status != TempFieldCalStatus.Running)
                    return;
                int near = Nearest(field, CurrentSetpoint);
                run.Add(new Point
                {
                    SetPoint = CurrentSetpoint,
                    IntRef = (float)controller.IntRefTemperature,
                    IntRaw = (float)controller.IntRefRawTemperature,
                    ExtRef = (float)controller.ExtRefTemperature,
                    Room = (float)controller.TemperatureUnit.ConvertFromCelsius(DeviceSimulator.Ambient),
                    Mains = (float)DeviceSimulator.MainsVoltage,
                    Kh = near < 0 ? 1 : field.Khs[near],
                    Kl = near < 0 ? 1 : field.Kls[near]
                });
                CalIndex++;
            }
            Next();
        }

        /// <summary>
        /// The point of the table nearest to the set point; -1 for none.
        /// </summary>
        private static int Nearest(TemperatureFieldCalibrationData field, float setpoint)
        {
            int near = -1;
            if (field != null)
                for (int i = 0; i < Math.Min(field.CalPointCount, Math.Min(field.Khs.Length, field.Kls.Length)); i++)
                    if (near < 0 || Math.Abs(field.CalPoints[i] - setpoint) < Math.Abs(field.CalPoints[near] - setpoint))
                        near = i;
            return near;
        }

        public static bool GetPhaseOneCaledData(out float[] setpoints, out float[] extRefs, out float[] khs, out float[] kls)
        {
            lock (sync)
            {
                List<Point> points = phaseOne ?? new List<Point>();
                setpoints = points.ConvertAll(p => p.SetPoint).ToArray();
                extRefs = points.ConvertAll(p => p.ExtRef).ToArray();
                khs = points.ConvertAll(p => p.Kh).ToArray();
                kls = points.ConvertAll(p => p.Kl).ToArray();
                return phaseOne != null;
            }
        }

        /// <summary>
        /// The tables of phase 1: the indication (the internal reference's raw reading to the
        /// external one at the calibration points) and the temperature field.
        /// </summary>
        public static bool GetCaledData(ref ControllerCalibrationData controllerData, ref TemperatureFieldCalibrationData tempFieldData)
        {
            lock (sync)
            {
                if (phaseOne == null || phaseOne.Count == 0)
                    return false;
                ushort unit = (ushort)Controller.Entity.TemperatureUnit.Id;
                List<Point> cal = new List<Point>();
                foreach (int index in Controller.Entity.TempFieldCalIndex)
                    if (index >= 0 && index < phaseOne.Count)
                        cal.Add(phaseOne[index]);
                controllerData = new ControllerCalibrationData(unit, cal.ConvertAll(p => p.IntRaw).ToArray(),
                    cal.ConvertAll(p => p.ExtRef).ToArray(), DateTimeEx.Now.Date);
                controllerData.Type = 0x46;
                tempFieldData = new TemperatureFieldCalibrationData(unit, Controller.Entity.InnerLRV, Controller.Entity.InnerURV,
                    phaseOne.ConvertAll(p => p.SetPoint).ToArray(), phaseOne.ConvertAll(p => p.ExtRef).ToArray(),
                    phaseOne.ConvertAll(p => p.Kh).ToArray(), phaseOne.ConvertAll(p => p.Kl).ToArray(), DateTimeEx.Now.Date);
                tempFieldData.Type = 0x46;
                tempFieldData.EnvironmentTemperature = phaseOne[0].Room;
                return true;
            }
        }

        /// <summary>
        /// What the last run measured so far.
        /// </summary>
        public static bool GetShowData(ref TemperatureFieldDataSave data)
        {
            lock (sync)
            {
                if (run.Count == 0)
                    return false;
                List<Point> points = run;
                data.SetPoints = points.ConvertAll(p => p.SetPoint).ToArray();
                data.SetDiffPoints = points.ConvertAll(p => p.IntRef - p.SetPoint).ToArray();
                data.ExtRefValues = points.ConvertAll(p => p.ExtRef).ToArray();
                data.MoveValues = new float[points.Count];
                for (int i = 1; i < points.Count; i++)
                    data.MoveValues[i] = points[i].ExtRef - points[i - 1].ExtRef;
                data.IntRefValues = points.ConvertAll(p => p.IntRef).ToArray();
                data.DiffTempValues = points.ConvertAll(p => p.ExtRef - p.IntRef).ToArray();
                data.TairTempValues = points.ConvertAll(p => p.Room).ToArray();
                data.OutHValues = points.ConvertAll(p => p.Kh).ToArray();
                data.OutLValues = points.ConvertAll(p => p.Kl).ToArray();
                data.OfValues = points.ConvertAll(p => p.IntRef - p.IntRaw).ToArray();
                data.UValues = points.ConvertAll(p => p.Mains).ToArray();
                data.IValues = new float[0];
                return true;
            }
        }

        /// <summary>
        /// Writes phase 1's tables to the controller as the factory's and keeps them as the
        /// factory record.
        /// </summary>
        private static bool Save()
        {
            ControllerCalibrationData indication = null;
            TemperatureFieldCalibrationData field = null;
            if (Status == TempFieldCalStatus.Running || !GetCaledData(ref indication, ref field) ||
                !Controller.Commands.SetSelfCalibration(indication, CalibrationRole.Manufactor) ||
                !Controller.Entity.SetAxialTempCorrectionAbsolute(field, CalibrationRole.Manufactor))
                return false;
            ControllerCalibrationSetting.UsedCalibrationRowid = 0;
            ControllerCalibrationSetting.UserCalibrated = false;
            TempCalibrationDataMgr.UpdateOtherCalDataInfo(new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.FieldTemperature,
                string.Empty, string.Empty, string.Empty, indication.Datagram, indication.Datagram, field.Datagram, DateTimeEx.Now.Date),
                CalibrationDataInfo.FactoryGuid);
            Status = TempFieldCalStatus.Saved;
            return true;
        }
    }
}
