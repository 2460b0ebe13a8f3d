/*
 * Shows one string in a UI Text; SetData is virtual so subclasses can display items differently.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class SlotsItemWidget : MonoBehaviour
    {
        public RectTransform tran;
        public Text txtContent;

        public virtual void SetData(string data)
        {
            txtContent.text = data;
        }
    }
}
