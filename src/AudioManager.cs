/*
 * Gates all playback through MundoSound using two static flags, one for sound effects and one for
 * music. Both flags start false, so nothing plays until SoundOn or MusicOn is called. Only the
 * most recent music source is kept, in musicAS. MusicOff and PauseMusic stop that source and
 * destroy its GameObject.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public static class AudioManager
    {
        private static bool isSoundOn;
        private static bool isMusicOn;
        public static AudioSource musicAS = null;

        public static void Play(AudioClip clip)
        {
            if (isSoundOn)
            {
                MundoSound.Play(clip);
            }
        }

        public static void Play(AudioClip clip, float volume)
        {
            if (isSoundOn)
            {
                MundoSound.Play(clip, volume);
            }
        }

        public static AudioSource PlayLoop(AudioClip clip)
        {
            if (isSoundOn)
            {
                return MundoSound.Play(clip, true);
            }

            // Callers receive null whenever sound is off and must check for it before using the
            // result.
            return null;
        }

        public static AudioSource PlayLoop(AudioClip clip, float volume)
        {
            if (isSoundOn)
            {
                return MundoSound.Play(clip, volume, true);
            }

            return null;
        }

        public static void PlayMusic(AudioClip music, float volume)
        {
            if (isMusicOn)
            {
                // Overwrites the stored reference, so later stop and resume calls act only on the
                // latest music source.
                musicAS = MundoSound.Play(music, volume, true);
            }
        }


        //对外API
        public static void SoundOn()
        {
            isSoundOn = true;
        }

        public static void SoundOff()
        {
            isSoundOn = false;
        }

        public static void MusicOn()
        {
            isMusicOn = true;
        }

        public static void MusicOff()
        {
            isMusicOn = false;

            // Clears the flag first, so a PlayMusic call made afterwards is ignored.
            if (musicAS != null)
            {
                musicAS.Stop();
                UnityEngine.Object.Destroy(musicAS.gameObject);
            }
        }

        public static void PauseMusic()
        {
            if (musicAS != null)
            {
                musicAS.Stop();
                UnityEngine.Object.Destroy(musicAS.gameObject);
            }
        }

        public static void ResumeMusic()
        {
            // Resuming requires music to be on as well as a stored source.
            if (isMusicOn && musicAS != null)
            {
                musicAS.UnPause();
            }
        }
    }
}
