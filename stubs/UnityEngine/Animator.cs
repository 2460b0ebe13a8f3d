// Stand-in for Unity's UnityEngine.Animator (the engine cannot be had here): there are no clips, so a state runs for
// one frame: the state played (or the default one, from the animator's creation) reaches normalizedTime 1 on the
// next frame the animator is enabled. A clip's animation event is named on its prefab's line in Resources/Prefabs.txt
// (event=STATE:METHOD); the player loop sends it, as Unity's SendMessage, to the behaviours of that prefab's root
// (where the prefab holds its Animator) when the played state reaches its end, after Update.
using System.Collections.Generic;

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
        [System.NonSerialized]
        private string _event;
        [System.NonSerialized]
        private GameObject _eventTarget;
        private static readonly List<Animator> _playing = new List<Animator>();

        /// <summary>
        /// Always 1 in this stub, whatever the controller; Unity gives the controller's layer
        /// count.
        /// </summary>
        public int layerCount
        {
            get { return 1; }
        }

        public void Play(string stateName)
        {
            _playFrame = Time.frameCount;
            _finished = false;
            _eventTarget = Placeholders.EventTarget(gameObject, stateName, out _event);
            _playing.Remove(this);
            if (_eventTarget != null)
            {
                _playing.Add(this);
            }
        }

        // Applies a played state at once; Play here already does, as there are no clips to evaluate
        public void Update(float deltaTime)
        {
        }

        internal static void SendEndedEvents()
        {
            foreach (Animator animator in _playing.ToArray())
            {
                if (animator._destroyed || animator._eventTarget._destroyed)
                {
                    _playing.Remove(animator);
                }
                else if (animator.enabled && animator.gameObject.activeInHierarchy && Time.frameCount > animator._playFrame)
                {
                    _playing.Remove(animator);
                    foreach (MonoBehaviour behaviour in animator._eventTarget.GetComponents<MonoBehaviour>())
                    {
                        PlayerLoop.Send(behaviour, animator._event);
                    }
                }
            }
        }

        /// <summary>
        /// layerIndex is ignored in this stub; Unity reads the state of the layer given.
        /// </summary>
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
