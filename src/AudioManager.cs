/*
 * Plays the game's audio from clips under Resources/Audio, through sources on one AudioManager
 * object created by Init, which must run before any play call. Music loops on one source, and
 * PlaySound layers one-shots on another. Each named clip also gets a source of its own, so
 * PlaySpeciSound restarts that clip rather than stacking it. SetAllVolume gives the music one
 * volume and every effect source the other.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 声音管理：背景音乐循环播放，音效叠加播放，特殊音效每个只占一个声道（重复播放时重新开始）
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        private const string AUDIO_PATH = "Audio/";
        private Dictionary<string, AudioClip> _clipDic;
        private Dictionary<string, AudioSource> _speciSourceDic;
        private AudioSource _bgmSource;
        private AudioSource _soundSource;
        private GameObject _root;

        private AudioManager()
        {
            _clipDic = new Dictionary<string, AudioClip>();
            _speciSourceDic = new Dictionary<string, AudioSource>();
        }

        public void Init(string[] clipNames)
        {
            _root = new GameObject("AudioManager");
            _bgmSource = _root.AddComponent<AudioSource>();
            _bgmSource.loop = true;
            _soundSource = _root.AddComponent<AudioSource>();
            for (int i = 0; i < clipNames.Length; i++)
            {
                var clip = Resources.Load<AudioClip>(AUDIO_PATH + clipNames[i]);
                // Only names passed here can be played. Any other name throws KeyNotFoundException
                // in the play methods.
                _clipDic[clipNames[i]] = clip;
                var source = _root.AddComponent<AudioSource>();
                source.clip = clip;
                _speciSourceDic[clipNames[i]] = source;
            }
            // Starting volumes come from GameGlobalData's BGM_VOLUME and SOUND_VOLUME.
            SetAllVolume(GameGlobalData.BGM_VOLUME, GameGlobalData.SOUND_VOLUME);
        }

        public void PlayBgm(string name)
        {
            _bgmSource.clip = _clipDic[name];
            _bgmSource.Play();
        }

        public void PlaySound(string name)
        {
            // PlayOneShot lets calls overlap on the shared source without cutting each other off.
            _soundSource.PlayOneShot(_clipDic[name]);
        }

        public void PlaySpeciSound(string name)
        {
            // Calling Play on a source that is already playing starts it again from the beginning.
            _speciSourceDic[name].Play();
        }

        public void SetAllVolume(float bgmVolume, float soundVolume)
        {
            _bgmSource.volume = bgmVolume;
            _soundSource.volume = soundVolume;
            foreach (var source in _speciSourceDic.Values)
            {
                source.volume = soundVolume;
            }
        }
    }
}
