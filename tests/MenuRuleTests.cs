/*
 * Tests the tutorial steps kept by GameGlobalData and the test panel's mediator, driving both
 * in-process. The tutorial test moves the stored step from how-to-play through a battle to finish
 * and checks PlayerPrefs each time. The panel test builds a TestView from new components,
 * registers a TestViewMediator on it, and then sets the dropdown and invokes the buttons' click
 * events directly. The class shares the "GameGlobalData" xUnit collection, so it never runs in
 * parallel with other tests in that collection that touch the same static state.
 */
using System;
using jalvoLia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("GameGlobalData")]
    public class MenuRuleTests
    {
        [Fact]
        public void TutorialStepsGoFromHowToPlayToFinishAndAreKept()
        {
            GameGlobalData.SetTutorialStat(TutorialType.HowToPlay);
            Assert.True(GameGlobalData.IsTutorial());
            Assert.True(GameGlobalData.IsTutorialNew());

            // The first battle: how to play is learnt, next the upgrade panel is pointed at.
            GameGlobalData.SetTutorial();
            Assert.Equal((int)TutorialType.OpenUpGradeView, GameGlobalData.TutorialState);
            Assert.False(GameGlobalData.IsTutorial());
            Assert.True(GameGlobalData.IsTutorialNew());
            Assert.Equal((int)TutorialType.OpenUpGradeView, PlayerPrefs.GetInt(GameGlobalData.KEY_TUTORIAL_STATE));

            // Later battles leave a step past how-to-play alone.
            GameGlobalData.TutorialState = (int)TutorialType.UpGradePower;
            GameGlobalData.SetTutorial();
            Assert.Equal((int)TutorialType.UpGradePower, GameGlobalData.TutorialState);

            GameGlobalData.SetTutorialStat(TutorialType.Finish);
            Assert.False(GameGlobalData.IsTutorialNew());
            Assert.Equal((int)TutorialType.Finish, PlayerPrefs.GetInt(GameGlobalData.KEY_TUTORIAL_STATE));
        }

        [Fact]
        public void TestPanelParsesTheVenomAnglesAndThePickedVenomsSpeed()
        {
            // Other tests in this process may already have loaded the game's tables, so they are
            // loaded only when missing.
            if (Singleton<GameJson>.Instance.VenomJson == null)
            {
                Singleton<GameJson>.Instance.Init();
            }
            var venoms = Singleton<GameJson>.Instance.VenomJson;
            double speed1 = venoms[1].MoveSpeed;
            double speed2 = venoms[2].MoveSpeed;
            var view = NewTestView();
            new TestViewMediator("TEST", view).OnRegister();
            // Saves the angle fields as they stand after registering, so the finally block can
            // enter them again and restore the angle globals.
            string[] angles = Array.ConvertAll(view.inputAngleParams, input => input.text);
            try
            {
                // Picking a venom shows its speed; enter writes the eight angles and that venom's speed only.
                view.dropVenom.value = 2;
                // The field holds the double formatted by ToString, so the expected text is
                // formatted the same way.
                Assert.Equal(speed2.ToString(), view.inputPropertyParams[0].text);
                for (int i = 0; i < 8; i++)
                {
                    view.inputAngleParams[i].text = (10 + i).ToString();
                }
                view.inputPropertyParams[0].text = "4.5";
                view.btnEnterAngle.onClick.Invoke();
                // Each field i got 10 + i, so 10, 13 and 17 show that fields 0, 3 and 7 set these
                // three globals.
                Assert.Equal(10, GameGlobalData.BarrierBackAngleMin);
                Assert.Equal(13, GameGlobalData.BarrierInitAngleMax);
                Assert.Equal(17, GameGlobalData.BarrierGreenBallAngleMax);
                Assert.Equal(4.5, venoms[2].MoveSpeed);
                // Only the venom picked in the dropdown has its speed written; venom 1 keeps its
                // own.
                Assert.Equal(speed1, venoms[1].MoveSpeed);

                // A field left empty fails in int.Parse, as in Unity; the fields before it are already taken.
                view.inputAngleParams[0].text = "20";
                view.inputAngleParams[3].text = "";
                Assert.Throws<FormatException>(() => view.btnEnterAngle.onClick.Invoke());
                // Field 0 was parsed and stored as 20 before field 3 threw.
                Assert.Equal(20, GameGlobalData.BarrierBackAngleMin);
            }
            finally
            {
                for (int i = 0; i < 8; i++)
                {
                    view.inputAngleParams[i].text = angles[i];
                }
                // Entering the saved angles puts the globals back for later tests.
                view.btnEnterAngle.onClick.Invoke();
                // Set after the enter above, which writes the field's 4.5 into venom 2 once more.
                venoms[2].MoveSpeed = speed2;
            }
        }

        /// <summary>
        /// Each view field gets a new component on its own GameObject, with no scene or prefab
        /// behind it.
        /// </summary>
        private static TestView NewTestView()
        {
            var view = new TestView();
            view.txtVersions = Make<Text>();
            view.btnEnter = Make<Button>();
            view.btnClose = Make<Button>();
            view.btnVenomAngle = Make<Button>();
            view.btnWeapon = Make<Button>();
            view.btnLevel = Make<Button>();
            view.btnEnterAngle = Make<Button>();
            view.btnEnterWeapon = Make<Button>();
            view.btnEnterLevel = Make<Button>();
            view.tranMain = new GameObject("TranMain").transform;
            view.tranVenomAngle = new GameObject("TranVenomAngle").transform;
            view.dropVenom = Make<Dropdown>();
            view.inputAngleParams = MakeInputs(8);
            view.inputPropertyParams = MakeInputs(1);
            view.inputWeaponParams = MakeInputs(8);
            view.inputLevelParams = MakeInputs(1);
            view.inputGoldParams = MakeInputs(1);
            return view;
        }

        private static InputField[] MakeInputs(int count)
        {
            var inputs = new InputField[count];
            for (int i = 0; i < count; i++)
            {
                inputs[i] = Make<InputField>();
            }
            return inputs;
        }

        /// <summary>
        /// The GameObject is named after the component type.
        /// </summary>
        private static T Make<T>() where T : Component
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }
}
