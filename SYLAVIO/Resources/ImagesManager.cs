/*
 * Hands out the user-interface pictures by name through one cache. Each property calls GetImage
 * with its own name. GetImage returns the Image already stored for that name; on the first request
 * for a name it makes an empty 48 by 48 bitmap, stores it and returns it. The dictionary keeps
 * every image for the life of the process, so each name maps to exactly one object.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SYLAVIO.Resources
{
    /// <summary>
    /// The pictures of the user interface. The art is not part of this source, so each picture is a
    /// blank placeholder; every get returns the same object, since callers compare images by reference.
    /// </summary>
    public static class ImagesManager
    {
        /// <summary>
        /// The cache owns every image it hands out, and entries are only ever added, never removed
        /// or replaced. A caller must not dispose an image it got, since the same object goes to
        /// every later caller.
        /// </summary>
        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

        private static Image GetImage(string name)
        {
            // Locking the dictionary makes the lookup and the add a single step. Two threads
            // asking for a new name at once therefore cannot both create a bitmap, and the second
            // Add cannot throw for a duplicate key.
            lock (images)
            {
                Image image;
                if (!images.TryGetValue(name, out image))
                {
                    // Only the first request for a name allocates: reading Home twice creates one
                    // bitmap, and both reads get that same object.
                    image = new Bitmap(48, 48);
                    images.Add(name, image);
                }
                return image;
            }
        }

        /// <summary>
        /// Each property must pass a name no other property uses, because two properties passing
        /// the same string would share one Image object. The match is ordinal and case-sensitive.
        /// </summary>
        public static Image AutoTest { get { return GetImage("AutoTest"); } }

        public static Image Back { get { return GetImage("Back"); } }

        public static Image BimetallicThermometer { get { return GetImage("BimetallicThermometer"); } }

        public static Image Cancel { get { return GetImage("Cancel"); } }

        public static Image DetailArrow { get { return GetImage("DetailArrow"); } }

        public static Image DigitalThermometer { get { return GetImage("DigitalThermometer"); } }

        public static Image Documenting { get { return GetImage("Documenting"); } }

        public static Image DoubleContactSwitch { get { return GetImage("DoubleContactSwitch"); } }

        public static Image Export { get { return GetImage("Export"); } }

        /// <summary>
        /// The File_ names keep their underscore, and the key is the exact string, so a lookup must
        /// use it character for character.
        /// </summary>
        public static Image File_Delete { get { return GetImage("File_Delete"); } }

        public static Image File_Copy { get { return GetImage("File_Copy"); } }

        public static Image File_DeleteAll { get { return GetImage("File_DeleteAll"); } }

        public static Image File_DeleteMgr { get { return GetImage("File_DeleteMgr"); } }

        public static Image File_New { get { return GetImage("File_New"); } }

        public static Image File_Print { get { return GetImage("File_Print"); } }

        public static Image File_Save { get { return GetImage("File_Save"); } }

        public static Image FilledSystemThermometer { get { return GetImage("FilledSystemThermometer"); } }

        public static Image GraphicView { get { return GetImage("GraphicView"); } }

        public static Image LiquidInGlassThermometer { get { return GetImage("LiquidInGlassThermometer"); } }

        public static Image List_Checked { get { return GetImage("List_Checked"); } }

        public static Image List_UnChecked { get { return GetImage("List_UnChecked"); } }

        public static Image Home { get { return GetImage("Home"); } }

        public static Image Maintenance { get { return GetImage("Maintenance"); } }

        public static Image OK { get { return GetImage("OK"); } }

        public static Image PowerQuality { get { return GetImage("PowerQuality"); } }

        public static Image ProgressBarDown { get { return GetImage("ProgressBarDown"); } }

        public static Image RTD { get { return GetImage("RTD"); } }

        public static Image Restart { get { return GetImage("Restart"); } }

        public static Image ResultView { get { return GetImage("ResultView"); } }

        public static Image Snapshot { get { return GetImage("Snapshot"); } }

        public static Image Start { get { return GetImage("Start"); } }

        public static Image StepTest { get { return GetImage("StepTest"); } }

        public static Image Stop { get { return GetImage("Stop"); } }

        public static Image SurfaceThermometer { get { return GetImage("SurfaceThermometer"); } }

        public static Image Switch { get { return GetImage("Switch"); } }

        public static Image SwitchTest { get { return GetImage("SwitchTest"); } }

        public static Image TC { get { return GetImage("TC"); } }

        public static Image TWPRealization { get { return GetImage("TWPRealization"); } }

        public static Image TableView { get { return GetImage("TableView"); } }

        public static Image Task_NotPassed { get { return GetImage("Task_NotPassed"); } }

        public static Image Task_Passed { get { return GetImage("Task_Passed"); } }

        public static Image TemperatureControlDataLogging { get { return GetImage("TemperatureControlDataLogging"); } }

        public static Image TemperatureController { get { return GetImage("TemperatureController"); } }

        public static Image ThermalCalculator { get { return GetImage("ThermalCalculator"); } }

        public static Image Thermistor { get { return GetImage("Thermistor"); } }

        public static Image ThermometersForTransformerWindings { get { return GetImage("ThermometersForTransformerWindings"); } }

        public static Image Transmitter { get { return GetImage("Transmitter"); } }
    }
}
