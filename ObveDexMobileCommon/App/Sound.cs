using System.Media;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A short sound the pages play, such as on a pick on the map: the system's sound for its kind.
    /// </summary>
    public class Sound
    {
        /// <summary>The kinds of sound.</summary>
        public enum CommonSound
        {
            /// <summary>Something was picked.</summary>
            Pic,

            /// <summary>Something failed.</summary>
            Fail,

            /// <summary>As Fail.</summary>
            Error = Fail,

            /// <summary>A target was picked.</summary>
            Target,

            /// <summary>Something to notice.</summary>
            Notice,
        }

        private readonly CommonSound m_Kind;

        public Sound(CommonSound kind)
        {
            m_Kind = kind;
        }

        /// <summary>Starts the sound and returns at once.</summary>
        public void Play()
        {
            GetSystemSound(m_Kind).Play();
        }

        private static SystemSound GetSystemSound(CommonSound kind)
        {
            switch (kind)
            {
                case CommonSound.Fail: return SystemSounds.Hand;
                case CommonSound.Target: return SystemSounds.Exclamation;
                case CommonSound.Notice: return SystemSounds.Asterisk;
                default: return SystemSounds.Beep;
            }
        }
    }
}
