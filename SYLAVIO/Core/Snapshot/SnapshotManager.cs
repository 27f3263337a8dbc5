using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using SelreFen.Drawing;

namespace SYLAVIO.Core.Snapshot
{
    /// <summary>
    /// Takes the snapshots: the screen saved as a PNG in SnapshotImages of the storage the profile
    /// chooses, named by the prefix and the time or the running number.
    /// </summary>
    public static class SnapshotManager
    {
        /// <summary>
        /// The screen of the instrument.
        /// </summary>
        private static readonly Rectangle ScreenRect = new Rectangle(0, 0, 640, 480);


        /// <summary>
        /// Saves the screen while capture is on and returns the file. Nothing is saved (null) when
        /// capture is off; and, with the error beep, when the card or disk is missing, when the SD
        /// card already keeps the storage amount of images, or when the file cannot be written.
        /// </summary>
        public static string Capture()
        {
            if (!SnapshotProfile.Enabled)
                return null;
            // The SD card (storage 0) or the USB disk (storage 1).
            int storage = SnapshotProfile.StoragePathIdx;
            string disk = storage == 0 ? "Storage_Card" : "Hard Disk";
            string folder = disk + "/SnapshotImages";
            try
            {
                if (!Directory.Exists(disk))
                {
                    Sound.Error();
                    return null;
                }
                Directory.CreateDirectory(folder);
                if (storage == 0 && Directory.GetFiles(folder).Length >= SnapshotProfile.StorageCapacity)
                {
                    Sound.Error();
                    return null;
                }

                bool numbered = SnapshotProfile.FileNameIdx != 0;
                string name = numbered ? SnapshotProfile.StartIdx.ToString(CultureInfo.InvariantCulture)
                    : SelreFen.Application.Core.DateTimeEx.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                string fileName = string.Format("{0}/{1}{2}.png", folder, SnapshotProfile.FilePrefix, name);
                using (Image screen = Graphic.ScreenShot(ScreenRect))
                    screen.Save(fileName, ImageFormat.Png);
                if (numbered)
                    SnapshotProfile.StartIdx++;
                return fileName;
            }
            catch (Exception)
            {
                Sound.Error();
                return null;
            }
        }
    }
}
