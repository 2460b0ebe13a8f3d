/*
 * Lays out child icons at GridSize times their index, offset 550 up. Every frame each child eases
 * toward its slot, so appended or reordered children slide into place.
 */
using UnityEngine;

public class UIItemIcon : MonoBehaviour {
	public Vector2 GridSize;
	public float ApproachSpeed = 4.0f;

	protected RectTransform _rectTran;
	// Use this for initialization
	void Awake () {
		_rectTran = this.gameObject.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		for (int i=0; i < _rectTran.childCount; i++) {
			RectTransform item = _rectTran.GetChild(i) as RectTransform;
			// Each frame closes deltaTime*ApproachSpeed of the gap: at 4 and 60 fps that is about
			// 6.7 percent.
			item.anchoredPosition = Vector2.Lerp(item.anchoredPosition, GetAnchoredPos(i), Time.deltaTime * ApproachSpeed);
		}
	}

	Vector2 GetAnchoredPos(int index) {
		return GridSize * index + new Vector2(0, 550f);
	}

	public void AppendChild(Transform tran) {
		tran.SetParent(_rectTran);
		tran.SetAsLastSibling();
		(tran as RectTransform).anchoredPosition = GetAnchoredPos(_rectTran.childCount - 1);
	}
}
