/*
 * Plays sound effects from a growing pool of AudioSource components and music from one separate
 * looping source, scaling each volume by the static on/off factor vol. Play and PlayExplode reuse
 * the first idle pooled source and add a component only when all are busy, so the pool grows to
 * the largest number of overlapping sounds. Btn_Sounds flips vol between 0 and 1, stores it and
 * mutes or unmutes existing sources, while later sounds pick vol up through their volume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject
{
    public class MusicCtrl : MonoBehaviour
    {
        public static MusicCtrl Instance;

        /// <summary>Named sounds, as indexes into AudioCp (9 is the button sound the other buttons play).</summary>
        public enum SoundEnum { UI_Back = 1, Button = 9 }
        public enum Music { Click = 9 }

        public tk2dSprite SPsound;//开关

        public static float vol;//初始化设置 音量开关
        private List<AudioSource> AudioSrc = new List<AudioSource>();
        public AudioClip[] AudioCp;
        public AudioClip[] AudioEx;
        public AudioClip[] AudioBGM;
        private AudioSource BGMAS;
        // Use this for initialization
        void Awake()
        {
            Instance = this;
            vol = BelviniaSixCornersHelp.GetFloat("volume", 1);
            // Sprite id 7 is shown when vol is 0 and 8 when it is 1.
            SPsound.spriteId = (7 + (int)vol);
        }
        //播发 爆炸BOOM 声音
        public void PlayExplode()
        {
            float VOL = 1;
            // Skins 0, 2 and 4 get their own explosion volume, every other skin plays at full
            // volume, and the clip comes from AudioEx at the same skin index.
            switch (GameManager.SkinID)
            {
                case 0:
                    VOL = 0.1f;
                    break;
                case 2:
                    VOL = 0.3f;
                    break;
                case 4:
                    VOL = 0.5f;
                    break;
            }
            foreach (var i in AudioSrc)
            {
                if (!i.isPlaying)
                {
                    i.clip = AudioEx[GameManager.SkinID];
                    i.volume = VOL * vol;
                    i.loop = false;
                    i.Play();
                    return;
                }
            }
            // All pooled sources are busy, so a new one is added to this GameObject and kept for
            // reuse.
            AudioSrc.Add(this.gameObject.AddComponent<AudioSource>());
            AudioSrc[AudioSrc.Count - 1].playOnAwake = false;
            AudioSrc[AudioSrc.Count - 1].clip = AudioEx[GameManager.SkinID];
            AudioSrc[AudioSrc.Count - 1].volume = VOL * vol;
            AudioSrc[AudioSrc.Count - 1].loop = false;
            AudioSrc[AudioSrc.Count - 1].Play();
        }

        public void PlayBGM(int id)
        {
            // The music source is created on first use and kept out of the pool, so sound effects
            // never take it over and Stop never reaches it.
            if (BGMAS == null)
                BGMAS = this.gameObject.AddComponent<AudioSource>();
            else
                BGMAS.Stop();

            float VOL = 1;
            // Example: PlayBGM(1) with vol 1 loops AudioBGM[1] at 0.4; ids other than 0 and 1 play
            // at 1.
            switch (id)
            {
                case 0:
                    VOL = 0.5f;
                    break;

                case 1:
                    VOL = 0.4f;
                    break;
            }
            BGMAS.playOnAwake = false;
            BGMAS.clip = AudioBGM[id];
            BGMAS.volume = VOL * vol;
            BGMAS.loop = true;
            BGMAS.Play();
        }

        public void StopBGM()
        {
            if (BGMAS != null)
                BGMAS.Stop();
        }

        //播发 所有声音
        public void Play(int id, bool loop = false)
        {
            foreach (var i in AudioSrc)
            {
                if (!i.isPlaying)
                {
                    i.clip = AudioCp[id];
                    i.volume = VolumeCtrl(id) * vol;
                    i.loop = loop;
                    i.Play();
                    return;
                }
            }
            AudioSrc.Add(this.gameObject.AddComponent<AudioSource>());
            AudioSrc[AudioSrc.Count - 1].playOnAwake = false;
            AudioSrc[AudioSrc.Count - 1].clip = AudioCp[id];
            AudioSrc[AudioSrc.Count - 1].volume = VolumeCtrl(id) * vol;
            AudioSrc[AudioSrc.Count - 1].loop = loop;
            AudioSrc[AudioSrc.Count - 1].Play();
        }
        public void Stop(int id)
        {
            foreach (var i in AudioSrc)
            {
                // Stops every pooled source currently playing AudioCp[id], so all overlapping
                // copies end together.
                if (i.isPlaying && i.clip == AudioCp[id])
                {
                    i.Stop();
                }
            }
        }
        /// <summary>
        /// Per-index volume scale applied before vol; indexes not listed play at 1.
        /// </summary>
        private float VolumeCtrl(int id)
        {
            switch (id)
            {
                case 0:
                    return 0.6f;
                case 7://开始UI页面逞下落
                    return 0.3f;
                case 9:
                    return 0.3f;
                case 10://开始UI界面按下
                    return 0.2f;
                case 11://player 震动震动声
                    return 0.6f;
                default:
                    return 1;
            }
        }

        void Btn_Sounds()
        {
            LORMEMEX.Event("Music");
            // The switch sets the volume of later sounds and mutes or unmutes the sources
            // already created.
            if (vol == 0)
            {
                vol = 1;
                BelviniaSixCornersHelp.SetFloat("volume", 1);
            }
            else
            {
                vol = 0;
                BelviniaSixCornersHelp.SetFloat("volume", 0);
            }
            SPsound.spriteId = (7 + (int)vol);
            foreach (var i in AudioSrc)
                i.mute = vol == 0;
            // The music source is handled apart because it is not in the pool.
            if (BGMAS != null)
                BGMAS.mute = vol == 0;

        }
    }
}
