/*
 * Shows an item's icon and countdown line. SetItem subscribes to the item's countdown and timeout
 * events and copies its sprite and line colour. Each countdown update redraws the LineRenderer
 * along the marker children of CountDownPosTran, and a timeout destroys this object.
 */
using UnityEngine;

namespace jalvoLia{
	public class UIItemIconRenderer : MonoBehaviour {
		public LineRenderer CountDown;
		public Transform CountDownPosTran;
		public UnityEngine.UI.Image Icon;

		private int _posCount;
		private ItemBase _item;
		// Use this for initialization
		void Start () {
			_posCount = CountDownPosTran.childCount;
		}
		
		void UpdateCountDown(float time) {
			var lineCount = _posCount - 1;
			// Progress runs over 6 seconds. With 5 markers (4 segments) and time 3, percent is
			// 0.5*4=2, index 2, fraction 0. At time 0 percent is 4, so the fraction becomes 1 and
			// index drops to 3, ending exactly on the last marker.
			var percent = 1 - Mathf.Clamp01(time / 6f);
			percent *= lineCount;
			int index = Mathf.FloorToInt(percent);

			if (percent >= lineCount) percent = 1;
			else percent -= index;			
            if (index >= lineCount) index--;
			
			// The line covers the markers up to index, plus one interpolated end point between
			// index and index+1.
			CountDown.positionCount = index + 2;
			var pos = Vector3.Lerp(CountDownPosTran.GetChild(index).transform.position
			, CountDownPosTran.GetChild (index + 1).transform.position, percent);
			pos.z = -1f;
			CountDown.SetPosition(index + 1, pos);

			for (int i = 0; i <= index; i++) {
				var localPos = CountDownPosTran.GetChild (i).transform.position;
				// Full markers alternate z between 0 and -0.5; the moving end point uses -1.
				localPos.z = i % 2 == 0 ? 0f : -0.5f;
				CountDown.SetPosition(i, localPos);
            }
        }

		void ItemTimeOut() {
			GameObject.Destroy(this.gameObject);
		}

		public void SetItem(ItemBase item) {
			_item = item;
			item.EventItemCountDownUpdate.AddListener(UpdateCountDown);
			item.EventItemTimeOut.AddListener(ItemTimeOut);
			Icon.sprite = item.ItemIconSprite;

			Color color = item.CDLineColor;
			CountDown.startColor = CountDown.endColor = color;
		}
	}
}
