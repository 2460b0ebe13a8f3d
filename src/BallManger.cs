/*
 * Routes ball-level work to whichever level object is active. Init picks that level from the level
 * type and hands it its data; every other call is forwarded to it. GetProgress and Clean cope with
 * no level being set, but the other forwarders need Init to have run first. Invading always goes
 * to the common level, whatever level is active.
 */
using UnityEngine;

namespace jalvoLia
{
    public class BallManger : Singleton<BallManger>
    {
        private LevelCoomon _levelCoomon;
        private LevelBase _curLevel;
        /// <summary>
        /// The common level is built once here and reused by each Init that selects a common level.
        /// </summary>
        private BallManger()
        {
            _levelCoomon = new LevelCoomon();
        }
        public void Init(int curLevel, LevelStruct level)
        {
            // Only the Common type assigns a level here; for any other type, _curLevel keeps
            // whatever value it already had.
            switch ((LevelType)level.Type)
            {
                case LevelType.Common:
                    _curLevel = _levelCoomon;
                    break;
                case LevelType.Reward:
                    break;
                default:
                    break;
            }
            _curLevel.SetLevelData(curLevel, level);
        }

        public void Start()
        {
            // Starts the level's timer. Call this after Init, which sets the level it runs on.
            _curLevel.SetTimer();
        }

        public float GetCurProgress()
        {
            return _curLevel.GetCurProgress();
        }
        public Transform GetBarrierTran()
        {
            return _curLevel.GetBarrierTran();
        }

        public Transform[] GetBarrierTrans()
        {
            return _curLevel.GetBarrierTrans();
        }

        /// <summary>
        /// Returns 0 when no level has been chosen yet, so progress can be read before Init.
        /// </summary>
        public int GetProgress()
        {
            if (_curLevel == null)
            {
                return 0;
            }
            return _curLevel.LevelProgress;
        }

        public void Clean()
        {
            // Skipped when Init has never chosen a level.
            if (_curLevel != null)
            {
                _curLevel.CleanAllBallList();
            }
        }

        public void OnIce(bool isActive)
        {
            _curLevel.OnIce(isActive);
        }

        public void Pause()
        {
            _curLevel.Pause();
        }

        public void Stop()
        {
            _curLevel.Stop();
        }

        public void Continue()
        {
            _curLevel.Continue();
        }

        public void Divide(Vector3 pos, BallVO ballVO)
        {
            _curLevel.Divide(pos, ballVO);
        }

        public BarrierBase CreateOne(Vector3 pos, int venomID, float hitCount, int childFlag)
        {
            // Forwards to the active level and returns the barrier it creates.
            return _curLevel.CreateOneBall(pos, venomID, hitCount, childFlag);
        }

        public void Invading()
        {
            _levelCoomon.Invading();
        }

    }
}
