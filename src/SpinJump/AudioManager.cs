/*
 * Plays music and sound effects by pooling AudioSource components added to one scene object, and
 * keeps three on/off preferences in PlayerPrefs. Awake registers the component as the static
 * Instance and empties both pools, and every Play call reaches AudioCp and the host object through
 * that Instance. Each Play call reuses the first source in its pool that is not playing, or else
 * adds a new one, so a pool only grows while its object lives. The music and sound switches become
 * volume 0 or 1 at the moment a clip starts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpinJump
{
    public class AudioManager : MonoBehaviour
    {

        public static AudioManager Instance;
        /// <summary>
        /// Sound-effect pool. It is static, so static members can reach it and it outlives the
        /// components it holds, which is why Awake clears it.
        /// </summary>
        static List<AudioSource> List_SoundAS = new List<AudioSource>();
        static List<AudioSource> List_MusicAS = new List<AudioSource>();
        /// <summary>
        /// Clips addressed by integer id in PlayMusic, PlaySound(int), Stop and IsPlayingClip; an
        /// id outside the array throws.
        /// </summary>
        public AudioClip[] AudioCp;

        //音乐（勾选为开
        public static bool MusicSwitch
        {
            // A missing key reads as 1, so music is on by default.
            get { return PlayerPrefs.GetInt("SpinJumpMusicSwitch", 1) == 1; }
            set
            {
                if (value == true)
                {
                    PlayerPrefs.SetInt("SpinJumpMusicSwitch", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("SpinJumpMusicSwitch", 0);
                }
                // Applies the new state to music already playing: the stored 1 or 0 becomes volume
                // 1 or 0 on every pooled music source. Sound effects get no such update; the sound
                // switch only affects the next PlaySound.
                for (int i = 0; i < List_MusicAS.Count; i++)
                {
                    List_MusicAS[i].volume = PlayerPrefs.GetInt("SpinJumpMusicSwitch");
                }
            }
        }

        //音效（勾选为开
        public static bool SoundSwitch
        {
            get { return PlayerPrefs.GetInt("SpinJumpSoundSwitch", 1) == 1; }
            set
            {
                if (value == true)
                {
                    PlayerPrefs.SetInt("SpinJumpSoundSwitch", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("SpinJumpSoundSwitch", 0);
                }
            }
        }

        //静音（勾选状态为开通
        public static bool Switch
        {
            get
            {
                return PlayerPrefs.GetInt("SpinJumpAudioSwitch", 1) == 1;
            }
            // Master mute: drives AudioListener.volume for all audio and stores that volume, cast
            // to 1 or 0.
            set
            {
                if (value == true)
                {
                    AudioListener.volume = 1;
                }
                else
                {
                    AudioListener.volume = 0;
                }
                PlayerPrefs.SetInt("SpinJumpAudioSwitch", (int)(AudioListener.volume));
            }
        }

        //检查音效是否播放完
        public static bool IsPlaying
        {
            get
            {
                // True if any sound-effect source is playing; music sources are not checked, and
                // an empty pool gives false.
                for (int i = 0; i < List_SoundAS.Count; ++i)
                {
                    if (List_SoundAS[i].isPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool IsPlayingClip(int id)
        {
            for (int i = 0; i < List_SoundAS.Count; i++)
            {
                // Matches by clip reference, so a clip started through PlaySound(AudioClip) counts
                // only if it is the same asset as AudioCp[id].
                if (List_SoundAS[i].isPlaying && List_SoundAS[i].clip == Instance.AudioCp[id])
                {
                    return true;
                };
            }
            return false;
        }

        //总控制
        void Awake()
        {
            Instance = this;
            // The static pools survive a scene reload while the components in them are destroyed
            // with the old object, so they are emptied before this instance adds fresh ones.
            List_SoundAS.Clear();
            List_MusicAS.Clear();

            // Reapplies the stored master mute at startup, since AudioListener.volume itself is
            // not saved.
            if (Switch)
                AudioListener.volume = 1f;
            else
                AudioListener.volume = 0f;
        }

        //播放音乐
        public static void PlayMusic(int id)
        {
            //使用空闲的AS
            for (int i = 0; i < List_MusicAS.Count; i++)
            {
                // The first idle source wins; a looping source keeps playing, so it is not reused
                // until stopped.
                if (!List_MusicAS[i].isPlaying)
                {
                    List_MusicAS[i].clip = Instance.AudioCp[id];
                    List_MusicAS[i].volume = MusicVolume(id);
                    List_MusicAS[i].loop = true;

                    List_MusicAS[i].Play();
                    return;
                }
            }

            //没有空闲的
            List_MusicAS.Add(Instance.gameObject.AddComponent<AudioSource>());
            // Reached only when every pooled source is busy; the new source is appended and set up
            // through its last index.
            List_MusicAS[List_MusicAS.Count - 1].playOnAwake = false;
            List_MusicAS[List_MusicAS.Count - 1].clip = Instance.AudioCp[id];
            List_MusicAS[List_MusicAS.Count - 1].volume = MusicVolume(id);
            List_MusicAS[List_MusicAS.Count - 1].loop = true;

            List_MusicAS[List_MusicAS.Count - 1].Play();
        }

        //播放音效
        public static void PlaySound(int id, bool loop = false)
        {
            // Same pooling as PlayMusic, but the loop flag comes from the caller, so a looping
            // effect holds its source until Stop.
            for (int i = 0; i < List_SoundAS.Count; i++)
            {
                if (!List_SoundAS[i].isPlaying)
                {
                    List_SoundAS[i].clip = Instance.AudioCp[id];
                    List_SoundAS[i].volume = SoundVolume(id);
                    List_SoundAS[i].loop = loop;
                    List_SoundAS[i].Play();
                    return;
                }
            }

            List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
            List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
            List_SoundAS[List_SoundAS.Count - 1].clip = Instance.AudioCp[id];
            List_SoundAS[List_SoundAS.Count - 1].volume = SoundVolume(id);
            List_SoundAS[List_SoundAS.Count - 1].loop = loop;
            List_SoundAS[List_SoundAS.Count - 1].Play();
        }
        //播放音效2
        public static void PlaySound(AudioClip _ac, float _volume = 1, bool _loop = false)
        {

            for (int i = 0; i < List_SoundAS.Count; i++)
            {
                if (!List_SoundAS[i].isPlaying)
                {
                    List_SoundAS[i].clip = _ac;
                    // This overload bypasses AudioCp and SoundVolume: the switch is checked inline
                    // and _volume is used as given, e.g. 0.5 plays at half volume when sounds are
                    // on and 0 when off.
                    List_SoundAS[i].volume = SoundSwitch == false ? 0 : _volume;
                    List_SoundAS[i].loop = _loop;
                    List_SoundAS[i].Play();
                    return;
                }
            }

            List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
            List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
            List_SoundAS[List_SoundAS.Count - 1].clip = _ac;
            List_SoundAS[List_SoundAS.Count - 1].volume = SoundSwitch == false ? 0 : _volume;
            List_SoundAS[List_SoundAS.Count - 1].loop = _loop;
            List_SoundAS[List_SoundAS.Count - 1].Play();
        }

        //停止音效
        public static void Stop(int id)
        {
            // Stops every playing sound-effect source that holds AudioCp[id], not just the first;
            // music sources are untouched.
            for (int i = 0; i < List_SoundAS.Count; i++)
            {
                if (List_SoundAS[i].isPlaying && List_SoundAS[i].clip == Instance.AudioCp[id])
                {
                    List_SoundAS[i].Stop();
                };
            }
        }


        //音量控制
        static float MusicVolume(int id)
        {
            // Only the switch decides the result; id does not change it, so music always starts at
            // 0 or 1.
            if (!MusicSwitch)
                return 0f;

            return 1;
        }
        static float SoundVolume(int id)
        {
            if (!SoundSwitch)
                return 0f;
            return 1;
        }

    }
}
