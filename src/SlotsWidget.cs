/*
 * Animates a vertical slot-machine reel of UI items by having Update call whichever method
 * _logicCallback currently points to. Roll scrolls the items down and moves each one that passes
 * _maxDistance back to the top with the next value from _datas. Awake picks a random target index
 * _rate, and each time a recycled item receives that value a round is counted. After maxRound
 * rounds, the next item that crosses the bottom switches the reel to ResetDown, which slides the
 * items back up while slowing. The speed eases from rollMaxSpeed toward rollMinSpeed, using a lerp
 * factor that grows with every recycle.
 */
using UnityEngine;
using UnityEngine.UI;
namespace jalvoLia
{
    public class SlotsWidget : MonoBehaviour
    {
        [Range(1, 10)]
        public int maxRound;
        [Range(1, 500)]
        public float rollMaxSpeed;
        [Range(1, 500)]
        public float rollMinSpeed;
        [Range(0, 1)]
        public float speedOffset;
        public float width, height;
        public VerticalLayoutGroup group;
        public SlotsItemWidget[] items;
        private float _spcaing;
        private RectTransform _tran;
        private bool _pause;
        private float _maxDistance;
        private int _length;
        private float _yOrigin;
        private int _datasLength;
        private int _dataIndex;
        private int _itemIndex;
        private int _rate;
        private float _curRound;
        private float _curRollSpeed;
        private float _speedIndex;
        private System.Action _logicCallback;
        private int[] _datas = new int[] { 4, 6, 2, 7, 8, 9 };
        void Awake()
        {
            _spcaing = group.spacing;
            // The layout group is turned off so it does not override the anchoredPosition changes
            // made by hand in Roll.
            group.enabled = false;
            _tran = transform as RectTransform;
            _tran.sizeDelta = new Vector2(width, height);
            _pause = false;
            _length = items.Length;
            // Bottom threshold; for example, height 100 with 3 items gives -50 - 200 = -250.
            _maxDistance = -height / 2 - height * (_length - 1);
            // Top restart height; with height 100 and 3 items it is -50 + 100 = 50.
            _yOrigin = -height / 2 + height * (_length - 2);
            // InitData shows _datas[0] up to _datas[_length-1], so the next value handed out by
            // UpdateData follows the last one shown.
            _dataIndex = _length - 1;
            _datasLength = _datas.Length;
            _rate = Random.Range(0, _datasLength);
            Debug.Log(_datas[_rate]);
            _curRound = 0;
            _speedIndex = 0;
            _itemIndex = 0;
            _curRollSpeed = rollMaxSpeed;
            // Divided by maxRound so that each recycle adds speedOffset/maxRound to the lerp
            // factor; for example, 0.5 with 5 rounds adds 0.1.
            speedOffset /= maxRound;
            _logicCallback = Roll;
        }
        void Start()
        {
            InitData();
        }
        void Update()
        {
            if (!_pause)
            {
                _logicCallback?.Invoke();
            }
        }
        private void Roll()
        {
            // The lerp t is _speedIndex * deltaTime and starts at 0, so the speed stays at
            // rollMaxSpeed until the first recycle.
            _curRollSpeed = Mathf.Lerp(_curRollSpeed, rollMinSpeed, _speedIndex * Time.deltaTime);
            for (int i = 0; i < _length; i++)
            {
                items[i].tran.anchoredPosition -= new Vector2(0, _curRollSpeed * Time.deltaTime);
                if (items[i].tran.anchoredPosition.y <= _maxDistance)
                {
                    if (_curRound >= maxRound)
                    {
                        // Records the item two places after the one that crossed, wrapping around;
                        // break leaves the remaining items unmoved this frame.
                        _itemIndex = (i + 2) % _length;
                        Debug.Log(_itemIndex);
                        _logicCallback = ResetDown;
                        break;
                    }
                    // Keeps x and snaps y to the top restart height.
                    items[i].tran.anchoredPosition = new Vector2(items[i].tran.anchoredPosition.x, _yOrigin);
                    UpdateData(i);
                    _speedIndex += speedOffset;
                }
            }
        }
        private void ResetDown()
        {
            // Items now move upward while the speed decays toward 0; at 1 or below, the speed
            // resets to rollMinSpeed, ResetUp is installed and _pause stops Update from invoking
            // anything.
            _curRollSpeed = Mathf.Lerp(_curRollSpeed, 0, Time.deltaTime);
            for (int i = 0; i < _length; i++)
            {
                items[i].tran.anchoredPosition += new Vector2(0, _curRollSpeed * Time.deltaTime);
            }
            if (_curRollSpeed <= 1)
            {
                _curRollSpeed = rollMinSpeed;
                _logicCallback = ResetUp;
                _pause = true;
            }
        }
        private void ResetUp()
        {
            _curRollSpeed = Mathf.Lerp(_curRollSpeed, 0, Time.deltaTime);
            for (int i = 0; i < _length; i++)
            {
                Debug.Log(_curRollSpeed);
                items[i].tran.anchoredPosition += new Vector2(0, _curRollSpeed * Time.deltaTime);
            }
            if (_curRollSpeed <= 1)
            {
                _pause = true;
            }
        }
        /// <summary>
        /// Needs _length to be no more than _datas.Length, which is 6 here, because item i shows
        /// _datas[i]; it runs from Start, after Awake has set _length.
        /// </summary>
        public void InitData()
        {
            for (int i = 0; i < _length; i++)
            {
                items[i].SetData(_datas[i].ToString());
            }
        }

        private void UpdateData(int index)
        {
            // Pre-increment, then wrap; with 6 values, index 5 becomes 0.
            _dataIndex = (++_dataIndex) % _datasLength;
            if (_dataIndex == _rate)
            {
                _curRound++;
                Debug.Log("@#@#");
            }
            items[index].SetData(_datas[_dataIndex].ToString());
        }
    }
}
