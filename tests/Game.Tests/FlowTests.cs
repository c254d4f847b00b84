/*
 * Drives whole levels through host commands (move, wait, tap, set) and direct Damage calls, then
 * checks HUD labels, PlayerPrefs, Time.timeScale, the clips each AudioSource has played, and scene
 * changes. Each test enters GamePlayScene through GameTest.Play. The clean engine that GameTest
 * builds before every test means cash, score and prefs start from nothing, so totals can be
 * asserted as exact numbers. The waits step simulated time past each point an assertion depends
 * on. The game-over test calls Clean itself so it can play a second level inside one test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Level flow in GamePlayScene: HUD and pickups, pause and tutorial, level complete, game over, race positions.
    public class FlowTests : GameTest
    {
        /// <summary>
        /// Damages every Gangster present at the call with 200. The array is taken once, so a
        /// gangster spawned later is not hit.
        /// </summary>
        static void KillAllGangsters()
        {
            foreach (Gangster g in Object.FindObjectsOfType<Gangster>())
                g.Damage(200);
        }

        [Fact]
        public void MoneyPackPaysAndTheLastTargetCompletesTheLevel()
        {
            Play(1, 1);
            // Captures the gangsters before any dies, so all[1] and all[2] stay reachable after
            // the first kill. The level needs at least three, as the x/3 target label shows.
            Gangster[] all = Object.FindObjectsOfType<Gangster>();
            all[0].Damage(200);
            // The pack is found by name prefix after the first kill, and its value is parsed from
            // the rest of the name: "MoneyGift +50" gives 50.
            GameObject gift = Engine.SceneObjects.First(go => go.name.StartsWith("MoneyGift +"));
            int amount = int.Parse(gift.name.Substring("MoneyGift +".Length));
            // Puts the fighter on the pack's x and z at height 0, and the short wait lets the
            // pickup register.
            Run("move \"Fighter Player\" " + gift.transform.position.x + ",0," + gift.transform.position.z);
            Run("wait 0.04");
            Assert.Equal("+" + amount, Find("MoneyPackTxt(Clone)").GetComponent<Text>().text);
            Assert.Equal(amount.ToString(), Label("Cash"));
            Assert.Equal(amount, Constants.GetTotalCash());
            Assert.Contains(Find("IngameMusic").GetComponent<AudioSource>().played, c => c.name == "cash_collect");
            // Unity's overloaded == is true for a destroyed object, so this checks that the pack
            // was removed on pickup.
            Assert.True(gift == null);

            // One of three targets is down here. The next two kills give 3/3, and 1.6 s later the
            // controller reports the game completed.
            Assert.Equal("1/3", Label("TargetStatus"));
            all[1].Damage(200);
            all[2].Damage(200);
            Assert.Equal("3/3", Label("TargetStatus"));
            Run("wait 1.6");
            Assert.True(Singleton<GameController>.Instance.isGameCompleted);
        }

        [Fact]
        public void PauseTutorialEndMessageAndClimbWait()
        {
            Play(1, 1);
            // Pause freezes time to 0 and shows the panel. Resume restores 1 and hides it.
            Run("tap UIManager.PauseBtnPressed");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("PausePanel").activeSelf);
            Run("tap PauseUI.Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Find("PausePanel").activeSelf);

            // The tutorial step opens with time still running and is frozen by 0.52 s.
            // continueTutorial unfreezes it and closes the step.
            Run("tap UIManager.openTutorialStep 3");
            Assert.True(Find("TutorialStep3").activeSelf);
            Run("wait 0.52");
            Assert.Equal(0f, Time.timeScale);
            Run("tap UIManager.continueTutorial");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Find("TutorialStep3").activeSelf);

            // SwitchMode opens step 25 and stores SwitchModeTut = 1. The step is then closed so
            // the next checks run with time moving.
            Run("tap UIManager.SwitchMode");
            Assert.True(Find("TutorialStep25").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("SwitchModeTut"));
            Run("tap UIManager.continueTutorial");

            // EndingMsg takes the message text and a second word. Only the text and the panel
            // being shown are checked.
            Run("tap UIManager.EndingMsg \"All clear\" Done");
            Assert.Equal("All clear", Label("EndText"));
            Assert.True(Find("EndMessage").activeSelf);

            // The climb wait panel shows at once and is hidden again within 3.1 s.
            Run("tap UIManager.AfterClimbWait");
            Assert.True(Find("WaitClimb").activeSelf);
            Run("wait 3.1");
            Assert.False(Find("WaitClimb").activeSelf);
        }

        [Fact]
        public void LevelCompleteCountsUpScoresAndUnlocksTheNextLevel()
        {
            Play(1, 1);
            // Fixes earned cash at 100 before the kills, so every total below is a known number.
            Object.FindObjectOfType<UIManager>().TotalCashEarn = 100;
            KillAllGangsters();
            Run("wait 4.1");
            LevelCompleteUI complete = Object.FindObjectOfType<LevelCompleteUI>();
            Assert.NotNull(complete);
            // The time bonus is half the remaining counter, truncated: a counter of 267 gives
            // (int)(2.67 * 50) = (int)133.5 = 133.
            int timeBonus = (int)(Object.FindObjectOfType<UIManager>().timerCounter / 100f * 50);
            // Right after completion, key "1_" holds 2, the cash total is back to 0, and score and
            // player_score each hold 100 plus the bonus. The buttons stay hidden until the
            // count-up ends.
            Assert.Equal(2, PlayerPrefs.GetInt("1_"));
            Assert.Equal(0, Constants.GetTotalCash());
            Assert.Equal(100 + timeBonus, Constants.GetTotalScore());
            Assert.Equal(100 + timeBonus, PlayerPrefs.GetInt("player_score"));
            Assert.False(complete.btnPanel.activeSelf);
            // Two seconds later the labels show the final values and the buttons appear. More than
            // ten clips played on the Others source during the count-up.
            Run("wait 2");
            Assert.Equal("100", complete.coin_lbl.text);
            Assert.Equal(timeBonus.ToString(), complete.timer_lbl.text);
            Assert.Equal((100 + timeBonus).ToString(), complete.total_lbl.text);
            Assert.True(complete.btnPanel.activeSelf);
            Assert.True(Find("Others").GetComponent<AudioSource>().played.Count > 10);

            // NextLevel opens level 2 of mission 1, which has four targets.
            Run("tap LevelCompleteUI.NextLevel");
            Run("wait 0.1");
            Assert.True(Find("Mission1Level2").activeSelf);
            Assert.Equal("0/4", Label("TargetStatus"));

            // Without a sound controller the count still runs to the buttons.
            Run("tap UIManager.continueTutorial");
            // With the sound controller cleared, the count-up must still reach the button panel
            // within 6.1 s.
            Singleton<GameController>.Instance.soundController = null;
            KillAllGangsters();
            Run("wait 6.1");
            Assert.True(Object.FindObjectOfType<LevelCompleteUI>().btnPanel.activeSelf);
            // Home returns to the main menu with mission selection open. After two cleared levels
            // the label reads 3/10.
            Run("tap LevelCompleteUI.Home");
            Run("wait 0.1");
            Assert.Equal("MainMenuScene", Engine.ActiveSceneName);
            Assert.True(Find("MissionSelectionPanel").activeSelf);
            Assert.Equal("3/10", Label("LevelNumber"));
        }

        [Fact]
        public void TheTenthLevelUnlocksTheMission()
        {
            // On level 10 both the gangsters and every "Danger Enemy" car must go down. GetInt is
            // given a default of 1, so a missing Mission_1 key would fail the assert.
            Play(1, 10);
            KillAllGangsters();
            foreach (EnemyController car in Object.FindObjectsOfType<EnemyController>().Where(e => e.name == "Danger Enemy"))
                car.TakeDamage(100);
            Run("wait 4.2");
            Assert.Equal(0, PlayerPrefs.GetInt("Mission_1", 1));
        }

        [Fact]
        public void GameOverStopsMusicShowsTheAdAndGoesHomeOrReplays()
        {
            Play(1, 1);
            // Waits until the level music is playing, so the check that it stopped means
            // something.
            Run("wait 5.1");
            AudioSource music = Find("IngameMusic").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            // Killing the fighter brings up the game-over UI within 2.6 s, stops the music, and
            // writes the video-ad line into the captured console output.
            Fighter.Damage(200);
            Run("wait 2.6");
            Assert.NotNull(Object.FindObjectOfType<GameOverUI>());
            Assert.False(music.isPlaying);
            Assert.Contains("Ad: Unity video shown", Output.ToString());

            // showLoadingScreen shows Loading, and the main menu is active 1.1 s later.
            Run("tap GameOverUI.showLoadingScreen");
            Assert.True(Find("Loading").activeSelf);
            Run("wait 1.1");
            Assert.Equal("MainMenuScene", Engine.ActiveSceneName);

            // Resets engine and statics so the second Play starts fresh. Damage of 100 is also
            // enough to reach game over, and Replay reloads the scene with a new fighter and
            // targets at 0/3.
            Clean();
            Play(1, 1);
            Fighter.Damage(100);
            Run("wait 2.6");
            Run("tap GameOverUI.Replay");
            Run("wait 0.1");
            Assert.Equal("GamePlayScene", Engine.ActiveSceneName);
            Assert.NotNull(Fighter);
            Assert.Equal("0/3", Label("TargetStatus"));
        }

        // Drives a car through the points a step a frame.
        void Drive(GameObject car, params Vector3[] points)
        {
            // For each point in turn, the car moves at most 5 units and then waits 0.02 s.
            // MoveTowards lands exactly on the target once it is within 5 units, so the loop ends:
            // 12 units takes three steps (5, 5, 2).
            foreach (Vector3 p in points)
                while (car.transform.position != p)
                {
                    car.transform.position = Vector3.MoveTowards(car.transform.position, p, 5f);
                    Run("wait 0.02");
                }
        }

        [Fact]
        public void RacePositionsLapsWrongWayAndFinish()
        {
            Play(1, 1);
            // With two opponents set before the panel opens, RaceAI1 is asserted inactive and
            // RaceAI3 serves as the rival.
            Run("set Const.NoOfOpponents 2");
            Run("tap RacePanel.SetActive true");
            Run("wait 0.04");
            GameObject player = Find("RacePickup"), rival = Find("RaceAI3");
            Assert.False(Find("RaceAI1").activeSelf);
            // lap[0..3] hold the positions of Checkpoint1..Checkpoint4.
            Vector3[] lap = Enumerable.Range(0, 4).Select(i => Find("Checkpoint" + (i + 1)).transform.position).ToArray();

            // The rival just past checkpoint 2 leaves the player third. The player then passing
            // checkpoints 2 and 3 takes first place, while the lap count stays 0/3.
            Drive(rival, lap[1] + new Vector3(-10, 0, 10));
            Run("wait 0.04");
            Assert.Equal("3", Label("Position"));
            Drive(player, lap[1], lap[2] + new Vector3(10, 0, 10));
            Run("wait 0.04");
            Assert.Equal("1", Label("Position"));
            Assert.Equal("0/3", Label("Laps"));

            // After 10 s, sixty steps of (0.5, 0, -0.5) move the player 30 units on x and on z,
            // which raises WrongWay. Driving back to checkpoint 3 clears the label to empty.
            Run("wait 10");
            for (int i = 0; i < 60; i++)
            {
                player.transform.position += new Vector3(0.5f, 0, -0.5f);
                Run("wait 0.02");
            }
            Assert.Equal("WrongWay", Label("WrongWay"));
            Drive(player, lap[2]);
            Assert.Equal("", Label("WrongWay"));

            // Two more rounds of checkpoints give 2/3. A third round ending near checkpoint 1
            // gives 3/3, and 3 s later time is frozen with the finish panel under RaceMenu.
            Drive(player, lap[3], lap[0], lap[1], lap[2], lap[3], lap[0]);
            Assert.Equal("2/3", Label("Laps"));
            Drive(player, lap[1], lap[2], lap[3], lap[0] + new Vector3(5, 0, -5));
            Assert.Equal("3/3", Label("Laps"));
            Run("wait 3");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("RaceMenu", Find("GameFinishPanel(Clone)").transform.parent.name);
        }
    }
}
