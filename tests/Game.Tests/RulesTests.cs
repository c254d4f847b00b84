/*
 * Checks game rules that need no scene: weighted random choice, cash and missile totals, level and
 * mission unlocking, daily spin timing, daily reward cycling and spin counting. Components are
 * created on bare objects with Add, and Frames advances updates where a component acts in Start or
 * Update. Totals are read back through Constants and PlayerPrefs, so each assertion reflects what
 * was persisted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The rules that need no scene.
    public class RulesTests : GameTest
    {
        static BonusItem Item(int id, float percent)
        {
            return new BonusItem { ID = id, ProbabilityPercent = percent };
        }

        [Fact]
        public void ProbabilityWalksCumulativeRangesAndSortsHighestFirst()
        {
            // Only index 1 has a non-zero weight, so the cumulative walk always lands on it.
            Assert.Equal(1, ProbabilityController.GetRandom(new[] { 0f, 0.5f, 0f }));
            BonusItem[] items = { Item(1, 20), Item(2, 50), Item(3, 30) };
            // ChoiceRandom sorts the array in place by percent, highest first: 50, 30, 20 gives
            // IDs 2, 3, 1.
            int index = ProbabilityController.ChoiceRandom(items);
            Assert.Equal(new[] { 2, 3, 1 }, Array.ConvertAll(items, i => i.ID));
            Assert.InRange(index, 0, 2);
            // Weights that sum to 1.2 are expected to throw.
            Assert.Throws<Exception>(() => ProbabilityController.GetRandom(new[] { 0.7f, 0.5f }));
        }

        [Fact]
        public void ConstantsAddAndClampAtZero()
        {
            // Missiles start at 3. The setters add their argument, so 3 - 5 clamps to 0, and cash
            // goes 0 + 250 - 100 = 150 before -1000 clamps it to 0.
            Assert.Equal(3, Constants.GetTotalMissile());
            Constants.SetTotalMissile(-5);
            Assert.Equal(0, Constants.GetTotalMissile());
            Constants.SetTotalCash(250);
            Constants.SetTotalCash(-100);
            Assert.Equal(150, Constants.GetTotalCash());
            Constants.SetTotalCash(-1000);
            Assert.Equal(0, Constants.GetTotalCash());
        }

        [Fact]
        public void LevelsUnlockOneAtATimeUpToTenAndMissionsUnlock()
        {
            GameController gc = Singleton<GameController>.Instance;
            gc.SelectedMission = 2;
            gc.SelectedLevel = 1;
            // Finishing level 1 of mission 2 unlocks level 2. Replaying level 1 leaves it at 2,
            // and with "2_" already at 10, finishing level 10 keeps the cap of 10.
            gc.SetUnlockLevels();
            Assert.Equal(2, gc.GetUnlockLevels());
            gc.SetUnlockLevels();
            Assert.Equal(2, gc.GetUnlockLevels());
            PlayerPrefs.SetInt("2_", 10);
            gc.SelectedLevel = 10;
            gc.SetUnlockLevels();
            Assert.Equal(10, gc.GetUnlockLevels());
            gc.MissionUnLock();
            // A default of 1 is passed, so reading 0 proves MissionUnLock actually wrote the key.
            Assert.Equal(0, PlayerPrefs.GetInt("Mission_2", 1));
        }

        [Fact]
        public void DailySpinIsOfferedOnFirstRunAndAfter23Hours()
        {
            DailySpinManager first = Add<DailySpinManager>("DailySpinManager");
            Frames(1);
            // With no LastSpin saved, the first run offers a spin.
            Assert.True(first.isSpinAvailable);

            PlayerPrefs.SetString("SpinAvailable", "true");
            // A spin 2 hours ago is not available yet, and hours() reports 2, leaving 21 of the 23
            // hours. At 23 hours the spin is offered again.
            PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-2).ToBinary().ToString());
            first.CheckforDayNew();
            first.CheckatStart();
            Assert.False(first.isSpinAvailable);
            Assert.Equal(21, 23 - first.hours());

            PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-23).ToBinary().ToString());
            first.CheckforDayNew();
            first.CheckatStart();
            Assert.True(first.isSpinAvailable);

            DailySpinManager second = Add<DailySpinManager>("Copy");
            Frames(1);
            // A second manager destroys itself within a frame, so only one instance survives.
            Assert.True(second == null);
        }

        [Fact]
        public void DailyRewardAddsCashAndWrapsAfterTheSeventhDay()
        {
            TopBarUI topBar = Add<TopBarUI>("TopBar");
            topBar.totalCash_txt = new GameObject("Cash", typeof(Text));
            GameObject bonus = new GameObject("DailyBonus");
            bonus.SetActive(false);
            CheckDailyBonuns check = Add<CheckDailyBonuns>("Check");
            check.DailyBonus = bonus;

            // Collecting at gift 5 moves to 6 and shows 100 cash. Collecting at 6 wraps the
            // counter to 0, brings the total to 800 and records "HasLogin".
            PlayerPrefs.SetInt("CurrentGiftCollected", 5);
            check.RewardCollected(100);
            Assert.Equal(6, check.CurrentGiftStatus());
            Assert.Equal("100", topBar.totalCash_txt.GetComponent<Text>().text);
            check.RewardCollected(700);
            Assert.Equal(0, check.CurrentGiftStatus());
            Assert.Equal(800, Constants.GetTotalCash());
            Assert.True(PlayerPrefs.HasKey("HasLogin"));
        }

        [Fact]
        public void SpinsAreCountedAndNeverDropBelowZero()
        {
            StoreManager store = Add<StoreManager>("Store");
            store.addSpins(2);
            // Two spins minus three consumes ends at 0, not -1. addMissile adds to the starting 3,
            // giving 5.
            store.consumeSpin();
            Assert.Equal(1, store.GetTotalSpins());
            store.consumeSpin();
            store.consumeSpin();
            Assert.Equal(0, store.GetTotalSpins());
            store.addCash(40);
            store.addMissile(2);
            Assert.Equal(40, Constants.GetTotalCash());
            Assert.Equal(5, Constants.GetTotalMissile());
        }
    }
}
