/*
 * Mediates the battle HUD: it subscribes to battle notifications and turns them into level strip
 * and progress panel animations, coin and progress text, mark fades, item icons, boss warnings and
 * the sound toggle. Multi-step transitions are chained through animation and tween completion
 * callbacks, so RESULT_INIT, the result view and the ball invasion happen only after the preceding
 * animation ends. Level, coin, progress and sound values come from GameGlobalData and GameJson;
 * the toggled sound flag is written back through GameGlobalData.SetIsMusice. BATTLE_EXIT_GAME
 * moves both animated panels 3000 units away on each axis and BATTLE_HIDE moves them back by the
 * same amount.
 */
using DG.Tweening;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace jalvoLia
{
    public class BattleViewMediator : Mediator, IMediator
    {
        private float _curTimeScale = 0f;
        private Timer _timer;

        /// <summary>
        /// Animation names passed to AnimatorWidget.Play on the level strip and progress panel
        /// widgets.
        /// </summary>
        private const string LEVEL_ZOOMOUT = "LevelZoomOutAnim";
        private const string LEVEL_ZOOMIN = "LevelZoomInAnim";
        private const string LEVEL_RECOVER = "LevelRecoverAnim";
        private const string LEVEL_NEXT = "LevelNextAnim";
        private const string LEVEL_PROGRESS = "LevelProgressAnim";
        private const string LEVEL_PROGRESS_BACK = "LevelProgressBackAnim";
        private const string LEVEL_PROGRESS_MOVE = "LevelProgressMoveAnim";
      

        public BattleViewMediator(string name, BattleView viewComponent) : base(name, viewComponent)
        {
        }

        private BattleView View { get { return (BattleView)ViewComponent; } }

        public override void OnRegister()
        {
            base.OnRegister();
            // Both buttons share one handler; only one is active at a time, and either click flips
            // the setting.
            View.BtnSound.onClick.AddListener(OnClickSound);
            View.BtnNoSound.onClick.AddListener(OnClickSound);
            // Captured once at registration, so it reflects the coin icon's position at that
            // moment.
            GameGlobalData.CoinRecoverPos = View.TranCoin.position;                           
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(NotificationName.BATTLE_INIT);
            list.Add(NotificationName.BATTLE_START_GAME);
            list.Add(NotificationName.BATTLE_SET_PROGRESS);
            list.Add(NotificationName.BATTLE_END_GAME);
            list.Add(NotificationName.BATTLE_EXIT_GAME);
            list.Add(NotificationName.BATTLE_PASS_GAME);
            list.Add(NotificationName.BATTLE_MARK);
            list.Add(NotificationName.BATTLE_HIDE);
            list.Add(NotificationName.SET_TEMPCOIN);
            list.Add(NotificationName.BATTLE_GAIN_ITEM);
            list.Add(NotificationName.BATTLE_BOSSTIPS);
            return list;
        }

       
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                //on show
                case NotificationName.BATTLE_INIT:
                    //level
                    View.AnimWidgetLevel.Play(LEVEL_RECOVER);
                    // Shows the current level and its next three, and a full 100% remaining bar.
                    SetLevel(GameGlobalData.CurLevel);
                    SetProgress(0f);
                    //coin
                    SetSound();
                    SetCurCoint();
                    break;

                //开始游戏       
                case NotificationName.BATTLE_START_GAME:
                    // The progress panel animation starts only when the level zoom-out animation
                    // completes.
                    View.AnimWidgetLevel.Play(LEVEL_ZOOMOUT, ()=> {
                        View.AnimWidgetProgress.Play(LEVEL_PROGRESS);
                    });
                    break;

                case NotificationName.BATTLE_SET_PROGRESS:
                    // The fraction from GameGlobalData is drawn as remaining progress by
                    // SetProgress.
                    SetProgress(GameGlobalData.GetCurHitCountPro());
                    break;

                //end battle foo level
                case NotificationName.BATTLE_END_GAME:
                    View.AnimWidgetLevel.Play(LEVEL_ZOOMIN);
                    // RESULT_INIT is sent only after the progress panel finishes moving, while the
                    // marks fade out over 0.1 s in parallel.
                    View.AnimWidgetProgress.Play(LEVEL_PROGRESS_MOVE, () =>
                    {
                        SendNotification(NotificationName.RESULT_INIT);
                    });
                    View.ImgMark_1.DOFade(0f, 0.1f).SetAutoKill(true);
                    View.ImgMark_0.DOFade(0f, 0.1f).SetAutoKill(true);
                    break;

                //退出游戏
                case NotificationName.BATTLE_EXIT_GAME:
                    // Offsets both panels by -3000 on every axis; BATTLE_HIDE adds the same amount
                    // back, so the two must stay paired to return the panels to their place.
                    View.AnimWidgetProgress.transform.localPosition -= Vector3.one*3000;
                    View.AnimWidgetLevel.transform.localPosition -= Vector3.one*3000;
                    SendNotification(NotificationName.GAME_MAIN);
                    break;

                //战斗后成功 设置界面....
                case NotificationName.BATTLE_PASS_GAME:
                    // After the zoom-in completes, a 1 s timer plays the next-level animation, and
                    // only its completion opens the result view with PASS_INIT.
                    View.ImgMark_1.DOFade(0.7f, 0.5f).SetAutoKill(true);
                    SetPlayerOff();
                    View.AnimWidgetProgress.Play(LEVEL_PROGRESS_BACK);
                    View.AnimWidgetLevel.Play(LEVEL_ZOOMIN, ()=> {
                        Timer.Register(1, () => 
                        {
                            View.AnimWidgetLevel.Play(LEVEL_NEXT, () =>
                            {
                                Singleton<UIViewManager>.Instance.ShowView(UINameConst.RESULT_VIEW, NotificationName.PASS_INIT, (System.Action)null);
                            });
                        });
                    });
                    break;

                //update cur coin-TEM
                case NotificationName.SET_TEMPCOIN:
                    SetCurCoint();
                    break;

                //遮挡背景
                case NotificationName.BATTLE_MARK:
                    // Body must be a bool; the independent-update flag keeps this fade running
                    // even when Time.timeScale is zero.
                    float to = (bool)notification.Body ? 1 : 0;
                    View.ImgMark_0.DOFade(to, 0.5f).SetAutoKill(true).SetUpdate(UpdateType.Normal, true);
                    break;

                //道具获取
                case NotificationName.BATTLE_GAIN_ITEM:
                    // Body must be an ItemBase or the cast throws; each gain instantiates a new
                    // icon under the item container and appends it there.
                    ItemBase item = (ItemBase)notification.Body;
                    UIItemIconRenderer icon = Object.Instantiate(Resources.Load<UIItemIconRenderer>("GameObject/UI/ItemIcon"), View.UIItemIconContent.transform);
                    View.UIItemIconContent.AppendChild(icon.transform);
                    icon.SetItem(item);
                    break;

                case NotificationName.BATTLE_HIDE:
                    View.ImgMark_1.DOFade(0f, 0.1f).SetAutoKill(true);
                    View.ImgMark_0.DOFade(0f, 0.1f).SetAutoKill(true);
                    View.AnimWidgetProgress.Play(LEVEL_PROGRESS_BACK,() =>
                    {
                        // Runs after the progress back animation ends, undoing the -3000 offset
                        // applied on exit.
                        View.AnimWidgetProgress.transform.localPosition += Vector3.one*3000;
                        View.AnimWidgetLevel.transform.localPosition += Vector3.one*3000;
                    });
                    break;

                    //boss 到来提示
                case NotificationName.BATTLE_BOSSTIPS:
                    // The body bool selects the boss warning (true) or the final text (false).
                    SetBossActive(true,(bool)notification.Body);
                    break;

                
            }
        }

        //boss 来临标志
        private void SetBossActive(bool isActive,bool isboss)
        {
            int repeatTime = 4;
            if(isboss)
            {
                // An odd yoyo loop count ends the boss fades at alpha 0, taking 0.5 s of delay
                // plus 5 s of one-second loops before closing.
                repeatTime = 5;
                View.bossImg.gameObject.SetActive(true);
                View.bossTipsBg.gameObject.SetActive(true);

            }
            else
            {
                View.FinalTxt.gameObject.SetActive(true);
            }
            if (isboss)
            {
                Singleton<AudioManager>.Instance.PlaySpeciSound("boss");               
                
                View.bossImg.DOFade(0, 1f).SetDelay(0.5f).SetEase(Ease.Linear).SetLoops(repeatTime,LoopType.Yoyo).OnComplete(() =>
                {
                });
                // Only the background tween's completion closes the tips, since both tweens share
                // the same delay, duration and loops.
                View.bossTipsBg.DOFade(0, 1f).SetDelay(0.5f).SetEase(Ease.Linear).SetLoops(repeatTime, LoopType.Yoyo).OnComplete(() =>
                {
                    CloseBossTips();
                });
            }
            else
            {
                //FinalTxt
                View.FinalTxt.DOFade(0, 0.01f).SetLoops(1, LoopType.Yoyo).SetDelay(1.5f).OnComplete(() => 
                {
                    CloseBossTips();
                });
            }
        }

        private void CloseBossTips()
        {
            // Kills running tweens and restores white, so the next warning starts fully opaque,
            // before hiding each element.
            View.bossImg.DOKill();
            View.bossImg.color = Color.white;
            View.bossImg.gameObject.SetActive(false);
            View.bossTipsBg.DOKill();
            View.bossTipsBg.color = Color.white;
            View.bossTipsBg.gameObject.SetActive(false);

            View.FinalTxt.DOKill();
            View.FinalTxt.color = Color.white;
            View.FinalTxt.gameObject.SetActive(false);
            // Invading is called only here, after any warning has been dismissed.
            Singleton<BallManger>.Instance.Invading();
        }

        /// <summary> 当前金币数 </summary>
        private void SetCurCoint()
        {
            // Coin text uses GameUtils.CoinParse formatting of the coins gained this run.
            View.TxtCurCoin.text = GameUtils.CoinParse(GameGlobalData.CurGetCoin);
        }

        /// <summary> 现实当前进度 </summary>
        private void SetProgress(float progress)
        {
            // The bar shrinks with progress; the text truncates the remaining percent, e.g. 0.333
            // gives scale 0.667 and "RESIDUE: 66%", and Mathf.Lerp clamps the text to 0 to 100.
            View.ImgProgress.localScale = new Vector3(1f - progress, 1f, 1f);
            View.TxtProgress.text = string.Format("RESIDUE: {0}%", (int)Mathf.Lerp(100f, 0f, progress));
        }

        /// <summary> 设置关卡等级 </summary>
        private void SetLevel(int level)
        {
            LevelStruct[] levels = Singleton<GameJson>.Instance.LevelJson;
            for (int i = 0; i < View.TxtLevels.Length; i++)
            {
                // Slots show level to level+3; level numbers are 1-based and index levels[n-1].
                View.TxtLevels[i].text = (level + i).ToString();
                // Level 0 is skipped to avoid index -1, and numbers past levels.Length hide the
                // boss icon, e.g. level 5 of 6 shows icons only for slots 5 and 6 if they are boss
                // levels.
                if(level+i!=0)
                { View.BossTou[i].gameObject.SetActive(level + i <= levels.Length && levels[level + i - 1].IsBoss == 1); }
            }
            // At level 0 the first slot is hidden entirely.
            View.TxtLevels[0].transform.parent.gameObject.SetActive(level != 0);
        }

        //pos off
        private void SetPlayerOff()
        {
            // After a 1 s delay the leader rises to world Y 11 over 0.45 s with an InSine ease.
            Singleton<PlayerManager>.Instance.GetLeader().DOMoveY(11f, 0.45f, false).SetDelay(1f).SetAutoKill(true).SetEase(Ease.InSine);
        }

        private void SetSound()
        {
            // Exactly one of the two buttons is visible, matching the current flag.
            View.BtnSound.gameObject.SetActive(GameGlobalData.IsMusice);
            View.BtnNoSound.gameObject.SetActive(!GameGlobalData.IsMusice);
        }

        //UI声音的开关
        private void OnClickSound()
        {
            GameGlobalData.IsMusice = !GameGlobalData.IsMusice;
            // Persists the new flag before the buttons and volumes are refreshed.
            GameGlobalData.SetIsMusice(GameGlobalData.IsMusice);
            SetSound();

            if (GameGlobalData.IsMusice)
            {
                // Sound on restores the configured BGM and effect volumes; sound off sets both to
                // 0.
                Singleton<AudioManager>.Instance.SetAllVolume(GameGlobalData.BGM_VOLUME, GameGlobalData.SOUND_VOLUME);
            }
            else
            {
                Singleton<AudioManager>.Instance.SetAllVolume(0, 0);
            }
        }


        
    }
}
