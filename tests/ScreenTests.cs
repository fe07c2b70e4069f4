/*
 * Drives the menu screens through taps, button commands and typed text on loaded scenes.
 * PlayerPrefs serves both as each test's setup and as the result it reads. Shop starts a played
 * game with a given coin balance and loads the shop scene, the starting point of most tests here.
 * Coin bundles go through OpenIAB and are credited only after PayNextPurchase.
 */
using OnePF;
using UnityEngine;
using UnityEngine.UI;

namespace Biathlon.Tests
{
    /// <summary>One test a job of the other screens: saved results, shop, settings, bundles, developer panel.</summary>
    public class ScreenTests : GameTest
    {
        private static void Shop(int coins)
        {
            Game.Played();
            PlayerPrefs.SetInt("goldCoins", coins);
            Game.Load("shop2");
        }

        [Fact]
        public void SavedResultsAndShotStatistics()
        {
            Game.Played();
            // A saved result is one underscore-separated string, and the row shows its level, rank
            // and time fields.
            PlayerPrefs.SetString("stats_Pro2", "Anna_Pro 2/3_12/13/2026_4_1:40.2_3");
            PlayerPrefs.SetInt("shotsHit", 12);
            ShotCounterToday.AddHit();
            Game.Load("UserResults");

            UserResultListEntry row = GameObject.Find("ResultListContent").GetComponentsInChildren<UserResultListEntry>()[0];
            Assert.Equal("Pro 2/3", row.LevelText.text);
            Assert.Equal("4", row.RankText.text);
            Assert.Equal("1:40.2", row.TimeText.text);

            // A drag on the list scrolls it by a fiftieth of the drag, between its bounds.
            ScrollableView list = GameObject.Find("ResultListContent").GetComponent<ScrollableView>();
            Host.SetMouse(960, 540, false);
            Host.Run(0.6f);
            list.PressedDown();
            // A 25-pixel drag moves the list by 0.5, a fiftieth of it. The 400-pixel drag that
            // follows would move it 8 but stops at maxY.
            Example.Program.Run("swipe 960 540 960 565");
            Assert.Equal(0.5f, list.transform.position.y, 3);
            list.PressedDown();
            Example.Program.Run("swipe 960 565 960 965");
            Assert.Equal(list.maxY, list.transform.position.y);

            Game.Tap("Shot statistics");
            Host.Run(0.2f);
            Assert.Null(GameObject.Find("Results"));
            // The saved shotsHit and today's count from AddHit both appear in the text.
            Assert.Equal("Shots hit: 12\nToday: 1", Game.Find<TextMesh>("StatisticsText").text);
            Game.Tap("Result list");
            Host.Run(0.2f);
            Assert.NotNull(GameObject.Find("Results"));
        }

        [Fact]
        public void ShopSellsWhatTheCoinsCover()
        {
            // From 11000 coins, Bullets1 costs 600 for 10 bullets and the machine gun takes 10000.
            // That leaves 400, too little for Bullets3, which then changes nothing.
            Shop(11000);
            Game.Tap("Bullets1");
            Assert.Equal(10, PlayerPrefs.GetInt("extraBullets"));
            Assert.Equal(10400, PlayerPrefs.GetInt("goldCoins"));
            Game.Tap("Machinegun");
            Assert.Equal(1, PlayerPrefs.GetInt("machinegunlock"));
            Assert.Null(GameObject.Find("NotEnoughCoins"));

            Game.Tap("Bullets3");
            Assert.NotNull(GameObject.Find("NotEnoughCoins"));
            Assert.Equal(400, PlayerPrefs.GetInt("goldCoins"));
            Assert.Equal(10, PlayerPrefs.GetInt("extraBullets"));
        }

