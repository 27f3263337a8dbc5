/*
 * Runs the create, copy and edit dialog for a switch instrument with two contacts, keeping one set
 * of private fields per contact. The constructor fills those fields from a
 * DoubleContactSwitchInstrument when one is passed in. Otherwise it fills them from a defaults
 * profile read as JSON from a file. It then rebuilds each contact's range from its resolution and
 * formats every item's tail text. Tap handlers open numeric, range or list editors, write the
 * accepted value back into the fields and reformat the affected texts. The bottom button checks
 * that both contacts' setpoints nest correctly, builds a new instrument from the fields, and
 * either edits the referenced instrument or adds the new one, also writing the defaults file for a
 * plain new record.
 */
using System;
using System.ComponentModel;
using SYLAVIO.UI.Documenting.Instrument.Profile;
using SYLAVIO.Windows.Forms;
using System.Windows.Forms;
using System.Drawing;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Tools;
using SYLAVIO.Documenting.Types;
using System.IO;
using Newtonsoft.Json;
using SelreFen.Conversion;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// The class is not partial, so TaskName, RefInstrument, the CreationMode property, toolBar,
    /// pnlInfo, btnDelete, the liName, liSN, liLocation, liNotes and liOwner items, and EditRange,
    /// GetInputRange, GetResolution and IsNameEmpty all come from InstrumentInfoForm or a class
    /// above it.
    /// </summary>
    public class DoubleContactSwitchForm : InstrumentInfoForm
    {
        /// <summary>
        /// These fields are the first contact's controls. The matching second-contact controls
        /// follow the same layout lower down the panel.
        /// </summary>
        private ucListOptionsItem liFirstSwitchType;
        /// <summary>
        /// Each first-contact item has a second-contact twin with the same localizable head text
        /// keyword. The two groups differ only in the fields they show and the handlers they call.
        /// </summary>
        private ucListItem liFirstSetpoint;
        private ucListItem liFirstPointRange;
        private ucListItem liFirstSetpointError;
        private ucListItem liFirstDeadband;
        private ucListItem liFirstSwitchCategory;
        private ucListItem liFirstSetpointRange;
        /// <summary>
        /// Section headings placed above each contact's group. The constructor makes them opaque,
        /// gives them the theme's title colors and sets their localized text.
        /// </summary>
        private ucLabel lblFirstSetpointItems;
        private ucLabel lblSecondSetPointItems;
        /// <summary>
        /// The liSecond items are wired only to the liSecond handlers, so an edit on the second
        /// contact never touches a first-contact field or text.
        /// </summary>
        private ucListItem liSecondRange;
        private ucListItem liSecondSetpointRange;
        private ucListItem liSecondSetpoint;
        private ucListItem liSecondSetpointError;
        private ucListOptionsItem liSecondSwitchType;
        private ucListItem liSecondSwitchCategory;
        private ucListItem liSecondDeadband;

        /// <summary>
        /// Releases the designer container only on an explicit dispose and only when it exists,
        /// then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Switch settings
        /// <summary>
        /// First contact's range. It is set in the constructor and replaced after every range edit
        /// and setpoint error edit, each time rebuilt with the current resolution so that its
        /// decimals follow that field.
        /// </summary>
        TRange range = null;
        /// <summary>
        /// Accuracy text is carried from the instrument or profile into the saved instrument and
        /// profile. No item on this form changes it.
        /// </summary>
        private string accuracy = string.Empty;

        /// <summary>
        /// Both constructor branches assign every field in this region, so these initial values are
        /// overwritten before any handler can read them.
        /// </summary>
        private SwitchType switchType = SwitchType.NO;
        /// <summary>
        /// The setpoint values are held in the unit of range. A unit change in liRange_Tapped
        /// converts firstSetpoint, setpointLower and setpointUpper, but not setpointError or the
        /// deadband.
        /// </summary>
        private double firstSetpoint = 0.0;
        private double setpointError = 0.0;
        /// <summary>
        /// After liDeadband_Tapped, deadbandMin &lt;= deadbandMax holds because that handler swaps
        /// a reversed pair. Values loaded from an instrument or profile are taken as given.
        /// </summary>
        private double deadbandMin = 0.0;
        private double deadbandMax = 0.0;
        /// <summary>
        /// At save time the setpoint must lie within setpointLower~setpointUpper, and that pair
        /// must lie within range.Lrv~range.Urv.
        /// </summary>
        private double setpointLower = 0.0;
        private double setpointUpper = 0.0;
        /// <summary>
        /// Holds the enum value itself. The category dialog maps its list index onto this by adding
        /// the numeric value of RTD3.
        /// </summary>
        private SYLAVIO.Module.Electric.Enums.SwitchCategory switchCategory = SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD3;

        /// <summary>
        /// Passed into TRange whenever the range is rebuilt. It is set from the setpoint error
        /// through GetResolution, so it decides the decimals of every first-contact text.
        /// </summary>
        private double resolution = 1.0;

        /// <summary>
        /// Second-contact counterparts of the fields above. Only the liSecond handlers edit them,
        /// and they are saved alongside the first contact.
        /// </summary>
        private SwitchType secondSwitchType = SwitchType.NO;
        private double secondSetpoint = 0.0;
        private double secondSetpointError = 0.0;
        private double secondDeadbandMin = 0.0;
        private double secondDeadbandMax = 0.0;
        private double secondSetpointLower = 0.0;
        private double secondSetpointUpper = 0.0;
        private SYLAVIO.Module.Electric.Enums.SwitchCategory secondSwitchCategory = SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD3;
        private double secondResolution = 1.0;
        /// <summary>
        /// Second contact's range, rebuilt with secondResolution in the same places where range is
        /// rebuilt with resolution.
        /// </summary>
        TRange secondRange = null;
        #endregion

        /// <summary>
        /// Creates the sixteen contact controls, adds them to pnlInfo and sets their head texts,
        /// keywords, positions and handlers. Each SetChildIndex(x, 0) moves x to index 0, so the
        /// last call leaves liSecondDeadband first. The base items liName, liSN, liLocation,
        /// liNotes and liOwner are interleaved into that order. Rows are 55 pixels tall: the first
        /// group runs from y 310 to 640 under its label at 275, and the second from 730 to 1060
        /// under its label at 695. The switch type items list the NO keyword at index 0 and the NC
        /// keyword at index 1, and the handlers cast that index straight to SwitchType.
        /// </summary>
        void InitializeComponent()
        {
            liFirstSetpoint = new ucListItem();
            liFirstPointRange = new ucListItem();
            liFirstSetpointError = new ucListItem();
            liFirstDeadband = new ucListItem();
            liFirstSwitchType = new ucListOptionsItem();
            liFirstSetpointRange = new ucListItem();
            liFirstSwitchCategory = new ucListItem();
            lblFirstSetpointItems = new ucLabel();
            lblSecondSetPointItems = new ucLabel();
            liSecondRange = new ucListItem();
            liSecondSetpointRange = new ucListItem();
            liSecondSetpoint = new ucListItem();
            liSecondSetpointError = new ucListItem();
            liSecondSwitchType = new ucListOptionsItem();
            liSecondSwitchCategory = new ucListItem();
            liSecondDeadband = new ucListItem();
            toolBar.SuspendLayout();
            pnlInfo.SuspendLayout();
            SuspendLayout();
            // 
            // toolBar
            // 
            toolBar.Controls.SetChildIndex(btnDelete, 0);
            // 
            // pnlInfo
            // 
            pnlInfo.Controls.Add(liSecondDeadband);
            pnlInfo.Controls.Add(liSecondSwitchCategory);
            pnlInfo.Controls.Add(liFirstSwitchCategory);
            pnlInfo.Controls.Add(liSecondSwitchType);
            pnlInfo.Controls.Add(liSecondSetpointRange);
            pnlInfo.Controls.Add(liSecondSetpointError);
            pnlInfo.Controls.Add(liSecondSetpoint);
            pnlInfo.Controls.Add(lblSecondSetPointItems);
            pnlInfo.Controls.Add(liFirstSetpointRange);
            pnlInfo.Controls.Add(liFirstSwitchType);
            pnlInfo.Controls.Add(liSecondRange);
            pnlInfo.Controls.Add(liFirstSetpoint);
            pnlInfo.Controls.Add(liFirstPointRange);
            pnlInfo.Controls.Add(liFirstSetpointError);
            pnlInfo.Controls.Add(liFirstDeadband);
            pnlInfo.Controls.Add(lblFirstSetpointItems);
            pnlInfo.Controls.SetChildIndex(liName, 0);
            pnlInfo.Controls.SetChildIndex(liSN, 0);
            pnlInfo.Controls.SetChildIndex(liLocation, 0);
            pnlInfo.Controls.SetChildIndex(lblFirstSetpointItems, 0);
            pnlInfo.Controls.SetChildIndex(liNotes, 0);
            pnlInfo.Controls.SetChildIndex(liOwner, 0);
            pnlInfo.Controls.SetChildIndex(liFirstDeadband, 0);
            pnlInfo.Controls.SetChildIndex(liFirstSetpointError, 0);
            pnlInfo.Controls.SetChildIndex(liFirstPointRange, 0);
            pnlInfo.Controls.SetChildIndex(liFirstSetpoint, 0);
            pnlInfo.Controls.SetChildIndex(liSecondRange, 0);
            pnlInfo.Controls.SetChildIndex(liFirstSwitchType, 0);
            pnlInfo.Controls.SetChildIndex(liFirstSetpointRange, 0);
            pnlInfo.Controls.SetChildIndex(lblSecondSetPointItems, 0);
            pnlInfo.Controls.SetChildIndex(liSecondSetpoint, 0);
            pnlInfo.Controls.SetChildIndex(liSecondSetpointError, 0);
            pnlInfo.Controls.SetChildIndex(liSecondSetpointRange, 0);
            pnlInfo.Controls.SetChildIndex(liSecondSwitchType, 0);
            pnlInfo.Controls.SetChildIndex(liFirstSwitchCategory, 0);
            pnlInfo.Controls.SetChildIndex(liSecondSwitchCategory, 0);
            pnlInfo.Controls.SetChildIndex(liSecondDeadband, 0);
            // 
            // liFirstSetpoint
            // 
            liFirstSetpoint.HeadText = "Setpoint";
            liFirstSetpoint.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchSetpoint";
            liFirstSetpoint.Location = new Point(4, 365);
            liFirstSetpoint.Name = "liFirstSetpoint";
            liFirstSetpoint.TabIndex = 18;
            liFirstSetpoint.Size = new Size(530, 55);
            liFirstSetpoint.Tapped += new EventHandler(liFirstSetpoint_Tapped);
            // 
            // liFirstPointRange
            // 
            liFirstPointRange.HeadText = "Range";
            liFirstPointRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            liFirstPointRange.Location = new Point(4, 310);
            liFirstPointRange.Name = "liFirstPointRange";
            liFirstPointRange.TabIndex = 17;
            liFirstPointRange.Size = new Size(530, 55);
            liFirstPointRange.Tapped += new EventHandler(liRange_Tapped);
            // 
            // liFirstSetpointError
            // 
            liFirstSetpointError.HeadText = "Setpoint Error";
            liFirstSetpointError.LocalizableHeadTextKeyword = "DRADETO_Task_Switch_SetpointError";
            liFirstSetpointError.Location = new Point(4, 475);
            liFirstSetpointError.Name = "liFirstSetpointError";
            liFirstSetpointError.TabIndex = 20;
            liFirstSetpointError.Size = new Size(530, 55);
            liFirstSetpointError.Tapped += new EventHandler(liSetpointError_Tapped);
            // 
            // liFirstDeadband
            // 
            liFirstDeadband.HeadText = "Dead Band";
            liFirstDeadband.LocalizableHeadTextKeyword = "DRADETO_Task_Deadband";
            liFirstDeadband.Location = new Point(4, 640);
            liFirstDeadband.Name = "liFirstDeadband";
            liFirstDeadband.TabIndex = 19;
            liFirstDeadband.Size = new Size(530, 55);
            liFirstDeadband.Tapped += new EventHandler(liDeadband_Tapped);
            // 
            // liFirstSwitchType
            // 
            liFirstSwitchType.Border = true;
            liFirstSwitchType.HeadText = "Switch Type";
            liFirstSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
            liFirstSwitchType.LocalizableOptionsTextKeywords = new string[2] { "DRADETO_SwitchTypes_NO", "DRADETO_SwitchTypes_NC" };
            liFirstSwitchType.Location = new Point(4, 530);
            liFirstSwitchType.Name = "liFirstSwitchType";
            liFirstSwitchType.OptionsTexts = new string[2] { "", "" };
            liFirstSwitchType.Size = new Size(530, 55);
            liFirstSwitchType.TabIndex = 21;
            liFirstSwitchType.OnOptionsSelectedChanged += liSwitchType_OnOptionsSelectedChanged;
            // 
            // liFirstSetpointRange
            // 
            liFirstSetpointRange.HeadText = "Setpoint Range";
            liFirstSetpointRange.LocalizableHeadTextKeyword = "DRADETO_Task_SetpointRange";
            liFirstSetpointRange.Location = new Point(4, 420);
            liFirstSetpointRange.Name = "liFirstSetpointRange";
            liFirstSetpointRange.TabIndex = 22;
            liFirstSetpointRange.Size = new Size(530, 55);
            liFirstSetpointRange.Tapped += new EventHandler(liSetpointRange_Tapped);
            // 
            // liFirstSwitchCategory
            // 
            liFirstSwitchCategory.HeadText = "Switch Channel Type";
            liFirstSwitchCategory.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchCategory";
            liFirstSwitchCategory.Location = new Point(4, 585);
            liFirstSwitchCategory.Name = "liFirstSwitchCategory";
            liFirstSwitchCategory.TabIndex = 23;
            liFirstSwitchCategory.Size = new Size(530, 55);
            liFirstSwitchCategory.Tapped += new EventHandler(liSwitchCategory_Tapped);
            // 
            // lblFirstSetpointItems
            // 
            lblFirstSetpointItems.Alignment = Alignment.MiddleCenter;
            lblFirstSetpointItems.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
            lblFirstSetpointItems.Location = new Point(4, 275);
            lblFirstSetpointItems.Name = "lblFirstSetpointItems";
            lblFirstSetpointItems.TabIndex = 15;
            lblFirstSetpointItems.Size = new Size(530, 35);
            lblFirstSetpointItems.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblSecondSetPointItems
            // 
            lblSecondSetPointItems.Alignment = Alignment.MiddleCenter;
            lblSecondSetPointItems.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
            lblSecondSetPointItems.Location = new Point(4, 695);
            lblSecondSetPointItems.Name = "lblSecondSetPointItems";
            lblSecondSetPointItems.TabIndex = 14;
            lblSecondSetPointItems.Size = new Size(530, 35);
            lblSecondSetPointItems.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // liSecondRange
            // 
            liSecondRange.HeadText = "Range";
            liSecondRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            liSecondRange.Location = new Point(4, 730);
            liSecondRange.Name = "liSecondRange";
            liSecondRange.TabIndex = 17;
            liSecondRange.Size = new Size(530, 55);
            liSecondRange.Tapped += new EventHandler(liSecondRange_Tapped);
            // 
            // liSecondSetpointRange
            // 
            liSecondSetpointRange.HeadText = "Setpoint Range";
            liSecondSetpointRange.LocalizableHeadTextKeyword = "DRADETO_Task_SetpointRange";
            liSecondSetpointRange.Location = new Point(4, 840);
            liSecondSetpointRange.Name = "liSecondSetpointRange";
            liSecondSetpointRange.TabIndex = 22;
            liSecondSetpointRange.Size = new Size(530, 55);
            liSecondSetpointRange.Tapped += new EventHandler(liSecondSetpointRange_Tapped);
            // 
            // liSecondSetpoint
            // 
            liSecondSetpoint.HeadText = "Setpoint";
            liSecondSetpoint.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchSetpoint";
            liSecondSetpoint.Location = new Point(4, 785);
            liSecondSetpoint.Name = "liSecondSetpoint";
            liSecondSetpoint.TabIndex = 18;
            liSecondSetpoint.Size = new Size(530, 55);
            liSecondSetpoint.Tapped += new EventHandler(liSecondSetpoint_Tapped);
            // 
            // liSecondSetpointError
            // 
            liSecondSetpointError.LocalizableHeadTextKeyword = "DRADETO_Task_Switch_SetpointError";
            liSecondSetpointError.Location = new Point(4, 895);
            liSecondSetpointError.Name = "liSecondSetpointError";
            liSecondSetpointError.TabIndex = 20;
            liSecondSetpointError.Size = new Size(530, 55);
            liSecondSetpointError.Tapped += new EventHandler(liSecondSetpointError_Tapped);
            // 
            // liSecondSwitchType
            // 
            liSecondSwitchType.Border = true;
            liSecondSwitchType.HeadText = "Switch Type";
            liSecondSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
            liSecondSwitchType.LocalizableOptionsTextKeywords = new string[2] { "DRADETO_SwitchTypes_NO", "DRADETO_SwitchTypes_NC" };
            liSecondSwitchType.Location = new Point(4, 950);
            liSecondSwitchType.Name = "liSecondSwitchType";
            liSecondSwitchType.OptionsTexts = new string[2] { "", "" };
            liSecondSwitchType.Size = new Size(530, 55);
            liSecondSwitchType.TabIndex = 21;
            liSecondSwitchType.OnOptionsSelectedChanged += liSecondSwitchType_OnOptionsSelectedChanged;
            // 
            // liSecondSwitchCategory
            // 
            liSecondSwitchCategory.HeadText = "Switch Channel Type";
            liSecondSwitchCategory.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchCategory";
            liSecondSwitchCategory.Location = new Point(4, 1005);
            liSecondSwitchCategory.Name = "liSecondSwitchCategory";
            liSecondSwitchCategory.TabIndex = 23;
            liSecondSwitchCategory.Size = new Size(530, 55);
            liSecondSwitchCategory.Tapped += new EventHandler(liSecondSwitchCategory_Tapped);
            // 
            // liSecondDeadband
            // 
            liSecondDeadband.HeadText = "Dead Band";
            liSecondDeadband.LocalizableHeadTextKeyword = "DRADETO_Task_Deadband";
            liSecondDeadband.Location = new Point(4, 1060);
            liSecondDeadband.Name = "liSecondDeadband";
            liSecondDeadband.TabIndex = 20;
            liSecondDeadband.Size = new Size(530, 55);
            liSecondDeadband.Tapped += new EventHandler(liSecondDeadband_Tapped);
            // 
            // DoubleContactSwitchForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            Name = "DoubleContactSwitchForm";
            Text = "DoubleContactSwitchForm";
            toolBar.ResumeLayout(false);
            pnlInfo.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts as the built-in profile, so Profile is never null even when no defaults file
        /// exists.
        /// </summary>
        private DoubleContactSwitchProfile _Profile = new DoubleContactSwitchProfile();
        /// <summary>
        /// The constructor reads this for the defaults and the starting name. BottomButton_Click
        /// overwrites it field by field before serializing it back to the defaults file.
        /// </summary>
        public DoubleContactSwitchProfile Profile
        {
            get
            {
                return _Profile;
            }
            private set
            {
                // A null value is ignored, so a failed deserialize keeps the current profile
                // instead of clearing it.
                if (value != null) _Profile = value;
            }
        }

        /// <summary>
        /// oldName is read only in Copy mode, to derive the new name. InitializeComponent has to
        /// run first because every later step uses the controls it creates.
        /// </summary>
        public DoubleContactSwitchForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            InitializeComponent();

            // The chained assignments give both section labels the same opaque background and
            // title colors from the current theme.
            lblFirstSetpointItems.Transparent = lblSecondSetPointItems.Transparent = false;
            lblFirstSetpointItems.BackColor = lblSecondSetPointItems.BackColor = SYLAVIO.Resources.ThemesManager.Theme.LabelTitleBackColor;
            lblFirstSetpointItems.ForeColor = lblSecondSetPointItems.ForeColor = SYLAVIO.Resources.ThemesManager.Theme.LabelTitleForeColor;

            lblFirstSetpointItems.Text = StringsManager.GetString("DRADETO_Task_FirstContactPoint");
            lblSecondSetPointItems.Text = StringsManager.GetString("DRADETO_Task_SecondContactPoint");

            // The stored defaults replace the built-in profile only when the file exists and
            // deserializes to a profile. A null result is dropped by the Profile setter, so the
            // built-in defaults stay in place.
            if (File.Exists(DoubleContactSwitchProfile.FILEPATH))
            {
                // The reader is disposed at the end of the using block, so the file is closed
                // before a later save in BottomButton_Click opens it for writing.
                using (StreamReader reader = new StreamReader(DoubleContactSwitchProfile.FILEPATH))
                {
                    // The as-cast gives null when the deserialized object is not a
                    // DoubleContactSwitchProfile, and the Profile setter then ignores it.
                    var serializer = new JsonSerializer();
                    Profile = serializer.Deserialize(reader, typeof(DoubleContactSwitchProfile)) as DoubleContactSwitchProfile;
                }
            }

            // In edit modes the name and serial number items are switched to navigation style.
            // Copy derives a name from oldName, and a new record numbers on from the last name
            // saved in the profile.
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                // Without an instrument the name starts empty in an edit, so the later IsNameEmpty
                // check would apply at save time.
                TaskName = instrument != null ? instrument.Name : string.Empty;
                liName.ItemStyle = ListItemStyle.Navigation;
                liSN.ItemStyle = ListItemStyle.Navigation;
            }
            else if (CreationMode == CreationMode.Copy)
                TaskName = TaskHelper.GetCopyTaskName(oldName);
            else
                TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);

            // Layout stays suspended while the many tail texts below are set, and is resumed
            // without forcing a layout at the end of the constructor.
            this.SuspendLayout();

            // DialogResult.None keeps the bottom button from ending the dialog by itself.
            // BottomButton_Click sets DialogResult.OK only after a successful save, so a refused
            // save leaves the form open.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            liName.TailText = TaskName;
            // A DoubleContactSwitchInstrument supplies every value. Any other instrument, or null,
            // falls back to the profile, and the profile's range is built with Celsius as the
            // default unit when the stored unit id is not found.
            if (instrument != null && instrument is DoubleContactSwitchInstrument)
            {
                // The type test above guarantees this cast is not null.
                DoubleContactSwitchInstrument inst = instrument as DoubleContactSwitchInstrument;
                // Both ranges are taken as stored, then rebuilt with the loaded resolutions after
                // this branch.
                this.range = inst.InputInfo;
                this.secondRange = inst.SecondInputInfo;
                this.accuracy = inst.Accuracy;

                #region Flow For Instrument
                this.resolution = inst.Resolution;
                this.switchType = inst.SwitchType;
                this.firstSetpoint = inst.FirstSetpoint;
                this.setpointError = inst.SetpointError;
                this.deadbandMin = inst.DeadBandMin;
                this.deadbandMax = inst.DeadBandMax;
                this.setpointLower = inst.SetpointLower;
                this.setpointUpper = inst.SetpointUpper;
                this.switchCategory = inst.SwitchCatgory;

                this.secondSwitchType = inst.SecondSwitchType;
                this.secondSetpoint = inst.SecondSetpoint;
                this.secondSetpointError = inst.SecondSetpointError;
                this.secondDeadbandMin = inst.SecondDeadBandMin;
                this.secondDeadbandMax = inst.SecondDeadBandMax;
                this.secondSetpointLower = inst.SecondSetpointLower;
                this.secondSetpointUpper = inst.SecondSetpointUpper;
                this.secondSwitchCategory = inst.SecondSwitchCatgory;
                this.secondResolution = inst.SecondResolution;
                #endregion

                // These four items are filled only when a DoubleContactSwitchInstrument is given.
                // On the profile path they keep whatever the base form set.
                liSN.TailText = inst.SN;
                liLocation.TailText = inst.Location;
                liNotes.TailText = inst.Note;
                liOwner.TailText = inst.Owner;
            }
            else
            {
                // GetInputRange builds the first contact's range from the profile, and
                // GetSecondInputRange does the same from the profile's second-contact fields.
                this.range = GetInputRange(Profile, SelreFen.Application.Core.TemperatureUnit.C);
                this.secondRange = GetSecondInputRange(Profile, SelreFen.Application.Core.TemperatureUnit.C);
                this.accuracy = Profile.Accuracy;

                this.resolution = Profile.Resolution;
                this.switchType = Profile.SwitchType;
                this.firstSetpoint = Profile.FirstContactPoint;
                this.setpointError = Profile.SetpointError;
                this.deadbandMin = Profile.DeadBandMin;
                this.deadbandMax = Profile.DeadBandMax;
                this.setpointLower = Profile.SetpointLower;
                this.setpointUpper = Profile.SetpointUpper;
                this.switchCategory = Profile.SwitchCatgory;

                //2nd
                this.secondSwitchType = Profile.SecondSwitchType;
                // The profile's first setpoint is called FirstContactPoint while the second is
                // SecondSetpoint, and both map onto the matching setpoint fields here.
                this.secondSetpoint = Profile.SecondSetpoint;
                this.secondSetpointError = Profile.SecondSetpointError;
                this.secondDeadbandMin = Profile.SecondDeadBandMin;
                this.secondDeadbandMax = Profile.SecondDeadBandMax;
                this.secondSetpointLower = Profile.SecondSetpointLower;
                this.secondSetpointUpper = Profile.SecondSetpointUpper;
                this.secondSwitchCategory = Profile.SecondSwitchCatgory;
                this.secondResolution = Profile.SecondResolution;
            }

            // The resolution field is folded back into the range after loading, because a range
            // from the stored instrument or from the profile may carry a different resolution; the
            // decimals used by every tail text below come from this rebuilt range, so it must be
            // rebuilt before any text is formatted.
            this.range = new TRange(IOType.AO,
                   this.resolution,
                   range.Lrv,
                   range.Urv,
                   range.Unit);

            // Each value item shows the number in TailText and the range's unit in
            // TailAdditionalText. Every handler keeps that split.
            liFirstPointRange.TailAdditionalText = this.range.UnitText;
            liFirstPointRange.TailText = this.range.ToLowerUpperString();

            liFirstSetpoint.TailAdditionalText = this.range.UnitText;
            // The setpoint is shown with range.Decimals, which come from the range just rebuilt
            // with the resolution.
            liFirstSetpoint.TailText = TextConverter.Format(this.firstSetpoint, this.range.Decimals, false);

            liFirstSetpointRange.TailAdditionalText = this.range.UnitText;
            // Each end of the setpoint range uses the decimals of its own range end, Lrv or Urv,
            // rather than range.Decimals.
            liFirstSetpointRange.TailText =
                string.Format("({0} ~ {1})",
                TextConverter.Format(this.setpointLower, this.range.Lrv.Decimals, false),
                TextConverter.Format(this.setpointUpper, this.range.Urv.Decimals, false));

            // The enum value is used directly as the option index, so 0 selects the first option
            // keyword and 1 the second.
            liFirstSwitchType.SelectedIndex = (int)this.switchType;
            // The category's description string is passed through StringsManager to get the text
            // shown in the item.
            liFirstSwitchCategory.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(this.switchCategory));

            // The deadband is shown in parentheses as min~max with no spaces, unlike the setpoint
            // range, which puts spaces around the tilde.
            liFirstDeadband.TailAdditionalText = this.range.UnitText;
            liFirstDeadband.TailText =
                string.Format("({0}~{1})",
                TextConverter.Format(deadbandMin, range.Decimals, false),
                TextConverter.Format(deadbandMax, range.Decimals, false));

            liFirstSetpointError.TailAdditionalText = this.range.UnitText;
            liFirstSetpointError.TailText = TextConverter.Format(this.setpointError, this.range.Decimals, false);

            // Same rebuild for the second contact, using secondResolution, so that its decimals
            // drive the second contact's tail texts independently of the first contact.
            this.secondRange = new TRange(IOType.AO,
                          this.secondResolution,
                          secondRange.Lrv,
                          secondRange.Urv,
                          secondRange.Unit);

            // Same formatting as the first group, each value now taken from the second-contact
            // fields and secondRange.
            liSecondRange.TailAdditionalText = this.secondRange.UnitText;
            liSecondRange.TailText = this.secondRange.ToLowerUpperString();

            liSecondSetpoint.TailAdditionalText = this.secondRange.UnitText;
            liSecondSetpoint.TailText = TextConverter.Format(this.secondSetpoint, this.secondRange.Decimals, false);

            liSecondSetpointRange.TailAdditionalText = this.secondRange.UnitText;
            liSecondSetpointRange.TailText =
                string.Format("({0} ~ {1})",
                TextConverter.Format(this.secondSetpointLower, this.secondRange.Lrv.Decimals, false),
                TextConverter.Format(this.secondSetpointUpper, this.secondRange.Urv.Decimals, false));

            // Same index mapping as the first switch type item: the enum value is the option
            // index.
            liSecondSwitchType.SelectedIndex = (int)this.secondSwitchType;
            liSecondSwitchCategory.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(this.secondSwitchCategory));

            liSecondDeadband.TailAdditionalText = this.secondRange.UnitText;
            liSecondDeadband.TailText =
                string.Format("({0}~{1})",
                TextConverter.Format(secondDeadbandMin, secondRange.Decimals, false),
                TextConverter.Format(secondDeadbandMax, secondRange.Decimals, false));

            liSecondSetpointError.TailAdditionalText = this.secondRange.UnitText;
            liSecondSetpointError.TailText = TextConverter.Format(this.secondSetpointError, this.secondRange.Decimals, false);
            
            // Matches SuspendLayout above; false skips an immediate layout pass.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The constructor binds this to the tool bar's bottom button. It validates, builds an
        /// instrument from the fields and then either edits or adds. DialogResult is set to OK only
        /// at the end, so each early return leaves the dialog open.
        /// </summary>
        void BottomButton_Click(object sender, EventArgs e)
        {
            // Save is refused when either contact breaks the nesting Lrv <= setpoint lower <=
            // setpoint <= setpoint upper <= Urv. For example, with range 0~100, a setpoint range
            // of 10~90 and a setpoint of 95, the dialog shows the out-of-range message and nothing
            // is created or updated. The second contact is checked the same way against its own
            // range.
            if (firstSetpoint > setpointUpper || firstSetpoint < setpointLower ||
                setpointLower < range.Lrv || setpointUpper > range.Urv ||
                secondSetpoint > secondSetpointUpper || secondSetpoint < secondSetpointLower ||
                secondSetpointUpper > secondRange.Urv || secondSetpointLower < secondRange.Lrv)
            {
                IMessageBox.Show(
                    StringsManager.GetString("DRADETO_Task_SetpointOutRange"),
                    StringsManager.GetString("DRADETO_Task_Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The range check runs before the name check, so a setpoint out of range is reported
            // first even when the name is also empty.
            if (IsNameEmpty()) return;

            // Both error records share the full-range segment method, the UC mode and
            // ErrorType.TypeError. They differ only in value and unit text.
            InstrumentCategory category = InstrumentCategory.DoubleContactSwitch;
            ErrorSegmentMethod method = ErrorSegmentMethod.FullRange;
            ErrorMode mode = ErrorMode.UC;

            // The error text reads '± ', the error in default number format, a space, then the
            // range's UnitText. An error of 0.5 gives '± 0.5 ' followed by the unit text. The same
            // one-element array is passed in both text positions.
            TErrorDataInfo firstPointError =
                new TErrorDataInfo(category, method, mode, null, new string[] { string.Format("± {0} {1}", this.setpointError, range.UnitText) }
                    , new string[] { string.Format("± {0} {1}", this.setpointError, range.UnitText) }, ErrorType.TypeError, null);

            // The second error uses secondRange's unit text, so the two contacts can carry
            // different units.
            TErrorDataInfo secondPointError =
                new TErrorDataInfo(category, method, mode, null, new string[] { string.Format("± {0} {1}", secondSetpointError, secondRange.UnitText) }
                    , new string[] { string.Format("± {0} {1}", secondSetpointError, secondRange.UnitText) }, ErrorType.TypeError, null);

            // The instrument is built before the mode check, so edit, copy and new all start from
            // the same fully populated object. The first contact's arguments come before the
            // second contact's, each group ending with its resolution.
            DoubleContactSwitchInstrument instrument = new DoubleContactSwitchInstrument(
                InstrumentCategory.DoubleContactSwitch,
                TaskName,
                liSN.TailText,
                liLocation.TailText,
                liOwner.TailText,
                liNotes.TailText,
                CreationFlag.Valid,
                this.range,
                accuracy,
                this.firstSetpoint,
                this.setpointError,
                firstPointError,
                this.switchType,
                this.setpointLower,
                this.setpointUpper,
                this.switchCategory,
                this.deadbandMin,
                this.deadbandMax,
                this.resolution,
                this.secondRange,
                this.secondSetpoint,
                this.secondSetpointError,
                secondPointError,
                this.secondSwitchType,
                this.secondSetpointLower,
                this.secondSetpointUpper,
                this.secondSwitchCategory,
                this.secondDeadbandMin,
                this.secondDeadbandMax,
                this.secondResolution);
            // In an edit, the existing instrument takes the new values and is then updated in
            // place. No new record is added and the defaults file is not touched.
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                if (RefInstrument != null)
                    RefInstrument.Edit(instrument);

                // The update is done through InstrumentManager in place of adding a new record.
                InstrumentManager.Update(RefInstrument);
            }
            else
            {
                // Only a plain new record writes the defaults file (both contacts); a copy or an
                // edit leaves it alone.
                if (CreationMode != CreationMode.Copy)
                {
                    // The saved name becomes the base that the constructor numbers on from for the
                    // next new record.
                    Profile.Name = TaskName;
                    // The range is stored as Lrv, Urv, digits and unit id, the same fields a range
                    // is rebuilt from when no instrument is given.
                    Profile.InputLRV = range.Lrv;
                    Profile.InputURV = range.Urv;
                    Profile.InputDigits = range.Digits;
                    Profile.InputUnitId = range.Unit.Id;
                    Profile.Accuracy = accuracy;
                    Profile.SwitchType = this.switchType;
                    Profile.FirstContactPoint = this.firstSetpoint;
                    Profile.SetpointError = this.setpointError;
                    Profile.DeadBandMin = this.deadbandMin;
                    Profile.DeadBandMax = this.deadbandMax;
                    Profile.SetpointLower = this.setpointLower;
                    Profile.SetpointUpper = this.setpointUpper;
                    Profile.SwitchCatgory = this.switchCategory;
                    Profile.Resolution = this.resolution;
                    Profile.SecondResolution = this.secondResolution;
                    // These four fields are exactly the ones GetSecondInputRange reads back: the
                    // limits, digits for the decimals, and a unit id that falls back to the
                    // default unit when not found.
                    Profile.SecondInputLRV = secondRange.Lrv;
                    Profile.SecondInputURV = secondRange.Urv;
                    Profile.SecondInputDigits = secondRange.Digits;
                    Profile.SecondInputUnitId = secondRange.Unit.Id;
                    Profile.SecondSwitchType = this.secondSwitchType;
                    Profile.SecondSetpoint = this.secondSetpoint;
                    Profile.SecondSetpointError = this.secondSetpointError;
                    Profile.SecondDeadBandMin = this.secondDeadbandMin;
                    Profile.SecondDeadBandMax = this.secondDeadbandMax;
                    Profile.SecondSetpointLower = this.secondSetpointLower;
                    Profile.SecondSetpointUpper = this.secondSetpointUpper;
                    Profile.SecondSwitchCatgory = this.secondSwitchCategory;

                    // The file is overwritten, not appended, so it always holds exactly one
                    // serialized profile. The constructor reads this same file back.
                    using (StreamWriter writer = new StreamWriter(DoubleContactSwitchProfile.FILEPATH, false))
                    {
                        // Written with a default JsonSerializer, the same way the constructor's
                        // default JsonSerializer reads it back.
                        var serializer = new JsonSerializer();
                        serializer.Serialize(writer, Profile);
                    }
                }

                // In both Copy and New modes the instrument is added as a new record and then kept
                // as RefInstrument.
                InstrumentManager.Add(instrument);
                RefInstrument = instrument;
            }
            // Set last, so OK is only seen after the instrument has been stored.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Wired to liFirstPointRange. EditRange gets the current range and the item's head text as
        /// a title, and whatever it returns is rebuilt with the resolution and shown, even when the
        /// limits did not change.
        /// </summary>
        void liRange_Tapped(object sender, EventArgs e)
        {
            // Only the unit's Id is compared below, so two Unit objects with the same Id count as
            // no change.
            SelreFen.Application.Core.Unit prevUnit = this.range.Unit;
            // The range editor may change the unit. The old unit is kept so that the setpoint
            // values can be converted into the new one below.
            this.range = EditRange(this.range, this.liFirstPointRange.HeadText);
            // The range is rebuilt with the current resolution, so the decimals chosen in the
            // setpoint error dialog survive a range edit.
            this.range = new TRange(IOType.AO,
                           this.resolution,
                           range.Lrv,
                           range.Urv,
                           range.Unit);

            // The range item is refreshed on every call, before the unit check, since the limits
            // may change even when the unit stays.
            liFirstPointRange.TailText = this.range.ToLowerUpperString();
            liFirstPointRange.TailAdditionalText = this.range.UnitText;

            // A unit change converts the setpoint and the setpoint range, but the deadband and the
            // setpoint error keep their numbers and only take the new unit text. A range edit that
            // keeps the unit leaves every value unchanged.
            if (prevUnit.Id != range.Unit.Id)
            {
                //update the tail texts of liFirstSetpoint,liFirstSetpointRange, liFirstDeadband
                this.firstSetpoint = SelreFen.Application.Core.Unit.Convert(this.firstSetpoint, prevUnit, range.Unit);
                // Both ends of the setpoint range are converted with the same pair of units as the
                // setpoint, so a setpoint that lay within them still does after the conversion.
                this.setpointLower = SelreFen.Application.Core.Unit.Convert(this.setpointLower, prevUnit, range.Unit);
                this.setpointUpper = SelreFen.Application.Core.Unit.Convert(this.setpointUpper, prevUnit, range.Unit);

                // Uses the new range's decimals, so the converted setpoint is shown with the new
                // range's precision.
                liFirstSetpoint.TailText = TextConverter.Format(firstSetpoint, range.Decimals);
                liFirstSetpoint.TailAdditionalText = range.UnitText;

                liFirstSetpointRange.TailAdditionalText = range.UnitText;
                liFirstSetpointRange.TailText = string.Format("({0} ~ {1})",
                    TextConverter.Format(setpointLower, range.Lrv.Decimals, false),
                    TextConverter.Format(setpointUpper, range.Urv.Decimals, false));

                liFirstSetpointError.TailAdditionalText = range.UnitText;
                // The deadband numbers stay the same but are reformatted with the new range's
                // decimals, and the unit text follows.
                liFirstDeadband.TailText =
                    string.Format("({0}~{1})",
                    TextConverter.Format(deadbandMin, range.Decimals, false),
                    TextConverter.Format(deadbandMax, range.Decimals, false));

                liFirstDeadband.TailAdditionalText = range.UnitText;
            }
        }

        /// <summary>
        /// Wired to liFirstSetpoint. NumericBox works in float, so the setpoint is rounded to
        /// range.Decimals and narrowed to float before display. The value returned on OK becomes
        /// the new setpoint.
        /// </summary>
        void liFirstSetpoint_Tapped(object sender, EventArgs e)
        {
            using (NumericBox numeric = new NumericBox())
            {
                // The editor is bounded by the range, so a setpoint entered here is always within
                // Lrv~Urv. It can still fall outside the setpoint range, which is only checked
                // when saving.
                numeric.Value = (float)Math.Round(this.firstSetpoint, range.Decimals);
                numeric.Decimals = range.Decimals;
                numeric.LowLimit = range.Lrv;
                numeric.HighLimit = range.Urv;
                // Unlike the other titles, the limits go in through plain string formatting with
                // the unit name right after. A range of 0~100 gives a title that starts with
                // "(0~100)".
                numeric.Title = string.Format("({0}~{1}){2}", numeric.LowLimit, numeric.HighLimit, range.Unit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    this.firstSetpoint = numeric.Value;
                    liFirstSetpoint.TailText = TextConverter.Format(this.firstSetpoint, range.Decimals, false);
                }
            }
        }

        /// <summary>
        /// Raised by the option item when the choice changes. Only the field changes, because no
        /// text on the form depends on the switch type.
        /// </summary>
        void liSwitchType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            this.switchType = (SwitchType)liFirstSwitchType.SelectedIndex;
        }

        /// <summary>
        /// Wired to liFirstDeadband. It edits the deadband pair within limits taken from the
        /// range's span.
        /// </summary>
        void liDeadband_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox numeric = new NumericRangeBox())
            {
                // The unit is given to the dialog, but the value limits below come from the span
                // and not from Lrv and Urv.
                numeric.Unit = range.Unit;
                // The deadband limits are plus or minus the span, whichever end is larger. For
                // example, a range of 0~50 and a reversed range of 50~0 both give -50~50.
                if (range.Lrv > range.Urv)
                {
                    numeric.LowLimit = range.Urv - range.Lrv;
                    numeric.HighLimit = range.Lrv - range.Urv;
                }
                else
                {
                    numeric.LowLimit = range.Lrv - range.Urv;
                    numeric.HighLimit = range.Urv - range.Lrv;
                }

                // Current values are rounded to range.Decimals for display only. The stored fields
                // change only on OK.
                numeric.Values = new double[] { Math.Round(this.deadbandMin, range.Decimals), Math.Round(this.deadbandMax, range.Decimals) };
                numeric.Decimals = range.Decimals;
                // The limits in the title are rounded to range.Decimals. A span of 12.345 with 2
                // decimals shows as (-12.35 ~ 12.35).
                numeric.Title = string.Format("({0} ~ {1}) {2}", Math.Round(numeric.LowLimit, range.Decimals), Math.Round(numeric.HighLimit, range.Decimals), range.Unit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // Decimals are worked out from the entered values, not from the range, and the
                    // pair is then stored in ascending order, so deadbandMin <= deadbandMax always
                    // holds after an edit. Convert.ToSingle rounds the values to float precision
                    // before they are stored back as double.
                    int decimals = TRange.GetDecimals(range.Digits, numeric.Lower, numeric.Upper);
                    // A reversed entry is swapped. Entering 5 then -2 stores deadbandMin -2 and
                    // deadbandMax 5.
                    if (numeric.Lower > numeric.Upper)
                    {
                        this.deadbandMin = Convert.ToSingle(Math.Round(numeric.Upper, decimals));
                        this.deadbandMax = Convert.ToSingle(Math.Round(numeric.Lower, decimals));
                    }
                    else
                    {
                        this.deadbandMin = Convert.ToSingle(Math.Round(numeric.Lower, decimals));
                        this.deadbandMax = Convert.ToSingle(Math.Round(numeric.Upper, decimals));
                    }
                        
                    // The shown text uses range.Decimals and not the decimals computed above.
                    liFirstDeadband.TailText = string.Format("({0}~{1})", 
                        TextConverter.Format(deadbandMin, range.Decimals, false), 
                        TextConverter.Format(deadbandMax, range.Decimals, false));
                }
            }
        }

        void liAccuracy_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to liFirstSetpointRange. It edits the lower and upper setpoint limits inside
        /// range.Lrv~range.Urv.
        /// </summary>
        void liSetpointRange_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox numeric = new NumericRangeBox())
            {
                numeric.Unit = range.Unit;
                numeric.UnitVisible = true;
                numeric.Values = new double[] { this.setpointLower, this.setpointUpper };
                // The more precise of the two range ends decides the decimals, so neither end is
                // shown with fewer decimals than the range itself. The lower and upper values are
                // taken as entered, with no swap.
                numeric.Decimals = Math.Max(range.Lrv.Decimals, range.Urv.Decimals);
                numeric.LowLimit = range.Lrv;
                numeric.HighLimit = range.Urv;
                numeric.Title = this.liFirstSetpointRange.HeadText;
                // The message shows the limits formatted with 3 decimals, whatever the range's own
                // decimals are.
                numeric.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numeric.LowLimit, 3), TextConverter.Format(numeric.HighLimit, 3), numeric.Unit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // The values are stored as entered. If the lower value is greater than the
                    // upper, any setpoint fails one of the two setpoint checks in
                    // BottomButton_Click, so the save is refused until the pair is re-entered.
                    this.setpointLower = numeric.Lower;
                    this.setpointUpper = numeric.Upper;
                    liFirstSetpointRange.TailText =
                string.Format("({0} ~ {1})",
                TextConverter.Format(this.setpointLower, this.range.Lrv.Decimals, false),
                TextConverter.Format(this.setpointUpper, this.range.Urv.Decimals, false));
                }
            }
        }

        /// <summary>
        /// Wired to liFirstSwitchCategory. It shows the four categories as a radio list and maps
        /// the chosen index back to the enum.
        /// </summary>
        void liSwitchCategory_Tapped(object sender, EventArgs e)
        {
            // The option order must match the SwitchCategory enum order from RTD3, because the
            // selected index is counted on from RTD3. Reordering this list or the enum would store the
            // wrong channel type.
            string[] options = new string[] { 
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD3)),
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD4)),
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.Thermo)),
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.Pt)) };
            // The list uses the item's own head text as its title.
            using (RadioListForm select = new RadioListForm(liFirstSwitchCategory.HeadText, options))
            {
                if (select.ShowDialog() == DialogResult.OK)
                {
                    // Picking the third option, index 2, gives RTD3's numeric value plus 2. That
                    // is Thermo only if the enum declares RTD3, RTD4, Thermo and Pt one after
                    // another.
                    this.switchCategory = (SYLAVIO.Module.Electric.Enums.SwitchCategory)(select.SelectedIndex + (int)SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD3);
                    liFirstSwitchCategory.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(this.switchCategory));
                }
            }
        }

        /// <summary>
        /// Wired to liFirstSetpointError. Besides the error itself, an accepted value resets the
        /// resolution and so the decimals of the whole first contact.
        /// </summary>
        void liSetpointError_Tapped(object sender, EventArgs e)
        {
            using (NumericBox numeric = new NumericBox())
            {
                // The setpoint error is limited to 0~100 in the range unit.
                numeric.Value = (float)Math.Round(this.setpointError, range.Decimals);
                numeric.Decimals = range.Decimals;
                numeric.LowLimit = 0.0;
                numeric.HighLimit = 100.0;
                numeric.Title = string.Format("({0} ~ {1}) {2}", 
                    TextConverter.Format(numeric.LowLimit, range.Decimals, false), 
                    TextConverter.Format(numeric.HighLimit, range.Decimals, false), 
                    range.UnitText);
                // On cancel nothing changes: the resolution, the range and every text stay as they
                // were.
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // The chosen error sets the resolution, and that changes the range's decimals.
                    // The range is therefore rebuilt first, and then every first-contact text is
                    // formatted again so that all of them show the new precision.
                    resolution = GetResolution(numeric.Value);
                    // The limits and the unit are kept, so only the decimals can change in this
                    // rebuild.
                    range = new TRange(IOType.AO,
                                       resolution,
                                       range.Lrv,
                                       range.Urv,
                                       range.Unit);
                    // The error is rounded to the new decimals, so it cannot carry more precision
                    // than the range shows.
                    setpointError = Math.Round(numeric.Value, range.Decimals);
                    // The range item is reformatted too, since its limits are shown with the
                    // rebuilt range's precision.
                    liFirstPointRange.TailText = range.ToLowerUpperString();
                    liFirstSetpointError.TailText = TextConverter.Format(setpointError, range.Decimals, false);
                    liFirstSetpoint.TailText = TextConverter.Format(this.firstSetpoint, range.Decimals, false);
                    liFirstSetpointRange.TailText =
                    string.Format("({0} ~ {1})",
                    TextConverter.Format(this.setpointLower, this.range.Lrv.Decimals, false),
                    TextConverter.Format(this.setpointUpper, this.range.Urv.Decimals, false));

                    liFirstDeadband.TailText = string.Format("({0}~{1})",
                        TextConverter.Format(deadbandMin, range.Decimals, false),
                        TextConverter.Format(deadbandMax, range.Decimals, false));
                }
            }

        }

        //Channel2 Event
        void liSecondRange_Tapped(object sender, EventArgs e)
        {
            // Wired to liSecondRange. The unit is kept before editing so the second setpoint
            // values can be converted if it changes.
            var prevUnit = this.secondRange.Unit;
            // The second contact follows the same flow as the first. The old unit is kept for the
            // conversion, and the range is rebuilt with secondResolution.
            this.secondRange = EditRange(this.secondRange, this.liSecondRange.HeadText);
            this.secondRange = new TRange(IOType.AO,
                           this.secondResolution,
                           secondRange.Lrv,
                           secondRange.Urv,
                           secondRange.Unit);
            // The second range item is refreshed on every call, before the unit check, just like
            // the first contact's.
            liSecondRange.TailText = this.secondRange.ToLowerUpperString();
            liSecondRange.TailAdditionalText = this.secondRange.UnitText;

            // Only the second setpoint and the second setpoint range are converted to the new
            // unit. The deadband and the setpoint error values keep their numbers.
            if (prevUnit.Id != secondRange.Unit.Id)
            {
                //update the tail texts of liSecondSetpoint,liSecondSetpointRange, liSecondDeadband
                this.secondSetpoint = SelreFen.Application.Core.Unit.Convert(this.secondSetpoint, prevUnit, secondRange.Unit);
                this.secondSetpointLower = SelreFen.Application.Core.Unit.Convert(this.secondSetpointLower, prevUnit, secondRange.Unit);
                this.secondSetpointUpper = SelreFen.Application.Core.Unit.Convert(this.secondSetpointUpper, prevUnit, secondRange.Unit);

                // Shown with the rebuilt second range's decimals.
                liSecondSetpoint.TailText = TextConverter.Format(this.secondSetpoint, secondRange.Decimals);
                liSecondSetpoint.TailAdditionalText = this.secondRange.UnitText;

                liSecondSetpointRange.TailAdditionalText = this.secondRange.UnitText;
                liSecondSetpointRange.TailText = string.Format("({0} ~ {1})",
                    TextConverter.Format(secondSetpointLower, secondRange.Lrv.Decimals, false),
                    TextConverter.Format(secondSetpointUpper, secondRange.Urv.Decimals, false));

                liSecondSetpointError.TailAdditionalText = secondRange.UnitText;
                // The deadband numbers are kept and only reformatted with the second range's
                // decimals, and the unit text follows.
                liSecondDeadband.TailText =
                    string.Format("({0}~{1})",
                    TextConverter.Format(secondDeadbandMin, secondRange.Decimals, false),
                    TextConverter.Format(secondDeadbandMax, secondRange.Decimals, false));

                liSecondDeadband.TailAdditionalText = secondRange.UnitText;
            }
        }

        /// <summary>
        /// Wired to liSecondSetpoint. It mirrors liFirstSetpoint_Tapped, bounded by secondRange, so
        /// an accepted value lies within its Lrv~Urv.
        /// </summary>
        void liSecondSetpoint_Tapped(object sender, EventArgs e)
        {
            using (NumericBox numeric = new NumericBox())
            {
                // The value is rounded to the second range's decimals and narrowed to float for
                // the NumericBox.
                numeric.Value = (float)Math.Round(this.secondSetpoint, this.secondRange.Decimals);
                numeric.Decimals = this.secondRange.Decimals;
                numeric.LowLimit = this.secondRange.Lrv;
                numeric.HighLimit = this.secondRange.Urv;
                // Same title form as the first setpoint's, using the second range's limits and
                // unit name.
                numeric.Title = string.Format("({0}~{1}){2}", numeric.LowLimit, numeric.HighLimit, secondRange.Unit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    this.secondSetpoint = numeric.Value;
                    liSecondSetpoint.TailText = TextConverter.Format(this.secondSetpoint, secondRange.Decimals, false);
                }
            }
        }

        /// <summary>
        /// Wired to liSecondSetpointRange. The lower and upper values are stored without a swap, so
        /// a reversed pair makes the save refuse any second setpoint.
        /// </summary>
        void liSecondSetpointRange_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox numeric = new NumericRangeBox())
            {
                numeric.Unit = this.secondRange.Unit;
                numeric.UnitVisible = true;
                numeric.Values = new double[] { this.secondSetpointLower, this.secondSetpointUpper };
                // The dialog uses the larger of the two end decimals, while the tail text formats
                // each end with its own end's decimals.
                numeric.Decimals = Math.Max(this.secondRange.Lrv.Decimals, this.secondRange.Urv.Decimals);
                numeric.LowLimit = this.secondRange.Lrv;
                numeric.HighLimit = this.secondRange.Urv;
                numeric.Title = this.liSecondSetpointRange.HeadText;
                // As for the first contact, the message shows the limits with 3 decimals.
                numeric.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numeric.LowLimit, 3), TextConverter.Format(numeric.HighLimit, 3), numeric.Unit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    this.secondSetpointLower = numeric.Lower;
                    this.secondSetpointUpper = numeric.Upper;
                    this.liSecondSetpointRange.TailText =
                        string.Format("({0} ~ {1})",
                        TextConverter.Format(this.secondSetpointLower, this.secondRange.Lrv.Decimals, false),
                        TextConverter.Format(this.secondSetpointUpper, this.secondRange.Urv.Decimals, false));
                }
            }
        }

        /// <summary>
        /// Wired to liSecondSetpointError. It mirrors the first contact: the error is limited to
        /// 0~100, and an accepted value resets secondResolution.
        /// </summary>
        void liSecondSetpointError_Tapped(object sender, EventArgs e)
        {
            using (NumericBox numeric = new NumericBox())
            {
                // The current error is rounded to the second range's decimals and narrowed to
                // float for display.
                numeric.Value = (float)Math.Round(this.secondSetpointError, this.secondRange.Decimals);
                numeric.Decimals = this.secondRange.Decimals;
                numeric.LowLimit = 0.0;
                numeric.HighLimit = 100.0;
                numeric.Title = string.Format("({0} ~ {1}) {2}", 
                        TextConverter.Format(numeric.LowLimit, secondRange.Decimals, false),
                        TextConverter.Format(numeric.HighLimit, secondRange.Decimals, false),
                        this.secondRange.UnitText);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // The second error sets secondResolution, so the second range and all of the
                    // second contact's texts are formatted again with the new decimals.
                    this.secondResolution = GetResolution(numeric.Value);
                    this.secondRange = new TRange(IOType.AO,
                                       this.secondResolution,
                                       this.secondRange.Lrv,
                                       this.secondRange.Urv,
                                       this.secondRange.Unit);
                    // Rounded after the rebuild, so the stored error has no more decimals than the
                    // second range shows.
                    this.secondSetpointError = Math.Round(numeric.Value, secondRange.Decimals);
                    liSecondRange.TailText = this.secondRange.ToLowerUpperString();
                    liSecondSetpointError.TailText = TextConverter.Format(this.secondSetpointError, this.secondRange.Decimals, false);
                    liSecondSetpoint.TailText = TextConverter.Format(this.secondSetpoint, this.secondRange.Decimals, false);
                    liSecondSetpointRange.TailText = string.Format("({0} ~ {1})",
                        TextConverter.Format(this.secondSetpointLower, this.secondRange.Lrv.Decimals, false),
                        TextConverter.Format(this.secondSetpointUpper, this.secondRange.Urv.Decimals, false));

                    liSecondDeadband.TailText =
                        string.Format("({0}~{1})",
                        TextConverter.Format(secondDeadbandMin, secondRange.Decimals, false),
                        TextConverter.Format(secondDeadbandMax, secondRange.Decimals, false));
                }
            }
        }

        /// <summary>
        /// Wired to liSecondSwitchType's options change. The selected index is cast straight to
        /// SwitchType.
        /// </summary>
        void liSecondSwitchType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Read on an options change, as the first contact does.
            this.secondSwitchType = (SwitchType)liSecondSwitchType.SelectedIndex;
        }

        /// <summary>
        /// Wired to liSecondSwitchCategory. It builds the same four options in the same order as
        /// the first contact's list.
        /// </summary>
        void liSecondSwitchCategory_Tapped(object sender, EventArgs e)
        {
            string[] options = new string[] { 
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD3)),
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD4)),
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.Thermo)),
                StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SYLAVIO.Module.Electric.Enums.SwitchCategory.Pt)) };
            // Cancelling leaves secondSwitchCategory and its text unchanged.
            using (RadioListForm select = new RadioListForm(liSecondSwitchCategory.HeadText, options))
            {
                if (select.ShowDialog() == DialogResult.OK)
                {
                    // The selected index is cast straight to the enum, which relies on the same
                    // option order as the first contact.
                    this.secondSwitchCategory = (SYLAVIO.Module.Electric.Enums.SwitchCategory)(select.SelectedIndex + (int)SYLAVIO.Module.Electric.Enums.SwitchCategory.RTD3);
                    this.liSecondSwitchCategory.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(this.secondSwitchCategory));
                }
            }
        }

        /// <summary>
        /// Wired to liSecondDeadband. Its limits are plus or minus the second range's span, so a
        /// range of 10~60 or 60~10 both give -50~50.
        /// </summary>
        void liSecondDeadband_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox numeric = new NumericRangeBox())
            {
                numeric.Unit = secondRange.Unit;
                if (secondRange.Lrv > secondRange.Urv)
                {
                    numeric.LowLimit = secondRange.Urv - secondRange.Lrv;
                    numeric.HighLimit = secondRange.Lrv - secondRange.Urv;
                }
                else
                {
                    numeric.LowLimit = secondRange.Lrv - secondRange.Urv;
                    numeric.HighLimit = secondRange.Urv - secondRange.Lrv;
                }

                // Stored values are rounded to secondRange.Decimals only for display in the
                // dialog.
                numeric.Values = new double[] { Math.Round(this.secondDeadbandMin, secondRange.Decimals), Math.Round(this.secondDeadbandMax, secondRange.Decimals) };
                numeric.Decimals = secondRange.Decimals;
                // The limits in the title are rounded to the second range's decimals.
                numeric.Title = string.Format("({0} ~ {1}) {2}", Math.Round(numeric.LowLimit, secondRange.Decimals), Math.Round(numeric.HighLimit, secondRange.Decimals), secondRange.Unit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // As with the first contact, the deadband is stored in ascending order and
                    // rounded to decimals worked out from the entered pair.
                    int decimals = TRange.GetDecimals(secondRange.Digits, numeric.Lower, numeric.Upper);
                    if (numeric.Lower > numeric.Upper)
                    {
                        // A reversed entry is swapped, so secondDeadbandMin <= secondDeadbandMax
                        // after any accepted edit.
                        this.secondDeadbandMin = Convert.ToSingle(Math.Round(numeric.Upper, decimals));
                        this.secondDeadbandMax = Convert.ToSingle(Math.Round(numeric.Lower, decimals));
                    }
                    else
                    {
                        this.secondDeadbandMin = Convert.ToSingle(Math.Round(numeric.Lower, decimals));
                        this.secondDeadbandMax = Convert.ToSingle(Math.Round(numeric.Upper, decimals));
                    }

                    // Like the first deadband, the text uses secondRange.Decimals and not the
                    // decimals computed from the entered pair.
                    liSecondDeadband.TailText =
                        string.Format("({0}~{1})", 
                        TextConverter.Format(secondDeadbandMin, secondRange.Decimals, false), 
                        TextConverter.Format(secondDeadbandMax, secondRange.Decimals, false));
                }
            }
        }

        #region Other Methods
        /// <summary>
        /// get IO range for second channel
        /// </summary>
        /// <param name="profile">Default profile</param>
        /// <param name="defaultUnit">Default Unit</param>
        /// <returns>IORange</returns>
        public TRange GetSecondInputRange(DoubleContactSwitchProfile profile, SelreFen.Application.Core.Unit defaultUnit)
        {
            // Reads only the profile argument and none of the form's fields, so the result depends
            // only on what was loaded or saved.
            double lrv = profile.SecondInputLRV;
            double urv = profile.SecondInputURV;
            int digits = profile.SecondInputDigits;
            // The decimals come from the stored digits and both limits through TRange.GetDecimals,
            // the same helper the deadband editors use.
            int decimals = TRange.GetDecimals(digits, lrv, urv);
            // When the stored id matches no unit, the lookup here gives null and defaultUnit is
            // used instead. The constructor passes Celsius.
            SelreFen.Application.Core.Unit unit = SelreFen.Application.Core.Units.GetUnitById(profile.SecondInputUnitId);
            if (unit == null) unit = defaultUnit;

            // Both ends carry the same decimals. The constructor then rebuilds this range with
            // secondResolution.
            return new TRange(new SelreFen.Application.Core.TValue(lrv, decimals),
            new SelreFen.Application.Core.TValue(urv, decimals), unit);
        }
        #endregion
    }
}
