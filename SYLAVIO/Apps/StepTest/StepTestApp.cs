/*
 * Exposes the step test as an application. Its name and image come from the resource managers, and
 * Open shows the test form modally and disposes it afterwards. The data members pass straight
 * through to StepTestDataManager, which rereads the stored file on every call.
 */
using System.Collections.Generic;
using System.Drawing;

using Newtonsoft.Json;

using SYLAVIO.Apps.AppBase;
using SYLAVIO.Resources;

namespace SYLAVIO.Apps.StepTest
{
    public class StepTestApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Apps_StepTest"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.StepTest; }
        }

        public override void Open()
        {
            using (StepTestForm form = new StepTestForm())
            {
                form.ShowDialog();
            }
        }

        #region Media 事件重载

        public override int GetDatasCount()
        {
            return StepTestDataManager.GetCount();
        }

        /// <summary>
        /// The record at a 0-based index, oldest first, as JSON; "" when there is none.
        /// </summary>
        public override string GetDataConfigInfo(int index)
        {
            // Each call reloads the whole file, so the count and the records come from separate
            // reads.
            List<StepTestInfo> infos = StepTestDataManager.LoadInfos();
            if (index < 0 || index >= infos.Count)
                return string.Empty;
            return JsonConvert.SerializeObject(infos[index]);
        }

        public override void DeleteData(string guid)
        {
            StepTestDataManager.DeleteInfo(guid);
        }

        #endregion
    }
}
