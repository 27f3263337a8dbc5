namespace SelreFen.Media.Audios
{
    /// <summary>
    /// A sound that can be played.
    /// </summary>
    public interface IAudio
    {
        void PlaySound();
    }
}
