/*
 * Lets the user pick one temperature sensor from tabbed, paged lists and returns the choice
 * through the Sensor property with an OK dialog result. The constructor either loads the built-in
 * thermocouple definitions into a single tab, or reads stored sensor records into RTD, SPRT, CVD
 * and thermistor tabs, building a calculation object from each record. Each list box pulls rows on
 * demand through a GetPageData callback over its own backing list. All list boxes share one draw
 * routine and one click handler. The sensorsType dictionary is filled while loading and supplies
 * the heading text and colour drawn beside each sensor name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SYLAVIO.Core.Components;
using SYLAVIO.Resources;
using SYLAVIO.Resources.Strings;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Core.Module;
using SelreFen.Formulae.Temperature;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature.PRTS;
using SYLAVIO.Core;
using SelreFen.Formulae.Temperature.SERIES;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;
using SelreFen.SensorLib;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.SensorLib.Enums;

namespace SYLAVIO.Apps.ThermalCalculator
{
    public class SensorSelectForm : ucForm
    {
        /// <summary>
        /// Holds the chosen sensor; it stays null until PageList_OnItemClicked stores a clicked row
        /// here.
        /// </summary>
        private TemperatureSensor _sensor = null;
        /// <summary>
        /// Heading colour for entries whose heading text is neither empty nor "TC".
        /// </summary>
        private static readonly Color HeadTextCustomColor  = Color.FromArgb(85, 111, 181);
        /// <summary>
        /// Heading colour for built-in thermocouples, and for entries whose heading text was empty
        /// and was replaced by RTDHead while drawing.
        /// </summary>
        private static readonly Color HeadTextIndustryColor = Color.FromArgb(90, 90, 90);
        private SYLAVIO.UI.Components.ucToolBar toolBar;
        /// <summary>
        /// All five list boxes are created with the form, but the constructor gives a parent tab
        /// and callbacks only to the ones for the chosen mode; the others stay unattached.
        /// </summary>
        private ucListBox lbTC = new ucListBox();
        private ucListBox lbRTD = new ucListBox();
        private ucListBox lbSPRT = new ucListBox();
        private ucListBox lbCVD = new ucListBox();
        private ucListBox lbThermistor = new ucListBox();
        /// <summary>
        /// Backing lists read by the matching GetPageData callbacks. Their counts are copied into
        /// TotalItemCount only in the constructor.
        /// </summary>
        private List<TC> sensorTCs = new List<TC>();
        private List<RTD> sensorRTDs = new List<RTD>();
        private List<TemperatureSensor> sensorSPRTs = new List<TemperatureSensor>();
        private List<CVDEquation> sensorCVDs = new List<CVDEquation>();
        private List<TemperatureSensor> sensorThermistors = new List<TemperatureSensor>();
        /// <summary>
        /// Maps each loaded sensor object to the heading text drawn before its name. It is filled
        /// in the same step that adds the sensor to its list, and Dictionary.Add throws if an equal
        /// key is already present.
        /// </summary>
        private Dictionary<TemperatureSensor, string> sensorsType = new Dictionary<TemperatureSensor, string>();
        private SYLAVIO.Windows.Forms.ucTabControl tabControl;
        private SYLAVIO.Windows.Forms.ucTabPage tpTCs;
        private SYLAVIO.Windows.Forms.ucTabPage tpRTDs;
        private SYLAVIO.Windows.Forms.ucTabPage tpSPRTs;
        private SYLAVIO.Windows.Forms.ucTabPage tpCVDs;
        private SYLAVIO.Windows.Forms.ucTabPage tpThermistor;

        /// <summary>
        /// isTCType chooses between the single thermocouple tab and the four stored-sensor tabs.
        /// InitializeComponent has to run first because it creates tabControl. The sensor lists
        /// must be loaded before TotalItemCount is set from their counts.
        /// </summary>
        public SensorSelectForm(bool isTCType)
        {
            this.InitializeComponent();

            if (isTCType)
            {
                this.GetTCSensors();

                // Every tab page sits at (1, 55) with size 538 x 425, and every list box fills it
                // from (5, 0), inside the 540 x 480 tab control built in InitializeComponent.
                this.tpTCs = new ucTabPage();
                this.tabControl.Controls.Add(this.tpTCs);
                this.tpTCs.LocalizableTitleKeyword = "";
                this.tpTCs.Location = new System.Drawing.Point(1, 55);
                this.tpTCs.Name = "tpTCs";
                this.tpTCs.Size = new System.Drawing.Size(538, 425);
                this.tpTCs.TitleText = StringsManager.GetString("DRADETO_Sensor_TC");

                this.lbTC.Location = new System.Drawing.Point(5, 0);
                this.lbTC.Size = new System.Drawing.Size(530, 425);
                this.lbTC.AutoScroll = true;
                this.lbTC.Parent = tpTCs;

                this.lbTC.TotalItemCount = this.sensorTCs.Count;
                // The list box asks for rows through GetData, draws them with the shared
                // PageList_OnDrawItem, and reports clicks to PageList_OnItemClicked, which ends
                // the dialog.
                this.lbTC.GetData = this.PageListTC_GetPageData;
                this.lbTC.DrawItem = this.PageList_OnDrawItem;
                this.lbTC.OnItemClicked = this.PageList_OnItemClicked;

                this.lbTC.Visible = true;
                this.lbTC.GetTailImage = this.GetTailImage;

                this.lbTC.Name = "lbTC";
            }
            else
            {
                this.GetSensors();

                this.tpRTDs = new ucTabPage();
                this.tpSPRTs = new ucTabPage();
                this.tpCVDs = new ucTabPage();
                this.tpThermistor = new ucTabPage();

                this.tabControl.Controls.Add(this.tpRTDs);
                this.tabControl.Controls.Add(this.tpSPRTs);
                this.tabControl.Controls.Add(this.tpCVDs);
                this.tabControl.Controls.Add(this.tpThermistor);

                // The four pages use the same placement and size as the thermocouple page, so
                // switching tabs does not move the list.
                this.tpRTDs.LocalizableTitleKeyword = "";
                this.tpRTDs.Location = new System.Drawing.Point(1, 55);
                this.tpRTDs.Name = "tpRTDs";
                this.tpRTDs.Size = new System.Drawing.Size(538, 425);
                this.tpRTDs.TitleText = StringsManager.GetString("DRADETO_Sensor_RTD");
                this.tpSPRTs.LocalizableTitleKeyword = "";
                this.tpSPRTs.Location = new System.Drawing.Point(1, 55);
                this.tpSPRTs.Name = "tpSPRTs";
                this.tpSPRTs.Size = new System.Drawing.Size(538, 425);
                this.tpSPRTs.TitleText = StringsManager.GetString("DRADETO_Sensor_SPRT");
                this.tpCVDs.LocalizableTitleKeyword = "";
                this.tpCVDs.Location = new System.Drawing.Point(1, 55);
                this.tpCVDs.Name = "tpCVDs";
                this.tpCVDs.Size = new System.Drawing.Size(538, 425);
                this.tpCVDs.TitleText = StringsManager.GetString("DRADETO_Sensor_CVD");
                this.tpThermistor.LocalizableTitleKeyword = "";
                this.tpThermistor.Location = new System.Drawing.Point(1, 55);
                this.tpThermistor.Name = "tpThermistor";
                this.tpThermistor.Size = new System.Drawing.Size(538, 425);
                this.tpThermistor.TitleText = StringsManager.GetString("DRADETO_Sensor_Thermistor");

                this.lbRTD.Location = new System.Drawing.Point(5, 0);
                this.lbRTD.Size = new System.Drawing.Size(530, 425);
                this.lbRTD.AutoScroll = true;
                this.lbRTD.Parent = tpRTDs;

                this.lbRTD.TotalItemCount = this.sensorRTDs.Count;
                this.lbRTD.GetData = this.PageListRTD_GetPageData;
                this.lbRTD.DrawItem = this.PageList_OnDrawItem;
                this.lbRTD.OnItemClicked = this.PageList_OnItemClicked;

                this.lbRTD.Visible = true;
                this.lbRTD.GetTailImage = this.GetTailImage;

                this.lbRTD.Name = "lbPRT";

                this.lbSPRT.Location = new System.Drawing.Point(5, 0);
                this.lbSPRT.Size = new System.Drawing.Size(530, 425);
                this.lbSPRT.AutoScroll = true;
                this.lbSPRT.Parent = tpSPRTs;

                this.lbSPRT.TotalItemCount = this.sensorSPRTs.Count;
                this.lbSPRT.GetData = this.PageListSPRT_GetPageData;
                this.lbSPRT.DrawItem = this.PageList_OnDrawItem;
                this.lbSPRT.OnItemClicked = this.PageList_OnItemClicked;

                this.lbSPRT.Visible = true;
                this.lbSPRT.GetTailImage = this.GetTailImage;

                this.lbSPRT.Name = "lbSPRT";

                this.lbCVD.Location = new System.Drawing.Point(5, 0);
                this.lbCVD.Size = new System.Drawing.Size(530, 425);
                this.lbCVD.AutoScroll = true;
                this.lbCVD.Parent = tpCVDs;

                this.lbCVD.TotalItemCount = this.sensorCVDs.Count;
                this.lbCVD.GetData = this.PageListCVD_GetPageData;
                this.lbCVD.DrawItem = this.PageList_OnDrawItem;
                this.lbCVD.OnItemClicked = this.PageList_OnItemClicked;

                this.lbCVD.Visible = true;
                this.lbCVD.GetTailImage = this.GetTailImage;

                this.lbCVD.Name = "lbCVD";

                this.lbThermistor.Location = new System.Drawing.Point(5, 0);
                this.lbThermistor.Size = new System.Drawing.Size(530, 425);
                this.lbThermistor.AutoScroll = true;
                this.lbThermistor.Parent = tpThermistor;

                this.lbThermistor.TotalItemCount = this.sensorThermistors.Count;
                this.lbThermistor.GetData = this.PageListThermistor_GetPageData;
                this.lbThermistor.DrawItem = this.PageList_OnDrawItem;
                this.lbThermistor.OnItemClicked = this.PageList_OnItemClicked;

                this.lbThermistor.Visible = true;
                this.lbThermistor.GetTailImage = this.GetTailImage;

                this.lbThermistor.Name = "lbThermistor";
            }
        }

        /// <summary>
        /// Reads the summary list of stored sensors, fetches each full record by Id, and builds the
        /// calculation object that matches its type. Every object is inserted at the front of its
        /// list, so each tab shows records in reverse of the order GetSensorInfo returned them:
        /// records A, B, C of one kind appear as C, B, A.
        /// </summary>
        private void GetSensors()
        {
            List<TemperatureSensorInfo> sensorInfos = TableUUTSensor.GetSensorInfo();

            foreach (TemperatureSensorInfo sensorInfo in sensorInfos)
            {
                if (sensorInfo.Type == SensorType.RTDCVD)
                {
                    RTDCVDSensor sensor = TableUUTSensor.GetSensor(sensorInfo.Id) as RTDCVDSensor;
                    {
                        var cvd = new CVDEquation(sensor.Id.ToString(), sensor.SN, sensor.Name,
                                                sensor.Name, sensor.TemperatureUnitId,
                                                sensor.R0, sensor.A, sensor.B, sensor.C,
                                                sensor.eMin, sensor.eMax, sensor.TMin, sensor.TMax);

                        sensorCVDs.Insert(0, cvd);
                        // Read-only records get the SmartCVDHead heading, and all others get
                        // CVDHead.
                        sensorsType.Add(cvd, sensor.IsReadOnly ? SensorInfosMgr.SmartCVDHead : SensorInfosMgr.CVDHead);
                    }
                }
                else if (sensorInfo.Type == SensorType.RTDCurve)
                {
                    RTDSensor sensor = TableUUTSensor.GetSensor(sensorInfo.Id) as RTDSensor;
                    {
                        // The base curve is looked up by the record's BaseSensorName and rebuilt
                        // with the record's own R0, name, id and serial number.
                        RTD rtd = new RTD(RTD.GetRTDByOfficialName(sensor.BaseSensorName, false), sensor.R0, sensor.Name, sensor.Id.ToString(), sensor.SN,true);

                        this.sensorRTDs.Insert(0, rtd);
                        this.sensorsType.Add(rtd, SensorInfosMgr.RTDHead);
                    }
                }
                else if (sensorInfo.Type == SensorType.ULNTCSL || sensorInfo.Type == SensorType.ULNTCIEC || sensorInfo.Type == SensorType.NTCCurve || sensorInfo.Type == SensorType.SteinhartHart2)
                {
                    // Thermistor records of four types enter this branch. The full record is
                    // fetched once and then cast to the concrete type that carries its
                    // coefficients. Only ULNTCSL and SteinhartHart2 records produce a list entry
                    // here; ULNTCIEC and NTCCurve records match neither check below and add
                    // nothing.
                    TemperatureSensorInfo sensor = TableUUTSensor.GetSensor(sensorInfo.Id);
                    if (sensor.Type == SensorType.ULNTCSL)
                    {
                        NTCSensor ntSensor = sensor as NTCSensor;
                        {
                            NTC ntc = new NTC(ntSensor.Id.ToString(), ntSensor.SN, sensor.Name,
                                            sensor.Name, sensor.TemperatureUnitId, ntSensor.TMin, ntSensor.TMax, ntSensor.Rn, ntSensor.Tn, ntSensor.B);
                            this.sensorThermistors.Insert(0, ntc);
                            // Both thermistor kinds share the thermistor tab and the NTCHead
                            // heading.
                            this.sensorsType.Add(ntc, SensorInfosMgr.NTCHead);
                        }
                    }
                    else if (sensorInfo.Type == SensorType.SteinhartHart2)
                    {
                        NTC_SH2Sensor sh2Sensor = sensor as NTC_SH2Sensor;
                        {
                            NTC_Steinhart_Hart2 sh2 = new NTC_Steinhart_Hart2(sh2Sensor.Id.ToString(), sh2Sensor.SN, sensor.Name,
                                                                              sensor.Name, sensor.TemperatureUnitId, sensor.TMin, sensor.TMax, sh2Sensor.a, sh2Sensor.b, sh2Sensor.c);
                            this.sensorThermistors.Insert(0, sh2);
                            this.sensorsType.Add(sh2, SensorInfosMgr.NTCHead);
                        }
                    }
                }
                else if (sensorInfo.Type == SensorType.WZPRTS)
                {
                    SPRTSensor sprtSensor = TableUUTSensor.GetSensor(sensorInfo.Id) as SPRTSensor;
                    {
                        // LRType and HRType are stored as numbers and cast straight to
                        // SPRT_LR_Type and SPRT_HR_Type, so the stored values must follow those
                        // enums' numbering.
                        SPRT sprt =new SPRT(sprtSensor.Id.ToString(), sprtSensor.SN, sprtSensor.Name, sprtSensor.Name,
                                            sprtSensor.TemperatureUnitId, sprtSensor.TMin, sprtSensor.TMax,
                                            sprtSensor.Rtp, sprtSensor.W660_323, sprtSensor.a, sprtSensor.b, sprtSensor.c, sprtSensor.d,
                                            sprtSensor.a4, sprtSensor.b4, (SPRT_LR_Type)sprtSensor.LRType, (SPRT_HR_Type)sprtSensor.HRType);

                        this.sensorSPRTs.Insert(0, sprt);
                        // Read-only records get SmartSPRTHead, and all others get SPRTHead.
                        this.sensorsType.Add(sprt, sprtSensor.IsReadOnly ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SPRTHead);
                    }
                }
            }
        }
  
        /// <summary>
        /// Fills the thermocouple tab from the built-in TC.InnerTCs set in its own order, keeping
        /// only entries with IsTemperatureConvertible set. Each one gets the literal heading "TC",
        /// which PageList_OnDrawItem checks to choose the grey heading colour.
        /// </summary>
        private void GetTCSensors()
        {
            foreach (TC sensor in TC.InnerTCs)
            {
                if (sensor.IsTemperatureConvertible)
                {
                    sensorTCs.Add(sensor);
                    this.sensorsType.Add(sensor, "TC");
                }
            }
        }

        /// <summary>
        /// Returns the slice of rows the list box asks for and clips the last page to what remains.
        /// With 25 items, index 20 and count 10, index + count is 30 &gt; 25, so retLen is 5 and
        /// items 20 to 24 come back. The index must not exceed the item count, or retLen turns
        /// negative and GetRange throws ArgumentOutOfRangeException. The four GetPageData methods
        /// below work the same way on their own lists.
        /// </summary>
        List<object> PageListTC_GetPageData(int index, int count)
        {
            int len = sensorTCs.Count;
            var retLen = (index + count > len) ? (len - index) : count;
            return sensorTCs.GetRange(index, retLen).ConvertAll(x => (object)x);
        }

        List<object> PageListRTD_GetPageData(int index, int count)
        {
            int len = sensorRTDs.Count;
            var retLen = (index + count > len) ? (len - index) : count;
            return sensorRTDs.GetRange(index, retLen).ConvertAll(x => (object)x);
        }
        List<object> PageListSPRT_GetPageData(int index, int count)
        {
            int len = sensorSPRTs.Count;
            var retLen = (index + count > len) ? (len - index) : count;
            return sensorSPRTs.GetRange(index, retLen).ConvertAll(x => (object)x);
        }
        List<object> PageListCVD_GetPageData(int index, int count)
        {
            int len = sensorCVDs.Count;
            var retLen = (index + count > len) ? (len - index) : count;
            return sensorCVDs.GetRange(index, retLen).ConvertAll(x => (object)x);
        }

        List<object> PageListThermistor_GetPageData(int index, int count)
        {
            int len = sensorThermistors.Count;
            var retLen = (index + count > len) ? (len - index) : count;
            return sensorThermistors.GetRange(index, retLen).ConvertAll(x => (object)x);
        }

        /// <summary>
        /// Draws one row in two columns: first the heading from sensorsType in the row's own
        /// rectangle, then the sensor name in a rectangle that starts at a fixed x of 200 and uses
        /// the row's width and height.
        /// </summary>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {

            TemperatureSensor sensor = lbItem.BindingContext as TemperatureSensor;
            int xPos = lbItem.Rect.Left +0;
            int yPos = lbItem.Rect.Top;

            // Overwrites the left edge computed above, so the name column always begins at x = 200
            // rather than at an offset from the row's left edge.
            xPos =200;

            string strType;
            // If the sensor is missing from sensorsType, the indexer throws KeyNotFoundException.
            // The empty catch below swallows it, so the heading is skipped and only the name is
            // drawn.
            try
            {
                strType = this.sensorsType[sensor];
                Brush brush = null;

                // An empty heading is replaced by RTDHead and drawn grey, "TC" is also grey, and
                // any other heading uses the blue custom colour.
                if (string.IsNullOrEmpty(strType))
                {
                    strType = SensorInfosMgr.RTDHead;
					brush = new SolidBrush(HeadTextIndustryColor);
                }
				else if (strType == "TC")
				{
					brush = new SolidBrush(HeadTextIndustryColor);
				}
				else
				{
					brush = new SolidBrush(HeadTextCustomColor);
				}
				g.DrawString(strType, lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat); 
				// A new brush is created for each row, so it is released as soon as the heading is
				// drawn.
				brush.Dispose();
            }
            catch { }
            // The name uses the list box's own font and TextBrush, unlike the heading, which uses
            // a colour chosen per type.
            g.DrawString(sensor.Name, lbItem.TextFont, lbItem.TextBrush,new Rectangle(xPos,yPos,lbItem.Rect.Width,lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat); 
        }

        /// <summary>
        /// No row shows a trailing image, because this callback returns null for every item.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            return null;
        }

        /// <summary>
        /// Stores the clicked row's sensor and sets DialogResult to OK, which closes a form shown
        /// with ShowDialog and tells the caller that a choice was made. A row whose BindingContext
        /// is not a TemperatureSensor leaves Sensor null.
        /// </summary>
        private void PageList_OnItemClicked(LBItem lbItem)
        {
            TemperatureSensor sensor = lbItem.BindingContext as TemperatureSensor;
            this.Sensor = sensor;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's components container only during an explicit dispose, then
            // lets the base class dispose the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.tabControl = new SYLAVIO.Windows.Forms.ucTabControl();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // tabControl
            // 
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(540, 480);
            // 
            // SensorSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorSelectForm";
            this.Text = "SensorSelectForm";
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Result of the dialog, set by PageList_OnItemClicked; it is null if no row was clicked.
        /// </summary>
        public TemperatureSensor Sensor
        {
            get { return _sensor; }
            set { _sensor = value; }
        }
    }
}
