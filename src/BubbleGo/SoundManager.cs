/*
 * Holds sound clips in a static table that Init fills, and plays them through two effect
 * AudioSources plus a looping background source created on demand. The volume level and the on/off
 * switches persist through BelviniaBubbleGoPlayerprefsHelp, and each setter calls CheckBGM so the
 * background volume follows at once. Init must run before Play, since Init creates the effect
 * sources.
 */
using System.Collections;
using UnityEngine;

namespace BubbleGo
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;

        public const string FileName = "SoundList";

        public const string Filter = "wav|mp3|ogg";

        public AudioClip[] sounds;

        public string[] keys;

        private static Hashtable Sounds = new Hashtable();

        private static AudioSource AS = null;

        private static AudioSource hitAS = null;

        private static AudioSource BGMAS = null;

        /// <summary>
        /// Stored level from 0 to 10, default 10; sources use level/10, so 7 gives 0.7 for effects
        /// and 0.56 for music.
        /// </summary>
        public static int SoundValue
        {
            get
            {
                return BelviniaBubbleGoPlayerprefsHelp.GetInt("SoundValue", 10);
            }
            set
            {
                // Clamped, so 15 stores 10 and -3 stores 0.
                BelviniaBubbleGoPlayerprefsHelp.SetInt("SoundValue", Mathf.Clamp(value, 0, 10));
                CheckBGM();
            }
        }

        public static bool SoundState
        {
            get
            {
                // Any stored value above 0 counts as on, and the default is on.
                if (BelviniaBubbleGoPlayerprefsHelp.GetInt("SoundState", 1) > 0)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    BelviniaBubbleGoPlayerprefsHelp.SetInt("SoundState", 1);
                    // Also mutes or restores every sound through the global listener volume.
                    AudioListener.volume = 1f;
                }
                else
                {
                    BelviniaBubbleGoPlayerprefsHelp.SetInt("SoundState", 0);
                    AudioListener.volume = 0f;
                }
                CheckBGM();
            }
        }

        public static bool MusicState
        {
            get
            {
                if (BelviniaBubbleGoPlayerprefsHelp.GetInt("MusicState", 1) > 0)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    BelviniaBubbleGoPlayerprefsHelp.SetInt("MusicState", 1);
                }
                else
                {
                    BelviniaBubbleGoPlayerprefsHelp.SetInt("MusicState", 0);
                }
                CheckBGM();
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            // AS plays overlapping one-shots; hitAS starts at 0.45 until Play first sets it to
            // level/10.
            AS = base.gameObject.AddComponent<AudioSource>();
            hitAS = base.gameObject.AddComponent<AudioSource>();
            hitAS.volume = 0.45f;
            // Writes the maximum level back to storage on every Init.
            SoundValue = 10;
            for (int i = 0; i < sounds.Length; i++)
            {
                Sounds[keys[i]] = sounds[i];
            }
        }

        public static AudioClip[] GetAll()
        {
            AudioClip[] array = new AudioClip[Sounds.Count];
            int num = 0;
            foreach (object value in Sounds.Values)
            {
                array[num++] = (AudioClip)value;
            }
            return array;
        }

        public static AudioClip Load(string key)
        {
            return (AudioClip)Sounds[key];
        }

        public static void Play(string key, float pitch = 1f)
        {
            if (SoundState && SoundValue > 0)
            {
                // This key goes to hitAS, where swapping the clip and calling Play cuts off what
                // that source was playing; other keys use PlayOneShot on AS, so their sounds
                // overlap.
                if (key == "")
                {
                    hitAS.volume = (float)SoundValue / 10f;
                    hitAS.pitch = pitch;
                    hitAS.clip = Load(key);
                    hitAS.Play();
                }
                else
                {
                    AS.volume = (float)SoundValue / 10f;
                    AS.pitch = pitch;
                    AS.PlayOneShot(Load(key));
                }
            }
        }

        public static void PlayBGM()
        {
            // Only the first call creates and starts the source; later calls do nothing until
            // CloseBGM clears it.
            if (BGMAS == null)
            {
                BGMAS = Instance.gameObject.AddComponent<AudioSource>();
                BGMAS.clip = Load("");
                BGMAS.loop = true;
                BGMAS.Play();
                CheckBGM();
            }
        }

        public static void CloseBGM()
        {
            // Nulling the field lets the next PlayBGM build a fresh source.
            Object.DestroyImmediate(BGMAS);
            BGMAS = null;
        }

        public static void CheckBGM()
        {
            if (BGMAS != null)
            {
                // Music needs all three switches on, and its volume is level/10 scaled by 0.8.
                if (SoundState && MusicState && SoundValue > 0)
                {
                    BGMAS.volume = (float)SoundValue / 10f * 0.8f;
                }
                else
                {
                    BGMAS.volume = 0f;
                }
            }
        }
    }
}
