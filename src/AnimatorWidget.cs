/*
 * Wraps an Animator so a state can be played by name and a callback fired once that state
 * finishes. Play starts the state and turns the completion check back on. Update then watches
 * normalized time on the chosen layer until it reaches 1. At that point it runs and clears the
 * callback, optionally destroys the object, and stops watching until the next Play.
 */
using System;
using UnityEngine;

namespace jalvoLia
{
    public class AnimatorWidget : MonoBehaviour
    {
        /// <summary>
        /// 动画组件
        /// </summary>
        public Animator Animer;

        /// <summary>
        /// 播放完成后删除对象
        /// </summary>
        public bool IsDestory = false;

        /// <summary>
        /// 动画播放完回调函数
        /// </summary>
        private Action finishCallback = null;

        /// <summary>
        /// 动画层索引
        /// </summary>
        private int _LayerIndex = 0;

        /// <summary>
        /// 是否暂停
        /// </summary>
        private bool _IsPause = false;

        private void Awake()
        {
            if (Animer == null)
            {
                Animer = GetComponent<Animator>();
            }
            _IsPause = false; _LayerIndex = 0;
        }

        private void Update()
        {
            if (!_IsPause)
            {
                // The integer part of normalizedTime counts completed loops, so a value of 1 or
                // more means the state has played through at least once.
                if (Animer.GetCurrentAnimatorStateInfo(_LayerIndex).normalizedTime >= 1)
                {
                    if (finishCallback != null)
                    {
                        finishCallback.Invoke();
                        // Cleared after the call, so a callback that registers a new one through
                        // SetCallback has it discarded.
                        finishCallback = null;
                    }
                    if (IsDestory)
                    {
                        Destroy(gameObject);
                    }
                    // Stops the completion check, not the Animator. Pause and Recover toggle
                    // Animator.enabled instead and leave this flag alone.
                    _IsPause = true;
                }
            }

        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="name">Name.</param>
        public void Play(string name)
        {
            if (!Animer.enabled)
            {
                Animer.enabled = true;
            }
            // On an inactive object nothing is played and the check stays off, though a callback
            // set through Play(name, callback) remains stored.
            if (this.gameObject.activeInHierarchy)
            {
                Animer.Play(name);
                // A zero-length update applies the Play request now. The next Update then reads
                // the new state rather than the previous one, whose normalized time may already be
                // 1 and would fire the callback at once.
                Animer.Update(0);
                _IsPause = false;
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="callback">Callback.</param>
        public void Play(string name, Action callback)
        {
            SetCallback(callback);
            Play(name);
        }

        /// <summary>
        /// 恢复动画
        /// </summary>
        public void Recover()
        {
            Animer.enabled = true;
        }

        /// <summary>
        /// 暂停动画
        /// </summary>
        public void Pause()
        {
            Animer.enabled = false;
        }

        /// <summary>
        /// 添加动画层索引
        /// </summary>
        /// <param name="layerIndex">Layer index.</param>
        public void AddStateInfo(int layerIndex)
        {
            if (layerIndex >= 0 && layerIndex < Animer.layerCount)
            {
                _LayerIndex = layerIndex;
            }
            else
            {
                // An out-of-range index falls back to layer 0 and logs an error, e.g. index 3 on
                // an Animator with 2 layers.
                _LayerIndex = 0;
                Debug.LogError("动画层数错误：" + layerIndex);
            }
        }



        /// <summary>
        /// 添加播放完回到函数
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void SetCallback(Action callback)
        {
            finishCallback = callback;
        }
    }
}
