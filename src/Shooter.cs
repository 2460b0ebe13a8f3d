/*
 * Abstract firing strategy. Subclasses copy what they need from shooter settings in Operation and
 * spawn bullets in Fire. Init applies the settings and then stores the shoot point, while Reset
 * only reapplies settings and keeps the shoot point. The distance property is the interval that
 * weapons and wingmen wait between Fire calls.
 */
using UnityEngine;

namespace jalvoLia
{
    public abstract class Shooter
    {
        #region Protected Variables

        protected float _distance;
        protected float _fireCountFrame;
        protected float _buttleSpeed;
        protected float _atk;
        protected float _dir;        
        protected float _fireOffset;
        protected float _moveIndex; 
        
        protected Transform _shootPoint;

        #endregion

        #region Public Properties

        public float distance { get { return _distance; } }
        #endregion

        #region Abstract Methods

        public abstract void Fire();
        
        protected abstract void Operation(ShooterVO vo);

        #endregion

        public void Init(ShooterVO vo, Transform parent)
        {
            Reset(vo);
            _shootPoint = parent;
        }

        public void Reset(ShooterVO vo)
        {
            Operation(vo);
        }
    }
}