        [Fact]
        public void CoinBundleIsCreditedOnlyWhenPaid()
        {
            Shop(0);
            PlayerPrefs.SetInt("mediumLevel", 1);
            // This purchase is not marked as paid, so no coins arrive.
            Example.Program.Run("button IAPManager PurchaseProduct " + IAPManager.SKU_COIN_1);
            Assert.Equal(0, PlayerPrefs.GetInt("goldCoins"));

            // Only the purchase made after PayNextPurchase is credited, with mediumLevel already
            // set before it.
            OpenIAB.PayNextPurchase();
            Example.Program.Run("button IAPManager PurchaseProduct " + IAPManager.SKU_COIN_4);
            Assert.Equal(6000 + 600 * 2, PlayerPrefs.GetInt("goldCoins"));
        }

        [Fact]
        public void LanguageSwitchTranslatesTheScreens()
        {
            Shop(0);
            Assert.Equal("Shop", Game.Find<TextMesh>("shopLabel").text);
            // Text lookups switch language at once, while a screen's labels change only when it
            // loads again.
            Game.Tap("Suomi");
            Assert.Equal("ALOITA", NewLocalization.Instance.GetText("start"));
            Game.Load("shop2");
            Assert.Equal("Kauppa", Game.Find<TextMesh>("shopLabel").text);
            Assert.Equal("ALOITA", Game.Find<Text>("StartLabel").text);
        }

        [Theory]
        [InlineData("Al", "Name is too short.")]
        [InlineData("Alexandra Bartholomew", "Name is too long.")]
        [InlineData("Al-B", "Name has illegal characters.")]
        public void NameChangeRefusesBadNames(string name, string message)
        {
            // Two letters are too short, 21 characters are too long and a hyphen is refused. In
            // each case the saved name stays empty.
            Shop(0);
            Game.Tap("change name");
            Host.Run(0.2f);
            Example.Program.Run("click 600 800");
            Example.Program.Run("type " + name);
            Game.Tap("acceptName");
            Host.Run(0.2f);

            Assert.Equal(message, Game.Find<TextMesh>("nameInvalid").text);
            Assert.Equal(string.Empty, PlayerPrefs.GetString("Username"));
        }

        [Fact]
        public void NameChangeSavesAGoodNameInAnyLanguage()
        {
            Shop(0);
            // With language 1 the refusals come in Finnish.
            PlayerPrefs.SetInt("SelectedLanguage", 1);
            Game.Tap("change name");
            Host.Run(0.2f);
            Example.Program.Run("click 600 800");
            Example.Program.Run("type A");
            Game.Tap("acceptName");
            Host.Run(0.2f);
            Assert.Equal("Nimi on liian lyhyt.", Game.Find<TextMesh>("nameInvalid").text);

            Example.Program.Run("click 600 800");
            // The field keeps its text after a refusal: typing nna B after A gives Anna B, a name
            // with a space, which is saved and closes the window.
            Example.Program.Run("type nna B");
            Game.Tap("acceptName");
            Host.Run(0.2f);
            Assert.Equal("Anna B", PlayerPrefs.GetString("Username"));
            Assert.Null(GameObject.Find("nameChange"));
        }

        [Fact]
        public void DeveloperPanelSetsMoneyAndStages()
        {
            Shop(100);
            // The Hacks tab is opened before its buttons are pressed.
            Example.Program.Run("button TabView EnableContentPanel Hacks");
            // GetMoney5000 adds 5000 to the 100 held, and GetMoney sets the balance outright.
            Example.Program.Run("button Hacks GetMoney5000");
            Assert.Equal(5100, PlayerPrefs.GetInt("goldCoins"));
            Example.Program.Run("button Hacks GetMoney");
            Assert.Equal(999999, PlayerPrefs.GetInt("goldCoins"));

            // OpenStages saves stage 4 and shows Master in the debug text. The resets bring back
            // Rookie and zero coins.
            Example.Program.Run("button Hacks OpenStages");
            Assert.Equal(4, PlayerPrefs.GetInt("CurrentStage"));
            Assert.StartsWith("Progression.PlayerCurrentStage | Master", Game.Find<Text>("DebugText").text);
            Example.Program.Run("button Hacks ResetStages");
            Assert.Equal(Progression.Stages.Rookie, Progression.PlayerCurrentStage);
            Example.Program.Run("button Hacks ResetMoney");
            Assert.Equal(0, PlayerPrefs.GetInt("goldCoins"));
        }
    }
}
