/*
 * One wave file, question.wav from the Waves folder, shared by every tap.
 */
using SelreFen.Media.Audios;
using SYLAVIO.Core;

namespace Tools.ScreenCheck
{
    public class Sound
    {
        public static IAudio touchSound = new Wave(string.Format("{0}\\question.wav", FilePath.Waves));
    }
}
