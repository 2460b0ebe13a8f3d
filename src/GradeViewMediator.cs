/*
 * Runs the rating dialog. Clicking a star colours it and every star before it yellow and the rest
 * gray, and records the chosen count in _index. Exit and confirm both set the grade state and hide
 * the dialog. Confirm additionally opens the store page, but only when every star is chosen.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace jalvoLia
{
    public class GradeViewMediator : Mediator
    {
        /// <summary>
        /// Number of stars chosen. It is 0 until a star is clicked, and a value equal to
        /// btnStars.Length means a full rating.
        /// </summary>
        private int _index;
        private Color _colorGray = new Color(0.85882354f, 0.8627451f, 0.8627451f, 1);
        private Color _colorYellow = Color.yellow;
        private Color _colorGreen = Color.green;

        public GradeViewMediator(string name, GradeView viewComponent) : base(name, viewComponent)
        {
        }

        private GradeView View
        {
            get { return (GradeView)ViewComponent; }
        }

        public override void OnRegister()
        {
            base.OnRegister();
            View.btnConfirm.onClick.AddListener(OnClickConfirm);
            View.btnExit.onClick.AddListener(OnClickExit);
            for (int i = 0; i < View.btnStars.Length; i++)
            {
                // Copying i gives each listener its own index; a for-loop variable captured
                // directly is shared by all the closures.
                int temp = i;
                View.btnStars[i].onClick.AddListener(() => { OnClickStar(temp); });
            }
        }

        private void OnClickStar(int index)
        {
            int len = View.btnStars.Length;
            int temp = index + 1;

            // Once all stars are chosen, the rating is locked and later clicks are ignored.
            // Clicking index 2 of 5 sets temp to 3: stars 0 to 2 turn yellow, 3 and 4 gray, _index
            // becomes 3 and the label is gray. Clicking index 4 sets _index to 5 and turns the
            // label green.
            if (_index == len)
            {
                return;
            }

            for (int i = 0; i < temp; i++)
            {
                View.btnStars[i].image.color = _colorYellow;
            }
            for (int i = temp; i < len; i++)
            {
                View.btnStars[i].image.color = _colorGray;
            }

            _index = temp;
            if (_index == len)
            {
                View.txtContent.color = _colorGreen;
            }
            else
            {
                View.txtContent.color = _colorGray;
            }
        }

        private void OnClickExit()
        {
            // Closing by either button sets grade state 1 before hiding.
            GameGlobalData.SetGradeState(1);
            Singleton<UIViewManager>.Instance.HideView(UINameConst.GRADE_VIEW);
        }

        private void OnClickConfirm()
        {
            OnClickExit();
            if (_index == View.btnStars.Length)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.zalletor.guncraft");
            }
        }
    }//class
}//namespace
