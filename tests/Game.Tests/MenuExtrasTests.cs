/*
 * Drives the main menu's extra screens through the test host's command runner: the more-games
 * list, the locked stage list and the paged level scroller. Each test calls StartGame, issues
 * "tap", "wait" and "key" commands, then inspects scene objects, PlayerPrefs and the captured
 * Output. The stage-list test calls Clean before a second StartGame so that its Escape check
 * begins from a fresh menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // More games list, level stage list and level page scroller, through MainMenuScene.
    public class MenuExtrasTests : GameTest
    {
        [Fact]
        public void MoreGamesListReadsTheXmlAndOpensLinks()
        {
            StartGame();
            Run("wait 0.1");
            // The 0.1 s wait comes before the lookup because the test expects the list to be
            // filled by then.
            ReadData games = Object.FindObjectOfType<ReadData>();
            Assert.Equal(new[] { "Harbor Racer", "Sky Courier", "Canyon Rally" }, games.Title);
            // The second game's screenshot is checked only by the width of its texture, which must
            // be 6.
            Assert.Equal(6, Find("Game2").GetComponent<Image>().overrideSprite.texture.width);
            Run("tap TopBarUI.MoreGames");
            // Pressing a game after opening the panel is expected to log an "OpenURL:" line
            // carrying that game's store link.
            Run("tap Game2.Press");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.skycourier", Output.ToString());

            // The third game has no GameIcon: reading it throws, which logs "Not Found" and skips that game, so it
            // gets no link and no screenshot.
            Assert.Null(games.GameURL[2]);
            Assert.Null(Find("Game3").GetComponent<Image>().sprite);

            // Quitting is expected to save the "sysString" key, so the test checks the key exists
            // rather than its value.
            Run("quit");
            Assert.True(PlayerPrefs.HasKey("sysString"));
        }

        [Fact]
        public void StageListLocksAllButTheFirstAndPlays()
        {
            StartGame();
            Run("tap LevelStagesPanel.SetActive true");
            Run("wait 0.1");
            // Child 0 of each stage button is its lock overlay. Stage1 is clickable with the
            // overlay hidden, and Stage2 is not clickable with the overlay shown.
            Assert.True(Find("Stage1").GetComponent<Button>().interactable);
            Assert.False(Find("Stage1").transform.GetChild(0).gameObject.activeSelf);
            Assert.False(Find("Stage2").GetComponent<Button>().interactable);
            Assert.True(Find("Stage2").transform.GetChild(0).gameObject.activeSelf);

            // Play hides the banner ad and shows LoadingPanel at once, but the switch to
            // GamePlayScene only happens after the wait.
            Run("tap LevelUIController.Play");
            Assert.Contains("Ad: banner hidden", Output.ToString());
            Assert.True(Find("LoadingPanel").activeSelf);
            Run("wait 0.1");
            Assert.Equal("GamePlayScene", Engine.ActiveSceneName);

            Clean();
            StartGame();
            Run("tap LevelStagesPanel.SetActive true");
            Run("wait 0.1");
            // Escape on the stage panel is expected to destroy LevelUIController within one 0.02 s
            // step while staying in MainMenuScene.
            Run("key Escape down");
            Run("wait 0.02");
            Assert.Null(Object.FindObjectOfType<LevelUIController>());
            Assert.Equal("MainMenuScene", Engine.ActiveSceneName);
        }

        [Fact]
        public void PageScrollerMovesPagesWithinItsBounds()
        {
            StartGame();
            Run("tap LevelStagesPanel.SetActive true");
            LevelScroller scroller = Object.FindObjectOfType<LevelScroller>();
            // One LeftMove takes CurrentIndex from 0 to 1. After the 0.3 s tween, page 0 sits at
            // MoveOut, and pages 1 and 2 shift down to MoveLeft[0] and MoveLeft[1], with page 1 at
            // Scale1.
            Run("tap LevelScroller.LeftMove");
            Run("wait 0.3");
            Assert.Equal(1, scroller.CurrentIndex);
            Assert.Equal(scroller.MoveOut, scroller.ContentList[0].localPosition);
            Assert.Equal(scroller.MoveLeft[0], scroller.ContentList[1].localPosition);
            Assert.Equal(scroller.Scale1, scroller.ContentList[1].localScale);
            Assert.Equal(scroller.MoveLeft[1], scroller.ContentList[2].localPosition);

            // Five more LeftMove taps only reach index 3, so in this scene the index stops at 3.
            for (int i = 0; i < 5; i++)
                Run("tap LevelScroller.LeftMove");
            Assert.Equal(3, scroller.CurrentIndex);
            // Six RightMove taps from index 3 stop at 0 instead of going negative.
            for (int i = 0; i < 6; i++)
                Run("tap LevelScroller.RightMove");
            Assert.Equal(0, scroller.CurrentIndex);
            Run("wait 0.3");
            // Back at index 0, each page i rests at MoveLeft[i], checked here for pages 0 and 4.
            Assert.Equal(scroller.MoveLeft[0], scroller.ContentList[0].localPosition);
            Assert.Equal(scroller.MoveLeft[4], scroller.ContentList[4].localPosition);
        }
    }
}
