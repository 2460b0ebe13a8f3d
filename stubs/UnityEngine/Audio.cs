// Stand-in for Unity's UnityEngine.AudioSource (the engine cannot be had here): it plays nothing, but keeps what
// plays: isPlaying follows Play/Stop, and PlayedClip/PlayedVolume hold the clip and volume of the last Play or
// PlayOneShot, so that the start can print what the audio plays.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        // Stand-in only: the clip of the last Play or PlayOneShot.
        public AudioClip PlayedClip { get; private set; }

        // Stand-in only: the volume that clip was played at (volume, times volumeScale for a one-shot).
        public float PlayedVolume { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            PlayedClip = clip;
            PlayedVolume = volume;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            PlayedClip = clip;
            PlayedVolume = volume * volumeScale;
        }
    }
}
