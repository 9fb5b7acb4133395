using System;
using UnityEngine;

namespace Turkey
{
    /// <summary>
    /// Turkey's sound player: one object kept across scenes with the background music and the
    /// sound effects. The main menu calls DestorySoundManagerEvent, when it is set, to remove it.
    /// </summary>
    public class SoundManager : antilunchbox.Singleton<SoundManager>
    {
        public static Action DestorySoundManagerEvent;

        public bool offTheSFX;

        AudioSource music;
        AudioSource sfx;

        public static SoundManager Instance
        {
            get { return (SoundManager)mInstance; }
        }

        void Awake()
        {
            music = gameObject.AddComponent<AudioSource>();
            music.loop = true;
            sfx = gameObject.AddComponent<AudioSource>();
            DestorySoundManagerEvent = () =>
            {
                DestorySoundManagerEvent = null;
                mInstance = null;
                Destroy(gameObject);
            };
        }

        public static void PlayBGMusic()
        {
            if (Instance.music.isPlaying) return;
            Instance.music.clip = Resources.Load<AudioClip>("Turkey/Sounds/BGMusic");
            Instance.music.Play();
        }

        public static bool isBGMusicPlaying()
        {
            return Instance.music.isPlaying;
        }

        public static void StopBGMusic()
        {
            Instance.music.Stop();
        }

        public static void SetDisableSFX(bool disable)
        {
            Instance.offTheSFX = disable;
            Instance.sfx.mute = disable;
        }

        /// <summary>Plays a sound effect by its name under Resources Turkey/Sounds.</summary>
        public static void PlaySFX(string name)
        {
            if (Instance.offTheSFX) return;
            Instance.sfx.PlayOneShot(Resources.Load<AudioClip>("Turkey/Sounds/" + name));
        }
    }
}
