/*
 * Exposes the snapshot feature to the app framework: a name and icon, a modal screen, a factory
 * reset, and media callbacks that count, fetch and delete images in Storage_Card/SnapshotImages.
 * GetDatasCount and GetDataConfigInfo apply the same extension test to the same directory listing.
 * A 1-based index from 1 to the returned count therefore picks the matching image in listing
 * order. Fetched images come back re-encoded as JPEG in Base64 text.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using SelreFen.Application.Core;
using SYLAVIO.Resources;
using SYLAVIO.Core;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Apps.StepTest;
using System.IO;

namespace SYLAVIO.Apps.Snapshot
{
    public class SnapshotApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Apps_Snapshot"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.Snapshot; }
        }

        public override void Open()
        {
            // Modal; the settings screen opens the view of the images and is disposed once the
            // dialog returns.
            using (Snapshot snapshotForm = new Snapshot())
            {
                snapshotForm.ShowDialog();
            }
        }

        public override void FactoryRestore(Roles role)
        {
            // The delete is recursive, so subfolders and files of any type go too, not only the
            // images counted below; the profile file is removed separately.
            if (Directory.Exists("Storage_Card/SnapshotImages"))
            {
                Directory.Delete("Storage_Card/SnapshotImages", true);
            }
            string SnapshotPath = string.Format(@"{0}\Snapshot.txt",FilePath.Profiles);
            if (File.Exists(SnapshotPath))
            {
                File.Delete(SnapshotPath);
            }
        }

        #region Media 事件重载
        public override int GetDatasCount()
        {
            string path = "Storage_Card/SnapshotImages";
            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path);
                int count = 0;

                foreach (string fileName in files)
                {
                    // Takes the text after the last dot, lowercased, and tests it by substring:
                    // "a.JPG" counts, but "a.jpeg" does not, since "jpeg" does not contain "jpg".
                    string end = fileName.Split('.').Last().ToLower();
                    if (end.Contains("jpg") || end.Contains("bmp") || end.Contains("png"))
                    {
                        count++;
                    }
                }

                return count;
            }
            else
                return 0;
        }

        public override string GetDataConfigInfo(int index)
        {
            string path = "Storage_Card/SnapshotImages";
            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path);
                string result = string.Empty;
                int count = 0;
                foreach (string fileName in files)
                {
                    string end = fileName.Split('.').Last().ToLower();
                    if (end.Contains("jpg") || end.Contains("bmp") || end.Contains("png"))
                    {
                        count++;
                        // count is raised before the test, so index is 1-based: index 1 picks the
                        // first image file, while 0 or a value above the count leaves result
                        // empty.
                        if (count == index)
                        {
                            result = fileName;
                            break;
                        }
                    }
                }
                try
                {
                    // An empty result makes the Bitmap constructor throw; the catch below turns
                    // that, and any unreadable file, into an empty string.
                    using (Bitmap bm = new Bitmap(result))
                    {
                        MemoryStream ms = new MemoryStream();
                        // Always JPEG whatever the source format, so a PNG or BMP comes back
                        // re-encoded.
                        bm.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        byte[] imgBytes = new byte[ms.Length];
                        ms.Position = 0;
                        ms.Read(imgBytes, 0, (int)ms.Length);
                        ms.Close();

                        return Convert.ToBase64String(imgBytes);
                    }
                }
                catch { }
            }
            return string.Empty;
        }

        public override void DeleteData(string fileName)
        {
            string path = "Storage_Card/SnapshotImages";
            // fileName is taken without extension and only a .png file is looked for, so JPG and
            // BMP images counted above are not deleted here.
            string filePath = string.Format("{0}/{1}.png", path, fileName);
            if (Directory.Exists(path) == true && File.Exists(filePath) == true)
                File.Delete(filePath);
        }
        #endregion
    }
}
