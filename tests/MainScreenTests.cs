/*
 * Exercises the main screen through Game's commands: feeding the cat and its levels, buying and
 * upgrading cats, cat houses, the store and settings panels, volume, hint boards and the ad
 * reward. Food is read from the on-screen text, so every food check also checks the display. Run
 * and Pays clear earlier output first and add one 0.02 s frame after the command, so what they
 * return belongs to that command alone. Tests set Cat and Store fields directly to reach
 * thresholds without many steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainScreenTests
{
    /// <summary>
    /// Shezhi ends in a space so a method name can follow directly.
    /// </summary>
    const string Ui = "Main_t/Main/Canvas/", Shezhi = "call Main_t/Main/Canvas/shezhi ";

    static Main_Jumao Cat { get { return Game.At<Main_Jumao>("Main_t/Main/jumao"); } }
    static MaoMoudle Store { get { return Game.At<MaoMoudle>("Main_t/Main/jumao"); } }
    /// <summary>
    /// This parses the displayed number, so it fails if the text is not a plain integer.
    /// </summary>
    static int Food { get { return int.Parse(Game.Text(Ui + "ziyuanshuliang/text")); } }
    static float ContentY { get { return Game.At(Ui + "shezhi/Content").transform.localPosition.y; } }
    static bool Shown(string path) { return Game.At(Ui + path).activeSelf; }
    static string State(string path) { return Game.At<Animator>(Ui + path).state; }
    /// <summary>
    /// Casts the first entry to MaoXinXi and takes its obj; callers use it only where the list
    /// holds a single cat.
    /// </summary>
    static GameObject Only(System.Collections.ArrayList list) { return ((Main_Jumao.MaoXinXi)list[0]).obj; }

    /// <summary>Runs the command and one more frame; returns what it printed.</summary>
    static string Run(Game game, string command) { game.Printed(); game.Do(command).Do("wait 0.02"); return game.Printed(); }

    /// <summary>Food gained by each of `times` runs of the command.</summary>
    static int[] Pays(Game game, string command, int times)
    {
        // Each run's gain is the food after minus the food before, so the array holds one payment
        // per command, in order.
        return Enumerable.Range(0, times).Select(i => { int before = Food; Run(game, command); return Food - before; }).ToArray();
    }

    /// <summary>
    /// One Big costs 1 food (100 to 99), raises growUp to 1 and the scale to 1 + 1/220, and a
    /// restart shows both were saved.
    /// </summary>
    [Fact]
    public void FeedingSpendsTheCostGrowsTheCatAndSaves()
    {
        Game game = new Game();
        string printed = Run(game, "call Main_t/Main/jumao Big");
        Assert.Contains("sound chidongxi", printed);
        Assert.Equal(99, Food);
        Assert.Equal(1, Cat.growUp);
        Assert.Equal(1 + 1 / 220f, Game.At("Main_t/Main/jumao").transform.localScale.x, 4);
        game.Restart();
        Assert.Equal(1, Cat.growUp);
        Assert.Equal(99, Food);
    }

    [Fact]
    public void FeedingLevelsUpAtTheThresholdAndIsRefusedWithoutFoodOrAtTheTop()
    {
        Game game = new Game();
        // Going from 9 to 10 crosses a level, in line with the settings level text showing 36级 at
        // 361; going from 10 to 11 does not.
        Cat.growUp = 9;
        Assert.Contains("sound shengjile", Run(game, "call Main_t/Main/jumao Big"));
        Assert.Equal("等级+1！", Game.Text(Ui + "LEVEL+1"));
        Assert.Equal("levelup", State("LEVEL+1"));
        Assert.DoesNotContain("shengjile", Run(game, "call Main_t/Main/jumao Big"));

        // Food is cut to exactly getJumaoNum(), and Big is still refused with food and growUp
        // unchanged, so having just the cost is not enough.
        Store.reduceFood(Food - Cat.getJumaoNum());
        int food = Food;
        Assert.Contains("sound feifacaozuo", Run(game, "call Main_t/Main/jumao Big"));
        Assert.Equal(food, Food);
        Assert.Equal(11, Cat.growUp);

        // 3999 is the last point below the top level, 4000 the top.
        Store.addFood(1000);
        // 3999 + 1 reaches the top level, after which Big is refused before any eating sound.
        Cat.growUp = 3999;
        Assert.Contains("sound shengjile", Run(game, "call Main_t/Main/jumao Big"));
        Assert.Equal(4000, Cat.growUp);
        food = Food;
        string printed = Run(game, "call Main_t/Main/jumao Big");
        Assert.Contains("sound feifacaozuo", printed);
        Assert.DoesNotContain("chidongxi", printed);
        Assert.Equal(food, Food);
        Assert.Equal(4000, Cat.growUp);
    }

    [Fact]
    public void BuyingAWhiteCatSpendsFoodAndOpensTheFirstCatHouse()
    {
        // The first white cat costs 10 (100 to 90), sits in mao0 and opens maojiao1. Within 10 s
        // it has moved and a cat sound has played, and the price shown afterwards is 20.
        Game game = new Game();
        Assert.Contains("sound jiazaiwancheng", Run(game, Shezhi + "getBaimao"));
        Assert.Equal(90, Food);
        Assert.Equal("1", Game.Text(Ui + "maoshuliang/text"));
        GameObject white = Game.At("Main_t/Main/maoguanli/mao0");
        Assert.NotNull(white.transform.Find("baimao"));
        Vector3 at = white.transform.position;
        Assert.True(Game.At<MaoJiao>("bg_map/maojiao1").isOpen);
        game.Do("wait 10");
        Assert.NotEqual(at, white.transform.position);
        Assert.Contains("sound maojiao", game.Printed());
        Run(game, Shezhi + "getBaimao");
        Assert.Equal("20", Game.Text(Ui + "store/baimao/Text"));
    }

    [Fact]
    public void CatHousesOpenAtTheirCountsAYellowRollIsFreeAndTooLittleFoodBuysNothing()
    {
        Game game = new Game();
        // With food at 10, equal to the first price, the purchase is refused and mZhi.mao stays 0.
        Store.reduceFood(90);
        Assert.Contains("sound feifacaozuo", Run(game, Shezhi + "getBaimao"));
        Assert.Equal(10, Food);
        Assert.Equal(0, Cat.mZhi.mao);

        Store.addFood(100000);
        // House k opens once the purchase count n reaches opens[k - 1], that is at 1, 5, 8, 12 and
        // 15.
        int[] opens = { 1, 5, 8, 12, 15 };
        int yellow = 0;
        for (int n = 1; n <= 15; n++)
        {
            // The price and the white count are read before the purchase, because a purchase
            // changes both.
            int food = Food, price = Cat.getBaimaoNum(), whites = (int)Cat.baimao.y;
            Run(game, Shezhi + "getBaimao");
            // A rise in huangmao.y marks a yellow roll, which costs nothing and adds no white; any
            // other purchase costs the price read beforehand.
            if (Cat.huangmao.y > yellow)
            {
                yellow++;
                Assert.Equal(food, Food);
                Assert.Equal(whites, (int)Cat.baimao.y);
            }
            else Assert.Equal(food - price, Food);
            for (int house = 1; house <= 5; house++)
                Assert.Equal(n >= opens[house - 1], Game.At<MaoJiao>("bg_map/maojiao" + house).isOpen);
        }
        Assert.True(yellow > 0);
        Assert.Equal(yellow, Cat.huangmaoList.Count);
    }

    [Fact]
    public void UpgradingReplacesAnIdleCatOfTheTierBelowWhereItStood()
    {
        Game game = new Game();
        Store.addFood(1000);
        // An upgrade to tier t costs 10 × 2^t (20, 40 and 80). The new cat appears at once at the
        // old one's x and y, and after one frame the old one is gone, tisheng is heard and the cat
        // count stays 1.
        Run(game, Shezhi + "getBaimao");
        string[] ups = { "getHeimao", "getLanmao", "getHongmao" };
        System.Collections.ArrayList[] lists = { Cat.baimaoList, Cat.heimaoList, Cat.lanmaoList, Cat.hongmaoList };
        for (int tier = 1; tier <= 3; tier++)
        {
            GameObject old = Only(lists[tier - 1]);
            Vector3 at = old.transform.position;
            int food = Food;
            game.Printed();
            game.Do(Shezhi + ups[tier - 1]);
            // Positions are compared as Vector2 because only x and y are expected to match.
            Assert.Equal((Vector2)at, (Vector2)Only(lists[tier]).transform.position);
            game.Do("wait 0.02");
            Assert.Contains("sound tisheng", game.Printed());
            // A destroyed Unity object compares equal to null, which is how its removal is seen.
            Assert.True(old == null);
            Assert.Empty(lists[tier - 1]);
            Assert.Equal(food - 10 * (1 << tier), Food);
            Assert.Equal("1", Game.Text(Ui + "maoshuliang/text"));
        }
    }

    [Fact]
    public void UpgradingIsRefusedWithNoIdleCatBelowOrTooLittleFood()
    {
        Game game = new Game();
        // With no white cat, getHeimao is refused and food stays 100. With food cut to exactly
        // getHeimaoNum() it is refused again and the lists are left unchanged.
        Assert.Contains("sound feifacaozuo", Run(game, Shezhi + "getHeimao"));
        Assert.Equal(100, Food);
        Run(game, Shezhi + "getBaimao");
        Store.reduceFood(Food - Cat.getHeimaoNum());
        Assert.Contains("sound feifacaozuo", Run(game, Shezhi + "getHeimao"));
        Assert.Single(Cat.baimaoList);
        Assert.Empty(Cat.heimaoList);

        // The only cat of the tier below is away on a trip: each upgrade is refused, food kept.
        Store.addFood(10000);
        string[] ups = { "getHeimao", "getLanmao", "getHongmao" }, trips = { "chuzhengzuoshang", "chuzhengyouxia", "chuzhengzuoxia" };
        for (int tier = 1; tier <= 3; tier++)
        {
            // Each trip takes the one cat of the tier below, counted in mZhi.mao, so the matching
            // upgrade finds no idle cat.
            game.Do("call bg_map " + trips[tier - 1]);
            int food = Food;
            Assert.Contains("sound feifacaozuo", Run(game, Shezhi + ups[tier - 1]));
            Assert.Equal(food, Food);
            Assert.Equal(tier, Cat.mZhi.mao);
            if (tier < 3)
            {
                // A new white is bought and upgraded through the tiers already done, so the next
                // pass has a fresh idle cat of the tier below.
                Run(game, Shezhi + "getBaimao");
                for (int up = 0; up < tier; up++) Run(game, Shezhi + ups[up]);
            }
        }
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { Cat.baimaoList.Count, Cat.heimaoList.Count, Cat.lanmaoList.Count, Cat.hongmaoList.Count });
    }

    [Fact]
    public void StoreButtonsSlideOutAndFadeInThenBack()
    {
        // Opening the store hides and disables jumaoButton. At 1 s the buttons are partly faded
        // in, and by 5 s each sits at its target with opaque text. cloceStore brings them back to
        // (0, 0) at alpha 0 and restores jumaoButton.
        Game game = new Game();
        string[] buttons = { "baimao", "heimao", "lanmao", "hongmao", "chuzheng" };
        Vector2[] targets = { new Vector2(240, -220), new Vector2(240, 220), new Vector2(-240, 220), new Vector2(-240, -220), new Vector2(0, 250) };
        Assert.Contains("sound jumaoclick", Run(game, Shezhi + "openStore"));
        Assert.True(Shown("store/jumaoshiyong") && Shown("storeBack"));
        Assert.False(Shown("jumaoButton") || Game.At<Button>(Ui + "jumaoButton").interactable);
        game.Do("wait 1");
        float alpha = Game.At<Image>(Ui + "store/baimao").color.a;
        Assert.InRange(alpha, 0.1f, 0.9f);
        game.Do("wait 4");
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(targets[i], (Vector2)Game.At(Ui + "store/" + buttons[i]).transform.localPosition);
            Assert.True(Game.At<Text>(Ui + "store/" + buttons[i] + "/Text").color.a > 0.9f);
        }
        Assert.Contains("sound click", Run(game, Shezhi + "cloceStore"));
        game.Do("wait 5");
        foreach (string button in buttons)
        {
            Assert.Equal(new Vector2(0, 0), (Vector2)Game.At(Ui + "store/" + button).transform.localPosition);
            Assert.Equal(0, Game.At<Image>(Ui + "store/" + button).color.a);
        }
        Assert.False(Shown("store/jumaoshiyong") || Shown("storeBack"));
        Assert.True(Shown("jumaoButton") && Game.At<Button>(Ui + "jumaoButton").interactable);
    }

    [Fact]
    public void SettingsPanelSlidesUpWithWeightAndLevelAndBackDown()
    {
        // openShezhi toggles the panel: the first call slides Content up to y 1550 within a
        // second, and the second slides it back to about 525.1. At growUp 0 the weight reads 2 and
        // the level reads 0.
        Game game = new Game();
        Assert.Contains("sound zhanting", Run(game, Shezhi + "openShezhi"));
        game.Do("wait 1");
        Assert.InRange(ContentY, 1549.9f, 1550f);
        Assert.Equal("2", Game.Text(Ui + "shezhi/Content/tizhong"));
        Assert.Equal("0级", Game.Text(Ui + "shezhi/Content/level"));
        Assert.Equal(0, Game.At<Slider>(Ui + "shezhi/Content/level/exp").value);
        Assert.True(Shown("shezhi/Content/otherGame/background"));
        Assert.Contains("sound zhanting", Run(game, Shezhi + "openShezhi"));
        game.Do("wait 1");
        Assert.InRange(ContentY, 525.09f, 525.11f);
    }

    [Fact]
    public void OtherGameUnlocksAboveWeightFiveAndPressesMidSlideAreIgnored()
    {
        // closeShezhi sent right after openShezhi, while Content is still moving, is ignored, so
        // the panel ends up raised; sent again after the slide stops, it lowers the panel.
        Game game = new Game();
        Cat.growUp = 360;
        Run(game, Shezhi + "openShezhi");
        Assert.Contains("sound zhanting", Run(game, Shezhi + "closeShezhi"));
        game.Do("wait 1");
        Assert.InRange(ContentY, 1549.9f, 1550f);
        Assert.Equal("5", Game.Text(Ui + "shezhi/Content/tizhong"));
        Assert.True(Shown("shezhi/Content/otherGame/background"));
        // A weight of 2 + 360 / 120 is exactly 5, which keeps the lock closed. 361 opens it and
        // shows level 36 with exp at 0.1.
        Assert.False(Game.At<otherGameLock>(Ui + "shezhi/Content/otherGame").isOpen);

        Run(game, Shezhi + "closeShezhi");
        game.Do("wait 1");
        Assert.InRange(ContentY, 525.09f, 525.11f);
        Cat.growUp = 361;
        Run(game, Shezhi + "openShezhi");
        Assert.Equal(2 + 361 / 120f, float.Parse(Game.Text(Ui + "shezhi/Content/tizhong")), 4);
        Assert.False(Shown("shezhi/Content/otherGame/background"));
        Assert.True(Game.At<otherGameLock>(Ui + "shezhi/Content/otherGame").isOpen);
        Assert.Equal("36级", Game.Text(Ui + "shezhi/Content/level"));
        Assert.Equal(0.1f, Game.At<Slider>(Ui + "shezhi/Content/level/exp").value, 4);
    }

    [Fact]
    public void VolumeIsSavedAndComesBackAndSetMusicValueSetsEverySource()
    {
        Game game = new Game();
        // The music slider's value is saved, and on restart it is loaded back into both
        // SoundManager sources and the slider itself.
        game.Do("slide " + Ui + "shezhi/Content/me/music 0.3");
        game.Restart();
        Assert.Equal(0.3f, SoundManager.Instance.m_ASBGM.volume, 4);
        Assert.Equal(0.3f, SoundManager.Instance.m_ASEffect.volume, 4);
        Assert.Equal(0.3f, Game.At<Slider>(Ui + "shezhi/Content/me/music").value, 4);

        // setMusicValue reaches sources on both screens, including those in the round.
        game.Do("call bg_map setMusicValue 0.5");
        string[] sources = { "bg_map", "bg_map/maojiao1", "bg_map/maojiao5", "bg_map/system", Ui + "shezhi", "Tanqiu_t/Tanqiu/mao", "Tanqiu_t/Tanqiu/Canvas/time" };
        foreach (string path in sources) Assert.Equal(0.5f, Game.At<AudioSource>(path).volume);
    }

    [Fact]
    public void HintBoardsAboutPageAndRating()
    {
        Game game = new Game();
        // openTishiban i shows tishipai[i - 1], so the boards are numbered from 1.
        Sprite[] boards = Game.At<mUIScript>(Ui + "shezhi").tishipai;
        for (int i = 1; i <= 5; i++)
        {
            game.Do(Shezhi + "openTishiban " + i);
            Assert.Same(boards[i - 1], Game.At<Image>(Ui + "tishiban_da").sprite);
            Assert.True(Shown("tishiban_da") && Shown("tishiban_back"));
            Assert.Equal("tishiban_chuxian", State("tishiban_da"));
        }
        game.Do(Shezhi + "closeTishiban");
        Assert.False(Shown("tishiban_back"));
        Assert.Equal("tishiban_guanbi", State("tishiban_da"));

        Assert.Contains("sound zhanting", Run(game, Shezhi + "openGuanyuwomen"));
        Assert.True(Shown("guanyuwomen") && Shown("guangyuwomenguanbi"));
        Assert.Equal("guanyuwomen", State("guanyuwomen"));
        Run(game, Shezhi + "closeGuanyuwomen");
        Assert.False(Shown("guangyuwomenguanbi"));
        Assert.Equal("guanyuwomen1", State("guanyuwomen"));

        // Each interstitial of the rotation (AdMob, Unity Ads, Mintegral) runs AdManager's reward callback once,
        // at the multiplier 0.5 that stands until kanGuanggao sets it.
        Assert.Equal(new[] { 500, 500, 500 }, Pays(game, Shezhi + "pinglun", 3));
        Assert.Contains("sound jiazaiwancheng", Run(game, Shezhi + "clocePinglun"));
    }

    [Fact]
    public void AdRewardShowsItsAmountAndPaysIt()
    {
        Game game = new Game();
        // kanGuanggao pays its shown amount of 1000 at once (food 100 to 1100) and again on the
        // next frame, reaching 2100.
        game.Do("call Main_t/Main/jumao kanGuanggao");
        Assert.True(Shown("jiangli") && Shown("jangliguangbi"));
        Assert.Equal("1000", Game.Text(Ui + "jiangli/Text"));
        Assert.Equal(1100, Food);
        game.Do("wait 0.02");
        Assert.Equal(2100, Food);
        game.Do("call Main_t/Main/jumao closeJiangli");
        Assert.False(Shown("jangliguangbi"));
        Assert.Equal("guanyuwomen1", State("jiangli"));
    }

    [Fact]
    public void AdRewardGrowsEvery38PointsAndBothButtonsPayAsTheNetworksReport()
    {
        // AdMob pays right after the show and again on its reward event; Mintegral on its close and through the callback.
        Game game = new Game();
        Cat.growUp = 37;
        // At growUp 37 three calls pay 2000, 1000 and 2000 while showing 1000; at 38 one call pays
        // 4000 and shows 2000.
        Assert.Equal(new[] { 2000, 1000, 2000 }, Pays(game, "call Main_t/Main/jumao kanGuanggao", 3));
        Assert.Equal("1000", Game.Text(Ui + "jiangli/Text"));
        Cat.growUp = 38;
        Assert.Equal(new[] { 4000 }, Pays(game, "call Main_t/Main/jumao kanGuanggao", 1));
        Assert.Equal("2000", Game.Text(Ui + "jiangli/Text"));

        // The ad button passes no callback, yet AdManager's reward callback pays all the same (multiplier 0.5).
        game = new Game();
        // On a fresh game the ad button pays 1000, then 500 twice.
        Assert.Equal(new[] { 1000, 500, 500 }, Pays(game, "call " + Ui + "guanggao Click", 3));
    }
}
