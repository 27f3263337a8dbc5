/*
 * Converts a temperature sensor's library record to and from two other forms: the data a smart
 * reference probe keeps, and the formula object that computes temperatures. GetSensorInfo and
 * GetSmartSensorInfo go in opposite directions for CVD and SPRT records. GetSensor builds the
 * formula from any record, whether it came from a probe or not. GetSmartSensorInfo and GetSensor
 * treat a unit id of 0 as degrees Celsius. Probe data always holds Celsius limits.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.PRTS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// The headers that sensor lists show before the names of the user sensors of each kind.
    /// </summary>
    public static class SensorInfosMgr
    {
        public static readonly string SmartCVDHead = "Smart CVD";
        public static readonly string CVDHead = "CVD";
        public static readonly string RTDHead = "RTD";
        public static readonly string NTCHead = "NTC";
        public static readonly string SmartSPRTHead = "Smart SPRT";
        public static readonly string SPRTHead = "SPRT";
    
        /// <summary>
        /// The library record of a smart probe's data (a read-only record; a CVD probe for
        /// SensorType 1, an SPRT otherwise), its id made from its name and serial number.
        /// </summary>
        public static TemperatureSensorInfo GetSensorInfo(SmartReferenceSensorInfo smart)
        {
            TemperatureSensorInfo info;
            // SensorType 1 marks a CVD probe, and every other value, not only 2, is read as an
            // SPRT. For the CVD record, eMin and eMax are not taken from the probe but fixed at 0
            // and 1e6.
            if (smart.SensorType == 1)
                info = new RTDCVDSensor { Type = SensorType.CVD, R0 = smart.R0_Rtp, A = smart.A, B = smart.B, C = smart.C, eMin = 0, eMax = 1e6 };
            else
                info = new SPRTSensor { Type = SensorType.SPRT, Rtp = smart.R0_Rtp, W660_323 = smart.W660_323, a = smart.A, b = smart.B, c = smart.C, d = smart.D, a4 = smart.A4, b4 = smart.B4, HRType = smart.HRType, LRType = smart.LRType };
            // The id is the MD5 hash of the name and serial number joined by a newline. The same
            // probe therefore always maps to the same Guid, across reads and across runs, and the
            // 16-byte hash fills the Guid exactly. Two probes with equal name and serial share one
            // id.
            using (MD5 md5 = MD5.Create())
                info.Id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(smart.Name + "\n" + smart.SN)));
            info.Name = smart.Name;
            info.SN = smart.SN;
            // The probe's limits are in Celsius, so the unit is set to match, and TMin and TMax
            // are copied without conversion.
            info.TemperatureUnitId = TemperatureUnit.C.Id;
            info.TMin = smart.TMin;
            info.TMax = smart.TMax;
            info.IsReadOnly = true;
            return info;
        }

        /// <summary>
        /// The data a smart probe keeps of a CVD or SPRT record.
        /// </summary>
        public static SmartReferenceSensorInfo GetSmartSensorInfo(TemperatureSensorInfo info)
        {
            SmartReferenceSensorInfo smart = new SmartReferenceSensorInfo { Name = info.Name, SN = info.SN };
            // A unit id of 0 falls back to Celsius. The id is turned into text and parsed back to
            // get the unit object. For example, a Fahrenheit record with TMin 32 gives smart.TMin
            // 0.
            int unitId = info.TemperatureUnitId == 0 ? TemperatureUnit.C.Id : info.TemperatureUnitId;
            TemperatureUnit unit = (TemperatureUnit)Unit.ParseText(unitId.ToString());
            // The limits are narrowed to float here, so the probe form may hold them less
            // precisely than the record.
            smart.TMin = (float)unit.ConvertToCelsius(info.TMin);
            smart.TMax = (float)unit.ConvertToCelsius(info.TMax);
            RTDCVDSensor cvd = info as RTDCVDSensor;
            SPRTSensor sprt = info as SPRTSensor;
            // Only CVD and SPRT records get coefficients. Any other kind of record comes back with
            // only name, serial and limits set, and SensorType left at its default.
            if (cvd != null)
            {
                smart.SensorType = 1;
                smart.R0_Rtp = cvd.R0;
                smart.A = cvd.A;
                smart.B = cvd.B;
                smart.C = cvd.C;
            }
            else if (sprt != null)
            {
                smart.SensorType = 2;
                smart.R0_Rtp = sprt.Rtp;
                smart.W660_323 = sprt.W660_323;
                smart.A = sprt.a;
                smart.B = sprt.b;
                smart.C = sprt.c;
                smart.D = sprt.d;
                smart.A4 = sprt.a4;
                smart.B4 = sprt.b4;
                // The SPRT range types are narrowed to single bytes for the probe.
                smart.HRType = (byte)sprt.HRType;
                smart.LRType = (byte)sprt.LRType;
            }
            return smart;
        }

        /// <summary>
        /// The formula of a library record (CVD, RTD on an official curve, SPRT), bound to the
        /// record; null for a kind without one here.
        /// </summary>
        public static TemperatureSensor GetSensor(TemperatureSensorInfo info)
        {
            TemperatureSensor sensor = null;
            // As in GetSmartSensorInfo, unit id 0 means Celsius. The record's Guid is passed to
            // the formula in string form as its id.
            int unitId = info.TemperatureUnitId == 0 ? TemperatureUnit.C.Id : info.TemperatureUnitId;
            string id = info.Id.ToString();
            RTDCVDSensor cvd = info as RTDCVDSensor;
            RTDSensor rtd = info as RTDSensor;
            SPRTSensor sprt = info as SPRTSensor;
            // The kinds are tried in the order CVD, RTD, SPRT, so a record that matches more than
            // one type gets the formula of the first.
            if (cvd != null)
                sensor = new CVDEquation(id, info.SN, info.Name, info.Name, unitId, cvd.R0, cvd.A, cvd.B, cvd.C, cvd.eMin, cvd.eMax, info.TMin, info.TMax);
            else if (rtd != null && RTD.GetRTDByOfficialName(rtd.BaseSensorName, true) != null)
                sensor = new RTD(RTD.GetRTDByOfficialName(rtd.BaseSensorName, true), rtd.R0, info.Name, id, info.SN, true);
            else if (sprt != null)
                sensor = new SPRT(id, info.SN, info.Name, info.Name, unitId, info.TMin, info.TMax, sprt.Rtp, sprt.W660_323,
                    sprt.a, sprt.b, sprt.c, sprt.d, sprt.a4, sprt.b4, (SPRT_LR_Type)sprt.LRType, (SPRT_HR_Type)sprt.HRType);
            // The serial number and the record itself are attached to the formula afterwards, so a
            // caller can get back from the formula to the record it was built from.
            if (sensor != null)
            {
                sensor.Sn = info.SN;
                sensor.BindingSensorInfo = info;
            }
            return sensor;
        }
    }
}
