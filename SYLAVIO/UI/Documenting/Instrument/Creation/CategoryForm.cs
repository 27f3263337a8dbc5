/*
 * Shows a scrollable list of fourteen instrument categories and, when one is tapped, builds that
 * category's creation form by reflection and shows it as a modal dialog. If that form returns OK,
 * the list keeps the instrument it produced and closes with OK. The constructor gives each list
 * item an image and a form Type, and the shared tap handler reads that Type back. A public static
 * overload maps an existing instrument's category to the same form types, with a localized title,
 * so the instrument can be reopened. Both paths build the form through a private reflective
 * factory, so each bound form type needs the same four-parameter constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Resources;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    public partial class CategoryForm : ucForm
    {
        #region Fields

        /// <summary>
        /// Written only by liItem_Click after a creation form returns OK. Nothing resets it, so a
        /// later OK replaces the earlier value.
        /// </summary>
        TInstrument _newInstrument = null;

        #endregion

        #region Properties

        /// <summary>
        /// Null until a creation form returns OK; stays null if the user cancels every form.
        /// </summary>
        public TInstrument NewInstrument
        {
            get { return _newInstrument; }
        }

        #endregion

        #region Constructors

        public CategoryForm()
        {
            // Must run first, because the list item fields are null until the designer code
            // creates them and the assignments below would throw a NullReferenceException.
            InitializeComponent();

            // Images and bindings for all items are assigned inside one suspended layout pass, so
            // the panel relayouts once.
            this.SuspendLayout();

            // Set head image
            this.liRTD.HeadImage = ImagesManager.RTD;
            this.liTC.HeadImage = ImagesManager.TC;
            this.liThermistor.HeadImage = ImagesManager.Thermistor;
            this.liTransmitter.HeadImage = ImagesManager.Transmitter;
            this.liSwitch.HeadImage = ImagesManager.Switch;

            this.liLiquidInGlassThermometer.HeadImage = ImagesManager.LiquidInGlassThermometer;
            this.liTemperatureController.HeadImage = ImagesManager.TemperatureController;
            this.liBimetallicThermometer.HeadImage = ImagesManager.BimetallicThermometer;
            this.liFilledSystemThermometer.HeadImage = ImagesManager.FilledSystemThermometer;
            this.liThermometersForTransformerWindings.HeadImage = ImagesManager.ThermometersForTransformerWindings;
            this.liSurfaceThermometer.HeadImage = ImagesManager.SurfaceThermometer;
            this.liDigitalThermometer.HeadImage = ImagesManager.DigitalThermometer;
            this.liDoubleContactSwitch.HeadImage = ImagesManager.DoubleContactSwitch;
            // The RTD dial gauge item reuses the RTD image.
            this.liRTDDialGauge.HeadImage = ImagesManager.RTD;



            // Bind form type
            this.liRTD.BindingObject = typeof(RTDForm);
            // Each item stores a Type rather than a form instance. liItem_Click builds a new form
            // from it on every tap, so no form outlives one dialog.
            this.liTC.BindingObject = typeof(TCForm);
            this.liThermistor.BindingObject = typeof(ThermistorForm);
            this.liTransmitter.BindingObject = typeof(TransmitterForm);
            this.liSwitch.BindingObject = typeof(SwitchForm);

            this.liLiquidInGlassThermometer.BindingObject = typeof(LiquidInGlassThermometerForm);
            this.liTemperatureController.BindingObject = typeof(TemperatureControllerForm);
            this.liBimetallicThermometer.BindingObject = typeof(BimetallicThermometerForm);
            this.liFilledSystemThermometer.BindingObject = typeof(FilledSystemThermometerForm);
            this.liThermometersForTransformerWindings.BindingObject = typeof(ThermometersForTransformerWindingsForm);
            this.liSurfaceThermometer.BindingObject = typeof(SurfaceThermometerForm);
            this.liDigitalThermometer.BindingObject = typeof(DigitalThermometerForm);
            this.liDoubleContactSwitch.BindingObject = typeof(DoubleContactSwitchForm);
            this.liRTDDialGauge.BindingObject = typeof(RTDDialGaugeForm);

            // Passing false ends the suspended pass without forcing an immediate layout of the
            // pending changes.
            this.ResumeLayout(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shared Tapped handler for all fourteen list items. The item's BindingObject must be a
        /// Type; a missing or non-Type binding does nothing.
        /// </summary>
        void liItem_Click(object sender, EventArgs e)
        {
            // Any sender that is not a ucListItem makes "as" return null, so the handler ignores
            // it instead of throwing.
            ucListItem item = sender as ucListItem;
            if (null != item)
            {
                // Example: tapping liTC yields typeof(TCForm) here, which leads to the call
                // TCForm(HeadText of liTC, null, CreationMode.New, "") through the private
                // factory.
                Type type = item.BindingObject as Type;
                if (null != type)
                {
                    // The visible item text becomes the form title, and no instrument is passed
                    // because a new one is being created.
                    InstrumentInfoForm form = CreateCreationForm(type, item.HeadText,
                        null, CreationMode.New, string.Empty);
                    if (null != form)
                    {
                        // The chosen instrument is stored, and this dialog closes, only when the
                        // creation form returns OK. Cancel leaves the selection screen open.
                        if (DialogResult.OK == form.ShowDialog())
                        {
                            // The instrument is read here, before the Dispose call below, while
                            // the form is still alive.
                            this._newInstrument = form.RefInstrument;
                            // Setting DialogResult on a modal form closes it; callers then read
                            // NewInstrument.
                            this.DialogResult = DialogResult.OK;
                        }
                        // Disposed on both paths because ShowDialog does not dispose the form it
                        // showed.
                        form.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the constructor is missing or the built object is not an
        /// InstrumentInfoForm; callers must check before showing it.
        /// </summary>
        static InstrumentInfoForm CreateCreationForm(Type formType, string title,
            TInstrument instrument, CreationMode mode, string taskName)
        {
            // The lookup matches only a public instance constructor taking exactly (string,
            // TInstrument, CreationMode, string) in that order. A form type without it yields null
            // rather than an exception, so every bound form type must declare this signature.
            ConstructorInfo constructor = formType.GetConstructor(
                    BindingFlags.Public | BindingFlags.Instance, null,
                    new Type[] 
                    { 
                        typeof(string), 
                        typeof(TInstrument),
                        typeof(CreationMode),
                        typeof(string)

                    }, null);
            // GetConstructor returns null when no constructor matches the four parameter types
            // exactly, so a form type with a different signature ends at the return below.
            if (null != constructor)
            {
                // The arguments must follow the parameter order above: title, instrument, mode,
                // task name. The "as" cast returns null when the constructed object is not an
                // InstrumentInfoForm.
                return constructor.Invoke(new object[] { title, instrument, mode, taskName }) as InstrumentInfoForm;
            }
            return null;
        }

        /// <summary>
        /// Opens an existing instrument in the form matching its category, titled with the
        /// localized category name. Returns null for a category outside the fourteen listed. The
        /// instrument must not be null, since its Category is read unguarded.
        /// </summary>
        public static InstrumentInfoForm CreateCreationForm(TInstrument instrument, CreationMode mode)
        {
            // Both start as null so that a category matched by no case falls to the default branch
            // and is caught by the guard after the switch.
            Type type = null;
            string titleKeyword = null;
            // Each case pairs a form type with a string key. The pairs must match the list item
            // bindings and LocalizableHeadTextKeyword values in the designer, so a new category
            // needs changes in both places.
            switch (instrument.Category)
            {
                case InstrumentCategory.CATEGORY_RTD: // 1
                    type = typeof(RTDForm);
                    titleKeyword = "DRADETO_Task_Instrument_RTD";
                    break;
                // Example: an instrument whose Category is CATEGORY_TC sets type to TCForm and the
                // key to the TC string. Below, the form is built as TCForm(localized TC title,
                // instrument, mode, instrument.Name).
                case InstrumentCategory.CATEGORY_TC: // 2
                    type = typeof(TCForm);
                    titleKeyword = "DRADETO_Task_Instrument_TC";
                    break;
                case InstrumentCategory.CATEGORY_THERMISTOR: // 3
                    type = typeof(ThermistorForm);
                    titleKeyword = "DRADETO_Task_Instrument_Thermistor";
                    break;
                case InstrumentCategory.CATEGORY_TRANSMITTER: // 4
                    type = typeof(TransmitterForm);
                    titleKeyword = "DRADETO_Task_Instrument_Transmitter";
                    break;
                case InstrumentCategory.CATEGORY_SWITCH: // 5
                    type = typeof(SwitchForm);
                    titleKeyword = "DRADETO_Task_Instrument_Switch";
                    break;
                case InstrumentCategory.CATEGORY_LIQUIDINGLASSTHERMOMETER: // 6
                    type = typeof(LiquidInGlassThermometerForm);
                    titleKeyword = "DRADETO_Task_Instrument_LiquidInGlassThermometer";
                    break;
                case InstrumentCategory.CATEGORY_TEMPERATURECONTROLLER: // 7
                    type = typeof(TemperatureControllerForm);
                    titleKeyword = "DRADETO_Task_Instrument_TemperatureController";
                    break;
                case InstrumentCategory.CATEGORY_BIMETALLICTHERMOMETER: // 8
                    type = typeof(BimetallicThermometerForm);
                    titleKeyword = "DRADETO_Task_Instrument_BimetallicThermometer";
                    break;
                case InstrumentCategory.CATEGORY_FILLEDSYSTEMTHERMOMETER: // 9
                    type = typeof(FilledSystemThermometerForm);
                    titleKeyword = "DRADETO_Task_Instrument_FilledSystemThermometer";
                    break;
                case InstrumentCategory.CATEGORY_THERMOMETERSFORTRANSFORMERWINDINGS: // 10
                    type = typeof(ThermometersForTransformerWindingsForm);
                    titleKeyword = "DRADETO_Task_Instrument_ThermometersForTransformerWindings";
                    break;
                case InstrumentCategory.CATEGORY_SURFACETHERMOMETER: // 11
                    type = typeof(SurfaceThermometerForm);
                    titleKeyword = "DRADETO_Task_Instrument_SurfaceThermometer";
                    break;
                case InstrumentCategory.CATEGORY_DIGITALTHERMOMETER: // 12
                    type = typeof(DigitalThermometerForm);
                    titleKeyword = "DRADETO_Task_Instrument_DigitalThermometer";
                    break;
                case InstrumentCategory.CATEGORY_DOUBLECONTACTSWITCH: // 13
                    type = typeof(DoubleContactSwitchForm);
                    titleKeyword = "DRADETO_Task_Instrument_DoubleContactSwitch";
                    break;
                case InstrumentCategory.CATEGORY_RTDDIALGAUGETHERMOMETER: // 14
                    type = typeof(RTDDialGaugeForm);
                    titleKeyword = "DRADETO_Task_Instrument_RTDDialGaugeThermometer";
                    break;
             
                // Any other Category value leaves type and titleKeyword both null, so the method
                // returns null instead of throwing.
                default:
                    break;
            }

            // Every case above sets both values together, so this test fails only after the
            // default branch.
            if (null != type && null != titleKeyword)
            {
                // The instrument's own Name is passed as the task name; new instruments from the
                // list get an empty string instead.
                InstrumentInfoForm form = CreateCreationForm(type, StringsManager.GetString(titleKeyword),
                    instrument, mode, instrument.Name);
                // The private factory returns null if the form type lacks the four-parameter
                // constructor or does not derive from InstrumentInfoForm.
                if(null != form)
                {
                    // Refresh reference of the instrument.
                    form.RefInstrument = instrument;
                    return form;
                }
            }
            return null; 
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes designer components before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components field starts as null, and InitializeComponent never assigns a
            // container to it, so this check keeps Dispose from dereferencing null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base form always gets its own cleanup.
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Places the title bar at the top, the toolbar at x 540, and the category panel at y 55
        /// with size 540 by 425, which fills the rest of the 640 by 480 client area. Each item is
        /// 60 pixels high and placed 60 pixels below the previous one, starting at y 5. For
        /// example, liRTD sits at 5, liTC at 65 and liRTDDialGauge at 785, so the list ends at 845.
        /// That exceeds the panel's 425-pixel height, and the panel's AutoScroll makes the list
        /// scrollable. Every item's Tapped event goes to liItem_Click. Each item's
        /// LocalizableHeadTextKeyword uses the same key as its case in the static
        /// CreateCreationForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.pnlCategory = new SYLAVIO.Windows.Forms.ucPanel();
            this.liRTDDialGauge = new SYLAVIO.Windows.Forms.ucListItem();
            this.liDoubleContactSwitch = new SYLAVIO.Windows.Forms.ucListItem();
            this.liDigitalThermometer = new SYLAVIO.Windows.Forms.ucListItem();
            this.liThermistor = new SYLAVIO.Windows.Forms.ucListItem();
            this.liSurfaceThermometer = new SYLAVIO.Windows.Forms.ucListItem();
            this.liThermometersForTransformerWindings = new SYLAVIO.Windows.Forms.ucListItem();
            this.liTransmitter = new SYLAVIO.Windows.Forms.ucListItem();
            this.liFilledSystemThermometer = new SYLAVIO.Windows.Forms.ucListItem();
            this.liBimetallicThermometer = new SYLAVIO.Windows.Forms.ucListItem();
            this.liTemperatureController = new SYLAVIO.Windows.Forms.ucListItem();
            this.liLiquidInGlassThermometer = new SYLAVIO.Windows.Forms.ucListItem();
            this.liSwitch = new SYLAVIO.Windows.Forms.ucListItem();
            this.liTC = new SYLAVIO.Windows.Forms.ucListItem();
            this.liRTD = new SYLAVIO.Windows.Forms.ucListItem();
            this.pnlCategory.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Instrument_New1";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "New\r\nSelect Task Category";
            // 
            // pnlCategory
            // 
            this.pnlCategory.AutoScroll = true;
            this.pnlCategory.Controls.Add(this.liRTDDialGauge);
            this.pnlCategory.Controls.Add(this.liDoubleContactSwitch);
            this.pnlCategory.Controls.Add(this.liDigitalThermometer);
            this.pnlCategory.Controls.Add(this.liThermistor);
            this.pnlCategory.Controls.Add(this.liSurfaceThermometer);
            this.pnlCategory.Controls.Add(this.liThermometersForTransformerWindings);
            this.pnlCategory.Controls.Add(this.liTransmitter);
            this.pnlCategory.Controls.Add(this.liFilledSystemThermometer);
            this.pnlCategory.Controls.Add(this.liBimetallicThermometer);
            this.pnlCategory.Controls.Add(this.liTemperatureController);
            this.pnlCategory.Controls.Add(this.liLiquidInGlassThermometer);
            this.pnlCategory.Controls.Add(this.liSwitch);
            this.pnlCategory.Controls.Add(this.liTC);
            this.pnlCategory.Controls.Add(this.liRTD);
            this.pnlCategory.Location = new System.Drawing.Point(0, 55);
            this.pnlCategory.Name = "pnlCategory";
            this.pnlCategory.Size = new System.Drawing.Size(540, 425);
            // 
            // liRTDDialGauge
            // 
            this.liRTDDialGauge.HeadImageVisible = true;
            this.liRTDDialGauge.HeadText = "RTD Dial Gauge";
            this.liRTDDialGauge.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_RTDDialGaugeThermometer";
            this.liRTDDialGauge.Location = new System.Drawing.Point(4, 785);
            this.liRTDDialGauge.Name = "liRTDDialGauge";
            this.liRTDDialGauge.Size = new System.Drawing.Size(530, 60);
            this.liRTDDialGauge.TabIndex = 16;
            this.liRTDDialGauge.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liDoubleContactSwitch
            // 
            this.liDoubleContactSwitch.HeadImageVisible = true;
            this.liDoubleContactSwitch.HeadText = "Double Contact Switch";
            this.liDoubleContactSwitch.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_DoubleContactSwitch";
            this.liDoubleContactSwitch.Location = new System.Drawing.Point(4, 725);
            this.liDoubleContactSwitch.Name = "liDoubleContactSwitch";
            this.liDoubleContactSwitch.Size = new System.Drawing.Size(530, 60);
            this.liDoubleContactSwitch.TabIndex = 16;
            this.liDoubleContactSwitch.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liDigitalThermometer
            // 
            this.liDigitalThermometer.HeadImageVisible = true;
            this.liDigitalThermometer.HeadText = "Digital Thermometer";
            this.liDigitalThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_DigitalThermometer";
            this.liDigitalThermometer.Location = new System.Drawing.Point(4, 665);
            this.liDigitalThermometer.Name = "liDigitalThermometer";
            this.liDigitalThermometer.Size = new System.Drawing.Size(530, 60);
            this.liDigitalThermometer.TabIndex = 15;
            this.liDigitalThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liThermistor
            // 
            this.liThermistor.HeadImageVisible = true;
            this.liThermistor.HeadText = "Thermistor";
            this.liThermistor.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Thermistor";
            this.liThermistor.Location = new System.Drawing.Point(4, 125);
            this.liThermistor.Name = "liThermistor";
            this.liThermistor.Size = new System.Drawing.Size(530, 60);
            this.liThermistor.TabIndex = 14;
            this.liThermistor.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liSurfaceThermometer
            // 
            this.liSurfaceThermometer.HeadImageVisible = true;
            this.liSurfaceThermometer.HeadText = "Surface Thermometer";
            this.liSurfaceThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_SurfaceThermometer";
            this.liSurfaceThermometer.Location = new System.Drawing.Point(4, 605);
            this.liSurfaceThermometer.Name = "liSurfaceThermometer";
            this.liSurfaceThermometer.Size = new System.Drawing.Size(530, 60);
            this.liSurfaceThermometer.TabIndex = 13;
            this.liSurfaceThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liThermometersForTransformerWindings
            // 
            this.liThermometersForTransformerWindings.HeadImageVisible = true;
            this.liThermometersForTransformerWindings.HeadText = "Thermometers For Transformer Windings";
            this.liThermometersForTransformerWindings.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_ThermometersForTransformerWindings";
            this.liThermometersForTransformerWindings.Location = new System.Drawing.Point(4, 545);
            this.liThermometersForTransformerWindings.Name = "liThermometersForTransformerWindings";
            this.liThermometersForTransformerWindings.Size = new System.Drawing.Size(530, 60);
            this.liThermometersForTransformerWindings.TabIndex = 12;
            this.liThermometersForTransformerWindings.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liTransmitter
            // 
            this.liTransmitter.HeadImageVisible = true;
            this.liTransmitter.HeadText = "Transmitter";
            this.liTransmitter.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Transmitter";
            this.liTransmitter.Location = new System.Drawing.Point(4, 185);
            this.liTransmitter.Name = "liTransmitter";
            this.liTransmitter.Size = new System.Drawing.Size(530, 60);
            this.liTransmitter.TabIndex = 11;
            this.liTransmitter.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liFilledSystemThermometer
            // 
            this.liFilledSystemThermometer.HeadImageVisible = true;
            this.liFilledSystemThermometer.HeadText = "Filled System Thermometer";
            this.liFilledSystemThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_FilledSystemThermometer";
            this.liFilledSystemThermometer.Location = new System.Drawing.Point(4, 485);
            this.liFilledSystemThermometer.Name = "liFilledSystemThermometer";
            this.liFilledSystemThermometer.Size = new System.Drawing.Size(530, 60);
            this.liFilledSystemThermometer.TabIndex = 10;
            this.liFilledSystemThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liBimetallicThermometer
            // 
            this.liBimetallicThermometer.HeadImageVisible = true;
            this.liBimetallicThermometer.HeadText = "Bimetallic Thermometer";
            this.liBimetallicThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_BimetallicThermometer";
            this.liBimetallicThermometer.Location = new System.Drawing.Point(4, 425);
            this.liBimetallicThermometer.Name = "liBimetallicThermometer";
            this.liBimetallicThermometer.Size = new System.Drawing.Size(530, 60);
            this.liBimetallicThermometer.TabIndex = 9;
            this.liBimetallicThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liTemperatureController
            // 
            this.liTemperatureController.HeadImageVisible = true;
            this.liTemperatureController.HeadText = "Temperature Controller";
            this.liTemperatureController.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_TemperatureController";
            this.liTemperatureController.Location = new System.Drawing.Point(4, 365);
            this.liTemperatureController.Name = "liTemperatureController";
            this.liTemperatureController.Size = new System.Drawing.Size(530, 60);
            this.liTemperatureController.TabIndex = 8;
            this.liTemperatureController.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liLiquidInGlassThermometer
            // 
            this.liLiquidInGlassThermometer.HeadImageVisible = true;
            this.liLiquidInGlassThermometer.HeadText = "Liquid in Glass Thermometer";
            this.liLiquidInGlassThermometer.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_LiquidInGlassThermometer";
            this.liLiquidInGlassThermometer.Location = new System.Drawing.Point(4, 305);
            this.liLiquidInGlassThermometer.Name = "liLiquidInGlassThermometer";
            this.liLiquidInGlassThermometer.Size = new System.Drawing.Size(530, 60);
            this.liLiquidInGlassThermometer.TabIndex = 7;
            this.liLiquidInGlassThermometer.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liSwitch
            // 
            this.liSwitch.HeadImageVisible = true;
            this.liSwitch.HeadText = "Switch";
            this.liSwitch.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Switch";
            this.liSwitch.Location = new System.Drawing.Point(4, 245);
            this.liSwitch.Name = "liSwitch";
            this.liSwitch.Size = new System.Drawing.Size(530, 60);
            this.liSwitch.TabIndex = 6;
            this.liSwitch.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liTC
            // 
            this.liTC.HeadImageVisible = true;
            this.liTC.HeadText = "TC";
            this.liTC.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_TC";
            this.liTC.Location = new System.Drawing.Point(4, 65);
            this.liTC.Name = "liTC";
            this.liTC.Size = new System.Drawing.Size(530, 60);
            this.liTC.TabIndex = 5;
            this.liTC.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // liRTD
            // 
            this.liRTD.HeadImageVisible = true;
            this.liRTD.HeadText = "RTD";
            this.liRTD.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_RTD";
            this.liRTD.Location = new System.Drawing.Point(4, 5);
            this.liRTD.Name = "liRTD";
            this.liRTD.Size = new System.Drawing.Size(530, 60);
            this.liRTD.TabIndex = 4;
            this.liRTD.Tapped += new System.EventHandler(this.liItem_Click);
            // 
            // CategoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlCategory);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CategoryForm";
            this.Text = "CategoryForm";
            this.pnlCategory.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucPanel pnlCategory;
        /// <summary>
        /// Each of these fourteen items needs two things to work: a BindingObject set in the
        /// constructor and a Tapped handler wired in InitializeComponent. Without the binding, a
        /// tap does nothing.
        /// </summary>
        private ucListItem liRTD;
        private ucListItem liDigitalThermometer;
        private ucListItem liThermistor;
        private ucListItem liSurfaceThermometer;
        private ucListItem liThermometersForTransformerWindings;
        private ucListItem liTransmitter;
        private ucListItem liFilledSystemThermometer;
        private ucListItem liBimetallicThermometer;
        private ucListItem liTemperatureController;
        private ucListItem liLiquidInGlassThermometer;
        private ucListItem liSwitch;
        private ucListItem liTC;
        private ucListItem liDoubleContactSwitch;
        private ucListItem liRTDDialGauge;

        private IContainer components = null;

        #endregion
    }
}
