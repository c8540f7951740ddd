/*
 * Tests the cats' trips and the daily ball rounds through the Game harness. Cats are bought with
 * the shop buttons or added directly, sent out with the bg_map "chuzheng" commands and followed
 * frame by frame with Until or Engine.Frame while food, positions, flags and printed sounds are
 * checked. A refused command is recognised by the feifacaozuo sound with no chuzheng sound. The
 * last tests restart the game to check that saved progress, the trips under way and the day's
 * rounds come back.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class TripsTests
{
    const string Jm = "Main_t/Main/jumao", Shop = "call Main_t/Main/Canvas/shezhi ", Food = "Main_t/Main/Canvas/ziyuanshuliang/text";
    static Main_Jumao Cats { get { return Game.At<Main_Jumao>(Jm); } }
    static GameMain Gm { get { return Game.At<GameMain>("bg_map"); } }
    /// <summary>
    /// List elements are untyped, so each is cast to MaoXinXi to reach its GameObject.
    /// </summary>
    static GameObject Cat(ArrayList list, int i) { return ((Main_Jumao.MaoXinXi)list[i]).obj; }
    /// <summary>
    /// Counts non-overlapping occurrences. For example, "a,b,a" split on "a" gives three parts, so
    /// the count is 2.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }
    /// <summary>
    /// Whole days from the default DateTime value to now, truncated. This is the unit that
    /// GameMain.gameTime is compared in.
    /// </summary>
    static int Day { get { return (int)(DateTime.Now - new DateTime()).TotalDays; } }

    static void Refused(Game game, string command)
    {
        string said = game.Do(command).Printed();
        Assert.Contains("sound feifacaozuo", said);
        Assert.DoesNotContain("sound chuzheng", said);
    }

    /// <summary>Runs frames until the check holds, failing after the given seconds.</summary>
    static void Until(Func<bool> check, float seconds)
    {
        // Measures game time, so a stopped timeScale would keep the loop from ever timing out.
        float start = Time.time;
        while (!check()) { Assert.True(Time.time - start < seconds, "timed out"); Engine.Frame(); }
    }

    /// <summary>A game with 200 food and the cats the shop buttons give: whites, then upgrades.</summary>
    static Game Bought(int whites, int blacks = 0)
    {
        // ceshiAddFood supplies the food that the purchases below spend. The final wait and
        // Printed let the cats settle and drain the purchase sounds.
        Game game = new Game().Do("call " + Jm + " ceshiAddFood");
        for (int i = 0; i < whites; i++) game.Do(Shop + "getBaimao");
        for (int i = 0; i < blacks; i++) game.Do(Shop + "getHeimao");
        game.Do("wait 1").Printed();
        return game;
    }

    [Fact]
    public void TripsSendTheFirstFreeCatAndPayOnItsReturn()
    {
        Game game = Bought(2, 1);
        GameObject white = Cat(Cats.baimaoList, 0), black = Cat(Cats.heimaoList, 0);
        // The first free white cat goes up-left and the black cat goes down-right. A second
        // up-left send is refused because no white cat is free.
        Assert.Contains("sound chuzheng", game.Do("call bg_map chuzhengzuoshang").Printed());
        Assert.Contains("sound chuzheng", game.Do("call bg_map chuzhengyouxia").Printed());
        Refused(game, "call bg_map chuzhengzuoshang");
        // After 7.8 s the white cat stands at the first trip spot with its meat not yet shown. By
        // 8.2 s it shows the meat and heads for one of the reward points.
        game.Do("wait 7.8");
        Assert.Equal((Vector2)Gm.zhipaiPoi[0], (Vector2)white.transform.position);
        Assert.False(white.transform.Find("daoju/rou").gameObject.activeSelf);
        game.Do("wait 0.4");
        Assert.True(white.transform.Find("daoju/rou").gameObject.activeSelf);
        Vector2 home = white.GetComponent<MaoMove>().terget;
        Assert.Contains(home, Gm.awardPoi);
        Assert.Equal("160", Game.Text(Food));
        Until(() => Vector2.Distance(home, white.transform.position) < 0.01f, 5);
        // Food does not change when the cat arrives home. It rises by 6 shortly afterwards, and
        // the black cat's 30 follows, making 196.
        Assert.Equal("160", Game.Text(Food));
        Until(() => Game.Text(Food) == "166", 2);
        Assert.Contains("sound huode", game.Printed());
        Until(() => Game.Text(Food) == "196", 12);
        Assert.False(black.transform.Find("daoju/xiangchang").gameObject.activeSelf);
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void EachColourHasItsTripLengthAndReward()
    {
        Game game = new Game();
        // Adds one cat of each colour index 0 to 4; the lists below follow the same order.
        for (int i = 0; i < 5; i++) Cats.initAddmao(i, 0);
        game.Do("wait 1");
        int food = Game.At<MaoMoudle>(Jm).food;
        foreach (string side in new[] { "zuoshang", "youxia", "zuoxia", "you", "zuo" }) game.Do("call bg_map chuzheng" + side);
        Assert.Equal(5, Count(game.Printed(), "sound chuzheng"));
        ArrayList[] lists = { Cats.baimaoList, Cats.heimaoList, Cats.lanmaoList, Cats.hongmaoList, Cats.huangmaoList };
        float[] back = new float[5];
        var paid = new System.Collections.Generic.List<int>();
        float start = Time.time;
        // 70 s covers the longest 60 s trip plus the walk home and the payout.
        while (Time.time - start < 70)
        {
            Engine.Frame();
            for (int i = 0; i < 5; i++)
                if (back[i] == 0 && Cat(lists[i], 0).GetComponent<MaoAward>().isJIshi) back[i] = Time.time - start;
            int now = Game.At<MaoMoudle>(Jm).food;
            // Records each change in food, in order, so the payouts must arrive one at a time from
            // the shortest trip to the longest.
            if (now != food) { paid.Add(now - food); food = now; }
        }
        float[] lengths = { 8, 13, 25, 40, 60 };
        for (int i = 0; i < 5; i++) Assert.InRange(back[i], lengths[i], lengths[i] + 0.2f);
        Assert.Equal(new[] { 6, 30, 80, 180, 400 }, paid);
        Assert.Empty(Gm.chuzhengdemao);
    }

    [Fact]
    public void ACatAwayOrCarryingIsNotSentOrUpgradedAndWandersAgainAfterItsReturn()
    {
        Game game = Bought(2);
        GameObject away = Cat(Cats.baimaoList, 0);
        // With one white cat away, buying an upgrade turns the other white cat into a black one,
        // so the away cat remains the only white.
        game.Do("call bg_map chuzhengzuoshang").Do(Shop + "getHeimao").Do("wait 0.1");
        Assert.Contains("sound tisheng", game.Printed());
        Assert.Single(Cats.baimaoList);
        Assert.Same(away, Cat(Cats.baimaoList, 0));
        Refused(game, "call bg_map chuzhengzuoshang");
        MaoAward award = away.GetComponent<MaoAward>();
        // While the returned cat still has isJIshi set it cannot be sent. Once the flag clears it
        // stops to stand (target x below -99) and then starts wandering again before it can be
        // sent.
        Until(() => award.isJIshi, 9);
        Refused(game, "call bg_map chuzhengzuoshang");
        Until(() => !award.isJIshi, 8);
        MaoMove move = away.GetComponent<MaoMove>();
        Until(() => move.terget.x < -99, 5);
        Vector2 stood = away.transform.position;
        Until(() => Vector2.Distance(stood, away.transform.position) > 0.01f, 16);
        Assert.Contains("sound chuzheng", game.Do("call bg_map chuzhengzuoshang").Printed());
    }

    [Fact]
    public void CatsWanderRockAndSortAroundTheBigCatWhileTheHouseMeows()
    {
        Game game = Bought(2);
        int jumaoOrder = Game.At<SortingGroup>(Jm).sortingOrder, rocked = 0;
        var stands = new System.Collections.Generic.HashSet<Vector2>();
        var stood = new System.Collections.Generic.HashSet<GameObject>();
        float start = Time.time;
        while (Time.time - start < 40)
        {
            Engine.Frame();
            foreach (Main_Jumao.MaoXinXi m in Cats.baimaoList)
            {
                float y = m.obj.transform.position.y, z = m.obj.transform.rotation.z;
                int order = m.obj.GetComponent<SortingGroup>().sortingOrder;
                // A cat above the big cat's line must sort behind it, and one below must sort in
                // front. Within 0.05 of the line either order is allowed.
                if (y > Cats.diPoi + 0.05f) Assert.True(order < jumaoOrder);
                if (y < Cats.diPoi - 0.05f) Assert.True(order > jumaoOrder);
                // A standing cat, marked by a target x below -99, must be upright. A moving cat
                // with any tilt counts as rocking.
                if (stood.Contains(m.obj)) Assert.Equal(0, z); else if (z != 0) rocked++;
                // Each time a cat starts to stand, its position is recorded; over 40 s cats must
                // stop at four or more distinct points.
                if (m.obj.GetComponent<MaoMove>().terget.x < -99 && stood.Add(m.obj)) stands.Add(m.obj.transform.position);
                if (m.obj.GetComponent<MaoMove>().terget.x > -99) stood.Remove(m.obj);
                Assert.InRange(z, -0.28f, 0.28f);
            }
        }
        Assert.True(stands.Count >= 4, "stood at " + stands.Count + " points");
        Assert.True(rocked > 100);
        Assert.InRange(Count(game.Printed(), "sound maojiao"), 5, 16);
    }

    [Fact]
    public void CatsAboveTheBigCatsLineDrawBehindItAndThoseBelowInFront()
    {
        Game game = new Game();
        float[] ys = { 2, 1, -0.5f, -2 };
        for (int i = 0; i < 4; i++) Cats.initAddmao(0, 0);
        game.Do("wait 0.1");
        // Pins each cat at its height by setting both its position and its target, so the cats
        // stay put through the 0.04 s wait before their orders are read.
        int[] Orders()
        {
            for (int i = 0; i < 4; i++)
            {
                Cat(Cats.baimaoList, i).transform.position = new Vector3(i, ys[i]);
                Cat(Cats.baimaoList, i).GetComponent<MaoMove>().setTerget(new Vector3(i, ys[i]));
            }
            game.Do("wait 0.04");
            return Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => Cat(Cats.baimaoList, i).GetComponent<SortingGroup>().sortingOrder);
        }
        // Cats above the line get negative orders that grow more negative with distance, and cats
        // below get positive ones. Setting growUp to 220 moves the line to -0.75, so the cat at
        // -0.5 switches to -1.
        Assert.Equal(new[] { -2, -1, 1, 2 }, Orders());
        Cats.growUp = 220;
        Assert.Equal(new[] { -3, -2, -1, 1 }, Orders());
        Assert.Equal(-0.75f, Cats.diPoi, 3);
    }

    [Fact]
    public void AnOpenHouseMeowsWithASpreadThatWidensEachMinuteUntilHuoyue()
    {
        Game game = Bought(1);
        MaoJiao house = Game.At<MaoJiao>("bg_map/maojiao1");
        var gaps = new System.Collections.Generic.List<float>();
        float last = Time.time;
        while (Time.time < 60)
        {
            Engine.Frame();
            if (game.Printed().Contains("sound maojiao")) { gaps.Add(Time.time - last); last = Time.time; }
        }
        Assert.True(gaps.Count > 6);
        // The first gap is measured from the starting time rather than from a meow, so it is
        // skipped. Every later gap must fall between 2.5 and 8.05 s.
        Assert.All(gaps.GetRange(1, gaps.Count - 1), gap => Assert.InRange(gap, 2.5f, 8.05f));
        game.Do("wait 10");
        // The spread settings the checks require: timeTOtime is 3.5 after 70 s and 4 after 130 s
        // with oldTOtime at 0.9. huoyue sets them to 3 and 0.5.
        Assert.Equal(3.5f, house.timeTOtime);
        game.Do("wait 60");
        Assert.Equal(4f, house.timeTOtime);
        Assert.Equal(0.9f, house.oldTOtime, 3);
        game.Do("call bg_map/maojiao1 huoyue");
        Assert.Equal(3f, house.timeTOtime);
        Assert.Equal(0.5f, house.oldTOtime);
        game.Printed();
        // A closed house stays silent for 20 s, and reopening it brings a meow within 10 s.
        game.Do("call bg_map cloceMaojiao").Do("wait 20");
        Assert.DoesNotContain("sound maojiao", game.Printed());
        game.Do("call bg_map openMaojiao").Do("wait 10");
        Assert.Contains("sound maojiao", game.Printed());
    }

    [Fact]
    public void BallRoundsOpenWhileTodayHasRoundsLeft()
    {
        Game game = new Game();
        // The label shows the rounds left today: 3 minus curCZsize.
        Assert.Equal("3", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
        game.Do("call bg_map qingzishangchang");
        Until(() => Game.At("Tanqiu_t/Tanqiu").activeSelf, 6);
        Assert.Contains("sound jiazai\n", game.Printed());
        Assert.False(Game.At("Main_t/Main").activeSelf);
        // Setting the round's gameTime to zero ends the round. The label shows one round fewer
        // after it.
        Game.At<shooterSystem>("Tanqiu_t/Tanqiu/mao").gameTime = 0;
        game.Do("wait 1.2");
        Assert.Equal("2", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
        // With all three rounds used, the call is refused and nothing is loaded.
        Gm.curCZsize = 3;
        game.Printed();
        Refused(game, "call bg_map qingzishangchang");
        game.Do("wait 5");
        Assert.DoesNotContain("sound jiazai", game.Printed());
    }

    [Fact]
    public void ANewLocalDayGivesBackTheRoundsAndSavesIt()
    {
        Game game = new Game().Do("wait 0.2");
        Assert.Equal(Day, Gm.gameTime);
        Gm.curCZsize = 2;
        game.Do("wait 0.3");
        Assert.Equal(2, Gm.curCZsize);
        // Moving the saved day back by one makes the next check treat today as new: the used
        // rounds go back to 0 and gameTime goes to today. A restart then still shows 3 rounds.
        Gm.gameTime -= 1;
        Gm.curCZsize = 3;
        game.Do("wait 0.3");
        Assert.Equal(0, Gm.curCZsize);
        Assert.Equal(Day, Gm.gameTime);
        game.Restart();
        Assert.Equal("3", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
        Assert.Equal(Day, Gm.gameTime);
    }

    [Fact]
    public void ARestartBringsBackProgressAndTheTripUnderWay()
    {
        Game game = Bought(3, 1);
        game.Do("call " + Jm + " Big").Do("slide Main_t/Main/Canvas/shezhi/Content/me/music 0.3");
        // gameSize sets the day shown in the title, and one used round leaves "2" on the label.
        Gm.gameSize = 4;
        Gm.curCZsize = 1;
        game.Do("call bg_map chuzhengzuoshang").Do("wait 2");
        // The save file is Base64 text of UTF-8 JSON. Food has been saved as 139 while the trip is
        // under way.
        JsonData saved = JsonMapper.ToObject(Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(Path.Combine(game.SaveDir, "MaoXinxi")))));
        Assert.Equal(139, (int)saved["ziyuan"]);
        Assert.Equal(1, (int)JsonMapper.ToObject(JsonConfig.ReadFile("CZMaoXinxi"))["0"]["type"]);

        game = game.Restart();
        Assert.Equal("139", Game.Text(Food));
        Assert.Equal(1, Cats.growUp);
        Assert.Equal(2, Cats.baimaoList.Count);
        Assert.Single(Cats.heimaoList);
        Assert.Equal(3, Game.At("Main_t/Main/maoguanli").transform.childCount);
        Assert.Equal("第4天", Game.Text("Main_t/Main/Canvas/biaoti/xianshi"));
        Assert.Equal("2", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
        Assert.Equal(0.3f, SoundManager.Instance.m_ASBGM.volume, 3);
        Assert.Equal(0.3f, SoundManager.Instance.m_ASEffect.volume, 3);
        Assert.Equal(0.3f, Game.At<UnityEngine.UI.Slider>("Main_t/Main/Canvas/shezhi/Content/me/music").value, 3);
        GameObject away = Cat(Cats.baimaoList, 0);
        // The cat that was away comes back standing at its trip spot. The other white cat can
        // still be sent once, and food reaches 145 after the away cat's payout of 6.
        Assert.Equal((Vector2)Gm.zhipaiPoi[0], (Vector2)away.transform.position);
        game.Printed();
        Assert.Contains("sound chuzheng", game.Do("call bg_map chuzhengzuoshang").Printed());
        Refused(game, "call bg_map chuzhengzuoshang");
        Until(() => Game.Text(Food) == "145", 16);
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void TripsOfTwoColoursComeBackEachAtItsOwnSpot()
    {
        Game game = Bought(3, 1);
        game.Do("call bg_map chuzhengyouxia").Do("call bg_map chuzhengzuoshang").Do("wait 1");
        game = game.Restart();
        Assert.Equal(2, Cats.baimaoList.Count);
        Assert.Single(Cats.heimaoList);
        Assert.Equal((Vector2)Gm.zhipaiPoi[0], (Vector2)Cat(Cats.baimaoList, 0).transform.position);
        Assert.Equal((Vector2)Gm.zhipaiPoi[1], (Vector2)Cat(Cats.heimaoList, 0).transform.position);
        // 176 needs both payouts, 6 from the white cat and 30 from the black one, after the
        // restart. The trip list is empty once both cats are back.
        Until(() => Game.Text(Food) == "176", 25);
        Assert.Empty(Gm.chuzhengdemao);
    }

    [Fact]
    public void TheSelectionMarkerShowsAndHides()
    {
        Game game = new Game();
        GameObject marker = Game.At("Main_t/Main/Canvas/store/chuzheng/zhibiao");
        // xuanzhong shows the selection marker and quxiao hides it.
        game.Do("call Main_t/Main/Canvas/store/chuzheng xuanzhong");
        Assert.True(marker.activeSelf);
        game.Do("call Main_t/Main/Canvas/store/chuzheng quxiao");
        Assert.False(marker.activeSelf);
    }
}
