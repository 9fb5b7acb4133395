/*
 * Plays clips from one shared clip array through two pools of AudioSource components added to the
 * Instance object. One pool holds looping music and the other holds sound effects. Each play call
 * reuses the first source in its pool that is not playing, and adds a new component only when
 * every source is busy, so Awake must have set Instance before any call. The music flag, the sound
 * flag and a master switch are stored through BelviniaBecueTogetherHelp as 1 or 0. The music and
 * sound flags set each source's volume to 1 or 0, while the master switch drives
 * AudioListener.volume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BecueTogether
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;

        /// <summary>
        /// Clips are addressed by index, so every int id passed to the play and stop methods must
        /// fall inside this array.
        /// </summary>
        public AudioClip[] AudioCp;

        /// <summary>
        /// These static pools outlive any one instance, and their entries are components on the
        /// Instance object.
        /// </summary>
        static List<AudioSource> List_SoundAS = new List<AudioSource>();
        static List<AudioSource> List_MusicAS = new List<AudioSource>();

        public static bool MusicSwitch
        {
            set
            {
                if (value)
                {
                    BelviniaBecueTogetherHelp.SetInt("MusicSwitch", 1);
                }
                else
                {
                    BelviniaBecueTogetherHelp.SetInt("MusicSwitch", 0);
                }
                // Music that is already playing is muted or restored at once, because each music
                // source takes the stored 1 or 0 as its volume.
                foreach (AudioSource _as in List_MusicAS)
                {
                    _as.volume = BelviniaBecueTogetherHelp.GetInt("MusicSwitch");
                }
            }
            // An unset key reads as 1, so music is on by default.
            get { return BelviniaBecueTogetherHelp.GetInt("MusicSwitch", 1) == 1; }
        }

        public static bool SoundSwitch
        {
            set
            {
                if (value)
                {
                    BelviniaBecueTogetherHelp.SetInt("SoundSwitch", 1);
                }
                else
                {
                    BelviniaBecueTogetherHelp.SetInt("SoundSwitch", 0);
                }
            }
            get { return BelviniaBecueTogetherHelp.GetInt("SoundSwitch", 1) == 1; }
        }

        public static bool Switch
        {
            set
            {
                if (value)
                {
                    AudioListener.volume = 1;
                }
                else
                {
                    AudioListener.volume = 0;
                }

                // The cast turns the listener volume just set into 1 or 0, so the stored value
                // matches the flag.
                BelviniaBecueTogetherHelp.SetInt("AudioSwitch", (int)AudioListener.volume);
            }
            get { return BelviniaBecueTogetherHelp.GetInt("AudioSwitch", 1) == 1; }
        }

        public static bool IsPlaying
        {
            get
            {
                // Only the sound pool is checked, and a looping sound keeps this true until it is
                // stopped.
                foreach (AudioSource _as in List_SoundAS)
                {
                    if (_as.isPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private void OnDestroy()
        {
            // The pooled sources are components of this object and go with it, so the lists are
            // emptied rather than left holding destroyed sources.
            List_SoundAS.Clear();
            List_MusicAS.Clear();
        }

        private void Awake()
        {
            Instance = this;
            // Reapplies the stored master switch so the listener starts at volume 1 or 0.
            if (Switch)
            {
                AudioListener.volume = 1;
            }
            else
            {
                AudioListener.volume = 0;
            }
        }

        //获取一个未被使用的AS
        public static void PlayMusic(int id)
        {
            // A muted source still counts as playing, so switching music off silences tracks
            // without freeing their sources.
            foreach (AudioSource _as in List_MusicAS)
            {
                if (!_as.isPlaying)
                {
                    _as.clip = Instance.AudioCp[id];
                    _as.volume = MusicVolume(id);
                    _as.loop = true;
                    _as.Play();
                    return;
                }
            }
            // Every source is busy, so a new one is added to the Instance object with playOnAwake
            // off, which means it plays only through the calls below.
            List_MusicAS.Add(Instance.gameObject.AddComponent<AudioSource>());
            List_MusicAS[List_MusicAS.Count - 1].playOnAwake = false;
            List_MusicAS[List_MusicAS.Count - 1].clip = Instance.AudioCp[id];
            List_MusicAS[List_MusicAS.Count - 1].volume = MusicVolume(id);
            List_MusicAS[List_MusicAS.Count - 1].loop = true;
            List_MusicAS[List_MusicAS.Count - 1].Play();
        }

        //获取一个未被使用的AS
        public static void PlaySound(int id, bool loop = false)
        {
            foreach (AudioSource _as in List_SoundAS)
            {
                if (!_as.isPlaying)
                {
                    _as.clip = Instance.AudioCp[id];
                    _as.volume = SoundVolume(id);
                    _as.loop = loop;
                    _as.Play();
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

        /// <summary>
        /// Uses the same pooling as the id overload but plays a clip passed in directly, taking the
        /// volume straight from SoundSwitch.
        /// </summary>
        public static void PlaySound(AudioClip _ac, bool loop = false)
        {
            foreach (AudioSource _as in List_SoundAS)
            {
                if (!_as.isPlaying)
                {
                    _as.clip = _ac;
                    _as.volume = SoundSwitch ? 1 : 0;
                    _as.loop = loop;
                    _as.Play();
                    return;
                }
            }
            List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
            List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
            List_SoundAS[List_SoundAS.Count - 1].clip = _ac;
            List_SoundAS[List_SoundAS.Count - 1].volume = SoundSwitch ? 1 : 0;
            List_SoundAS[List_SoundAS.Count - 1].loop = loop;
            List_SoundAS[List_SoundAS.Count - 1].Play();
        }

        /// <summary>
        /// Stops every sound source that is playing the clip at this id, since the same clip may
        /// run on several sources at once; music sources are not searched.
        /// </summary>
        public static void Stop(int id)
        {
            foreach (AudioSource _as in List_SoundAS)
            {
                if (_as.isPlaying && _as.clip == Instance.AudioCp[id])
                {
                    _as.Stop();
                }
            }
        }

        /// <summary>
        /// Returns 1 when music is on and 0 otherwise.
        /// </summary>
        static float MusicVolume(int id)
        {
            if (MusicSwitch)
            {
                return 1;
            }
            return 0;
        }

        static float SoundVolume(int id)
        {
            if (SoundSwitch)
            {
                return 1;
            }
            return 0;
        }
    }
}
