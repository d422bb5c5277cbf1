using System;
using System.IO;
using System.Media;
using System.Threading;

namespace ObveDex.Mobile.App
{
    /// <summary>
    /// A short sound the pages play, such as on a pick on the map: the system's sound for its kind,
    /// played on a worker thread so that it never holds up the page. A machine without a sound card
    /// (on Linux: none listed in /proc/asound/cards) plays nothing; it never throws.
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

        /// <summary>Whether the machine has a sound card; null until asked.</summary>
        private static bool? s_HasSoundCard;

        private readonly CommonSound m_Kind;

        public Sound(CommonSound kind)
        {
            m_Kind = kind;
        }

        /// <summary>Starts the sound and returns at once.</summary>
        public void Play()
        {
            if (!HasSoundCard()) return;
            SystemSound sound = GetSystemSound(m_Kind);
            try
            {
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        sound.Play();
                    }
                    catch (Exception)
                    {
                        // No sound device: nothing is heard.
                    }
                });
            }
            catch (Exception)
            {
                // No thread to play on: nothing is heard.
            }
        }

        /// <summary>Whether there is a sound card to play on (on Windows, always).</summary>
        private static bool HasSoundCard()
        {
            if (!s_HasSoundCard.HasValue)
            {
                bool found = true;
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    try
                    {
                        const string Cards = "/proc/asound/cards";
                        found = File.Exists(Cards) && File.ReadAllText(Cards).IndexOf("no soundcards", StringComparison.OrdinalIgnoreCase) < 0;
                    }
                    catch (Exception)
                    {
                        found = false;
                    }
                }
                s_HasSoundCard = found;
            }
            return s_HasSoundCard.Value;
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
