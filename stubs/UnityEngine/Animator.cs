// Stand-in for Unity's UnityEngine.Animator (the engine cannot be had here): there are no clips, so a state runs for
// one frame: the state played (or the default one, from the animator's creation) reaches normalizedTime 1 on the
// next frame the animator is enabled.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
    }

    public class Animator : Behaviour
    {
        // Not copied by Instantiate: a clone starts its default state afresh.
        [System.NonSerialized]
        private int _playFrame = Time.frameCount;
        [System.NonSerialized]
        private bool _finished;

        public int layerCount
        {
            get { return 1; }
        }

        public void Play(string stateName)
        {
            _playFrame = Time.frameCount;
            _finished = false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (enabled && Time.frameCount > _playFrame)
            {
                _finished = true;
            }
            return new AnimatorStateInfo(_finished ? 1f : 0f);
        }
    }
}
