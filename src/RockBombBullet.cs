/*
 * Represents the short-lived blast of a rocket. SetProperty scales it, and OnStart places it,
 * spawns a Weapon_4 hit effect at the same scale and registers a timer that cleans it up after
 * about one frame. Its trigger logic is empty, so the blast stays until that timer or another
 * caller cleans it. Clean cancels a still-pending timer before the base cleanup.
 */
using System;
using UnityEngine;


namespace jalvoLia
{
    /// <summary>
    /// rock bomb
    /// </summary>
    public class RockBombBullet : Bullet
    {
        /// <summary>
        /// result collider
        /// </summary>
        public Collider2D bombRange;

        /// <summary>
        /// time,result open time
        /// </summary>
        private const float DELAY = 0.1f;

        private HitEffect _hitEffect;

        private float _scale = 0;


        private Timer _timer;


        private void Awake()
        {
            AwakeInit();
            _hitEffect = new HitEffect();
        }


        public void SetProperty(float atk,float scale)
        {
            if(_atk!= atk)
            {
                _atk = atk;
            }
            _scale = scale;
            // Scale must be set before OnStart, because OnStart passes _tran.localScale to the hit
            // effect.
            _tran.localScale = Vector2.one * _scale;
        }

        public void OnStart(Vector2 pos)
        {
            _tran.localPosition = pos;            
            _hitEffect.Spawn(pos, _tran.localScale, HitEffect.Type.Weapon_4, true);
            // The delay is this frame's Time.deltaTime, so cleanup comes about one frame later.
            _timer = Timer.Register(Time.deltaTime,Clean);
        }



        public override void OnTriggerLogic(float ballValue = 0)
        {
        }

        public override void Clean()
        {                  
            // The cancel is skipped when there is no timer or it is already cancelled.
            if(_timer != null && _timer.isCancelled == false)
            {
                _timer.Cancel();
            }
            base.Clean();
        }



    }
}
