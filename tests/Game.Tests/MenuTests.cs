/*
 * Exercises the main menu in MainMenuScene: panel navigation, the settings panel, the quit dialog
 * and sound behaviour. Each test starts the game, sends taps and timed waits through Run, then
 * reads panel activity, sprite names, PlayerPrefs and AudioSource state. The sound test runs
 * twice: once with music and sound turned off in PlayerPrefs before StartGame, and once after
 * Clean with the default settings. It compares whether clicks and popup sounds are recorded in
 * each case.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Main menu: navigation, settings, quit dialog and sound, through the host's MainMenuScene.
    public class MenuTests : GameTest
    {
        [Fact]
        public void MenuButtonsOpenTheirPanels()
        {
            StartGame();
            // MainMenuPanel is still shown after 0.5 s and hidden by 1 s, so the switch to mission
            // selection lands between those two waits.
            Run("tap MainMenuUiController.Play");
            Run("wait 0.5");
            Assert.True(Find("MainMenuPanel").activeSelf);
            Run("wait 0.5");
            Assert.False(Find("MainMenuPanel").activeSelf);
            Assert.True(Find("MissionSelectionPanel").activeSelf);
            // The back buttons swap along with the panels: the mission-selection back button is
            // shown and the exit back button is hidden.
            Assert.True(Find("BackMissionSelectionBtn").activeSelf);
            Assert.False(Find("BackExitBtn").activeSelf);

            Run("tap MainMenuUiController.SpinPressed");
            Run("wait 1");
            Assert.True(Find("SpinPanel").activeSelf);
            Assert.True(Find("BackSpinBtn").activeSelf);
            // The spin panel needs a 1 s wait to open, but the cross closes it with no wait.
            Run("tap MainMenuUiController.SpinCrossPressed");
            Assert.False(Find("SpinPanel").activeSelf);

            // The three taps come with no waits between them, and all three panels are active
            // afterwards. Opening one of these panels does not close the others, and CrossPressed
            // is the tap that opens ExitPanel.
            Run("tap MainMenuUiController.settingPressed");
            Run("tap MainMenuUiController.CrossPressed");
            Run("tap MainMenuUiController.moreGamesPresssed");
            Run("wait 1");
            Assert.True(Find("SettingsPanel").activeSelf);
            Assert.True(Find("ExitPanel").activeSelf);
            Assert.True(Find("MoreGamesPanel").activeSelf);

            Run("tap MainMenuUiController.FreeCashPressed");
            // FreeCash instantiates a panel clone and parents it under StorePanel, which the test
            // checks by the parent's name.
            Assert.Equal("StorePanel", Find("FreeCashPanel(Clone)").transform.parent.name);
        }

        [Fact]
        public void SettingsToggleMusicSoundAndCarControl()
        {
            StartGame();
            Run("tap MainMenuUiController.settingPressed");
            Run("wait 1");
            OptionsUIController options = Object.FindObjectOfType<OptionsUIController>();
            AudioSource music = Find("MenuMusic").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);

            // The "music" pref is inverted: 1 means off. The first click sets it to 1, shows the
            // "off" sprite and stops MenuMusic, and the second click restores "on" and restarts
            // playback.
            Run("tap OptionsUIController.MusicClicked");
            Assert.Equal("off", options.Music.sprite.name);
            Assert.Equal(1, PlayerPrefs.GetInt("music"));
            Assert.False(music.isPlaying);
            Run("tap OptionsUIController.MusicClicked");
            Assert.Equal("on", options.Music.sprite.name);
            Assert.True(music.isPlaying);

            // Sound follows the same scheme as music, with 1 stored under "sound" when it is
            // switched off.
            Run("tap OptionsUIController.SoundClicked");
            Assert.Equal("off", options.Sound.sprite.name);
            Assert.Equal(1, PlayerPrefs.GetInt("sound"));

            // The car-control label cycles between BUTTON, stored as 0, and TILT, stored as 1,
            // under "WhichCarControlSelect". The right arrow moves forward and the left arrow
            // moves back.
            Assert.Equal("BUTTON", options.carControl_lbl.text);
            Run("tap OptionsUIController.RightArrowClick");
            Assert.Equal("TILT", options.carControl_lbl.text);
            Assert.Equal(1, PlayerPrefs.GetInt("WhichCarControlSelect"));
            Run("tap OptionsUIController.LeftArrowClick");
            Assert.Equal("BUTTON", options.carControl_lbl.text);
            Assert.Equal(0, PlayerPrefs.GetInt("WhichCarControlSelect"));

            Run("tap OptionsUIController.BackPressed");
            Assert.False(Find("SettingsPanel").activeSelf);
        }

        [Fact]
        public void QuitDialogDismissesOpensStorePagesAndQuits()
        {
            StartGame();
            Run("tap MainMenuUiController.CrossPressed");
            Run("wait 1");
            // The quit dialog's second game button logs an OpenURL line for its store page before
            // the dialog is dismissed.
            Run("tap QuitUIController.Game2Pressed");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.zensavik.jetski.racing.mania", Output.ToString());
            Run("tap QuitUIController.NoPressed");
            Assert.False(Find("ExitPanel").activeSelf);

            Run("tap MainMenuUiController.CrossPressed");
            Run("wait 1");
            // YesPressed is expected to ask the engine to quit, which the host reports through
            // QuitRequested rather than by ending the process.
            Run("tap QuitUIController.YesPressed");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void MusicClicksAndPopupsFollowTheirSettings()
        {
            // With both prefs at 1, which means off, the menu music never starts. No button_click
            // is recorded, and the popup opened by buySpin plays nothing.
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("sound", 1);
            StartGame();
            AudioSource menu = Find("MenuMusic").GetComponent<AudioSource>();
            Assert.False(menu.isPlaying);
            Run("tap MainMenuUiController.SpinPressed");
            Assert.DoesNotContain(menu.played, c => c.name == "button_click");
            Run("wait 1");
            Run("tap DailySpinUIController.ButtonPressed buySpin");
            // The 0.02 s wait gives the popup a step to appear before FindObjectOfType looks for
            // it.
            Run("wait 0.02");
            Assert.Empty(Object.FindObjectOfType<GenericPopUp>().GetComponent<AudioSource>().played);

            Clean();
            // After Clean the prefs are back to their defaults. The music plays, the spin tap
            // records button_click and the popup records popup_open.
            StartGame();
            menu = Find("MenuMusic").GetComponent<AudioSource>();
            Assert.True(menu.isPlaying);
            Run("tap MainMenuUiController.SpinPressed");
            Assert.Contains(menu.played, c => c.name == "button_click");
            Run("wait 1");
            Run("tap DailySpinUIController.ButtonPressed buySpin");
            Run("wait 0.02");
            Assert.Contains(Object.FindObjectOfType<GenericPopUp>().GetComponent<AudioSource>().played, c => c.name == "popup_open");
        }
    }
}
