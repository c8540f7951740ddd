/*
 * Drives a round of the ball game through Game's console commands and checks what it prints and
 * shows: the loading screen, shots and their cost, aiming, merges and collisions between ball
 * tiers, the clock, the end-of-round panel and the return to the main screen. The helpers at the
 * top look up scene objects by path each time they are used, so they always see the current run's
 * objects. Round() is the usual starting point, a fresh game already inside a round. Ball() places
 * extra balls straight into that round so collisions can be set up at known spots.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallRoundTests
{
    /// <summary>
    /// T is R with a trailing slash and C is the round's Canvas path with one, so child paths are
    /// built by plain concatenation, as in T + "qiu".
    /// </summary>
    const string R = "Tanqiu_t/Tanqiu", T = R + "/", C = "Tanqiu_t/Tanqiu/Canvas/", Mao = "Tanqiu_t/Tanqiu/mao";

    /// <summary>
    /// The shooter is looked up on every access rather than cached, because each new Game builds
    /// the scene again and an old reference would point at the previous run.
    /// </summary>
    static shooterSystem Shooter { get { return Game.At<shooterSystem>(Mao); } }

    static GameMain GM { get { return Game.At<GameMain>("bg_map"); } }

    /// <summary>A started game already in a round, the overlay gone.</summary>
    static Game Round() { return new Game().Do("call bg_map qingzishangchang").Do("wait 5"); }

    /// <summary>
    /// Every ball in play, shots and placed ones alike, is a child of qiu, so this count is how the
    /// tests see balls appear, merge and vanish.
    /// </summary>
    static int Balls() { return Game.At(T + "qiu").transform.childCount; }

    /// <summary>
    /// Index i picks paodan1, paodan2 or paodan3; the shot tests read a fill under 0.1 as just
    /// emptied and a fill of 1 as recharged.
    /// </summary>
    static float Fill(int i) { return Game.At<Image>(C + "fenshu/paodan" + i).fillAmount; }

    /// <summary>
    /// Split leaves one more piece than there are matches: "sound fashe\nsound fashe\n" split on
    /// "sound fashe" gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }

    /// <summary>A ball of that tier (0 = qiu1) placed in the running round.</summary>
    static GameObject Ball(int tier, float x, float y, float vx = 0)
    {
        // The prefab comes from the shooter's own obj array, so tier 0 is the first ball kind the
        // shooter holds.
        GameObject ball = Object.Instantiate(Shooter.obj[tier], new Vector3(x, y), new Quaternion());
        // Parenting the ball under the shooter's qiu object puts it among the balls counted by
        // Balls() and found by the liziSystem lookups.
        ball.transform.SetParent(Shooter.qiu.transform);
        // Only horizontal speed is set, so with vx at 0 the ball starts at rest.
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, 0);
        return ball;
    }

    static void Unlock(Game game, int growUp)
    {
        // With growUp 360 the other game is still refused, and 361 opens it. This matches the
        // weight of 2 + growUp / 120 shown on the settings panel, where 360 gives exactly 5.
        Game.At<Main_Jumao>("Main_t/Main/jumao").growUp = growUp;
        // The panel is closed, given a second, then opened again, because the settings tests show
        // that openShezhi is where the weight and the otherGameLock state are refreshed.
        game.Do("call Main_t/Main/Canvas/shezhi closeShezhi").Do("wait 1").Do("call Main_t/Main/Canvas/shezhi openShezhi");
    }

    /// <summary>
    /// Times are counted from the round call. At 0.5 s the overlay is up with its bar at 0.125, at
    /// 3.8 s the round is still hidden, at 4.3 s it is active, and half a second later the overlay
    /// is destroyed; no cat sound is heard during the round.
    /// </summary>
    [Fact]
    public void EnteringARoundGoesThroughTheLoadingScreen()
    {
        Game game = new Game();
        // Buying a white cat first makes the main screen produce cat sounds, so their absence once
        // the round starts is a real check.
        game.Do("call Main_t/Main/Canvas/shezhi getBaimao").Do("wait 10");
        Assert.Contains("sound maojiao", game.Printed());
        game.Do("call bg_map qingzishangchang").Do("wait 0.5");
        Assert.False(Game.At("Main_t/Main").activeSelf);
        GameObject overlay = Game.At("jiazai(Clone)");
        Assert.Equal(1, overlay.transform.Find("Canvas").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.125f, Game.At<Slider>("jiazai(Clone)/Canvas/jiazaitiao").value, 3);
        Assert.Equal("sound jiazai\nsound jiazaijinru\n", game.Printed());
        game.Do("wait 3.3");
        Assert.False(Game.At(R).activeSelf);
        game.Do("wait 0.5");
        Assert.True(Game.At(R).activeSelf);
        Assert.Equal("sound tanqiubeijing\nsound jiazaiwancheng\n", game.Printed());
        Assert.Equal("110", Game.Text(C + "mubiao"));
        Assert.Equal("50", Game.Text(C + "fenshu"));
        Assert.Equal("180", Game.Text(C + "time"));
        Assert.InRange(Balls(), 5, 9);
        // A Unity object converts to false once destroyed, which is how the overlay's removal is
        // checked.
        Assert.True(overlay);
        game.Do("wait 0.5");
        Assert.False(overlay);
        game.Do("wait 15");
        Assert.DoesNotContain("maojiao", game.Printed());
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void TheTargetFollowsTheDayCountUpToTheTablesLastRow()
    {
        Game game = new Game();
        // gameSize is set before entering so the round reads it on start, and a value of 200 is
        // expected to give a target of 1600.
        GM.gameSize = 200;
        game.Do("call bg_map qingzishangchang").Do("wait 5");
        Assert.Equal("1600", Game.Text(C + "mubiao"));
    }

    [Fact]
    public void TheOtherGameOpensOnlyAboveWeightFive()
    {
        Game game = new Game();
        Unlock(game, 360);
        game.Printed();
        // With growUp at 360 the request plays feifacaozuo, and the main screen stays active while
        // the round stays hidden.
        game.Do("call bg_map gamePlay").Do("wait 5");
        Assert.Equal("sound feifacaozuo\n", game.Printed());
        Assert.True(Game.At("Main_t/Main").activeSelf);
        Assert.False(Game.At(R).activeSelf);

        Unlock(game, 361);
        game.Printed();
        game.Do("call bg_map gamePlay").Do("wait 5");
        // The second mode plays its own music and starts from 11, 10 and 60 instead of 110, 50 and
        // 180, with gameType 2.
        Assert.Contains("sound tanqiubeijing2\nsound jiazaiwancheng\n", game.Printed());
        Assert.Equal("11", Game.Text(C + "mubiao"));
        Assert.Equal("10", Game.Text(C + "fenshu"));
        Assert.Equal("60", Game.Text(C + "time"));
        Assert.Equal(2, Shooter.gameType);
    }

    [Fact]
    public void AShotLeavesTheCannonAndCostsFive()
    {
        // One shot drops fenshu from 50 to 45 and adds a child under qiu at (0, -1.6) moving
        // straight up at speed 2. It also empties the first bar, which refills in about 1.4 s:
        // below 1 at 1.32 s and full by 1.42 s.
        Game game = Round();
        int before = Balls();
        game.Printed();
        game.Do("call " + Mao + " shoot");
        Assert.Equal("sound fashe\n", game.Printed());
        Assert.Equal("45", Game.Text(C + "fenshu"));
        Assert.Equal(before + 1, Balls());
        // The new ball is the last child, at index before, because the existing balls keep indices
        // 0 to before - 1.
        Transform shot = Game.At(T + "qiu").transform.GetChild(before);
        Assert.Equal(new Vector2(0, -1.6f), (Vector2)shot.position);
        Assert.Equal(new Vector2(0, 2), shot.GetComponent<Rigidbody2D>().velocity);
        game.Do("wait 0.02");
        Assert.True(Fill(1) < 0.1f);
        game.Do("wait 1.3");
        Assert.True(Fill(1) < 1);
        game.Do("wait 0.1");
        Assert.True(Fill(1) >= 1);
    }

    [Fact]
    public void ThreeShotsEmptyTheBarsAndTheLastTwoSecondsRefuse()
    {
        Game game = Round();
        game.Printed();
        // Key Z fires like shoot, so three presses in a row spend all three bars and the fourth is
        // refused without any fashe.
        game.Do("key Z").Do("key Z").Do("key Z");
        Assert.Equal(3, Count(game.Printed(), "sound fashe"));
        Assert.All(new[] { Fill(1), Fill(2), Fill(3) }, f => Assert.True(f < 0.1f));
        game.Do("key Z");
        string heard = game.Printed();
        Assert.Contains("sound feifacaozuo\n", heard);
        Assert.DoesNotContain("fashe", heard);
        // Waiting 1.4 s refills a bar, so the refusal below comes from the time check and not from
        // empty bars.
        game.Do("wait 1.4").Printed();
        // gameTime is set 1.9 above the time elapsed since startTime less jiazaishijian. At that
        // point shoot must be refused and show the clock, changing neither the ball count nor
        // fenshu.
        Shooter.gameTime = Time.time - Shooter.startTime - Shooter.jiazaishijian + 1.9f;
        int balls = Balls(), score = Shooter.fenshu;
        game.Do("call " + Mao + " shoot");
        Assert.Equal("sound feifacaozuo\n", game.Printed());
        Assert.True(Game.At(C + "shoot/clock").activeSelf);
        Assert.Equal(balls, Balls());
        Assert.Equal(score, Shooter.fenshu);
    }

    [Fact]
    public void AimingTurnsTheLineAndTheNextShot()
    {
        Game game = Round();
        Transform mubiao = Game.At(Mao + "/xian/mubiao").transform;
        // Slider values map to angles as 180° minus value × 180°. So 0.25 aims at 135°, a unit
        // direction of (-0.707, 0.707), and the shot speed of 2 gives a velocity of (-1.414,
        // 1.414).
        game.Do("slide " + C + "zhizhen 0.25").Do("wait 0.02");
        Vector2 way = mubiao.position - Game.At(Mao).transform.position;
        Assert.Equal(-0.707f, way.x, 3);
        Assert.Equal(0.707f, way.y, 3);
        int before = Balls();
        game.Do("call " + Mao + " shoot");
        Vector2 v = Game.At(T + "qiu").transform.GetChild(before).GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-1.414f, v.x, 3);
        Assert.Equal(1.414f, v.y, 3);

        // Holding either right key moves the slider at 0.5 per second, so 0.5 s of each takes it
        // from 0.25 to 0.75 (45°). Then 0.5 s of left keys brings it back to 0.5, straight up, so
        // x is 0.
        game.Do("key RightArrow 0.5").Do("key D 0.5");
        Assert.Equal(0.75f, Game.At<Slider>(C + "zhizhen").value, 3);
        way = mubiao.position - Game.At(Mao).transform.position;
        Assert.Equal(0.707f, way.x, 3);
        game.Do("key LeftArrow 0.3").Do("key A 0.2");
        Assert.Equal(0, mubiao.position.x, 3);
    }

    [Fact]
    public void TwoBallsOfOneTierMeetAndMergeInARealRound()
    {
        Game game = Round();
        // The qiu2 balls are counted before the shot so the merge can be checked as producing
        // exactly one more.
        int qiu2 = Game.At(T + "qiu").GetComponentsInChildren<liziSystem>().Count(b => b.name == "qiu2(Clone)");
        // The shot from the middle meets a ball of its own tier within half a second. Afterwards
        // fenshu still reads 50, and the merged ball is the last liziSystem found, of type 1 at x
        // 0.
        game.Do("call " + Mao + " shoot").Do("wait 0.5");
        Assert.Contains("sound hebing\n", game.Printed());
        Assert.Equal("50", Game.Text(C + "fenshu"));
        liziSystem[] balls = Game.At(T + "qiu").GetComponentsInChildren<liziSystem>();
        Assert.Equal(qiu2 + 1, balls.Count(b => b.name == "qiu2(Clone)"));
        liziSystem merged = balls.Last();
        Assert.Equal(1, merged.type);
        Assert.Equal(0, merged.transform.position.x, 2);
        // Either outcome of the merge is accepted: 30 kuai roots in the scene, or a fengche child
        // on the merged ball.
        Assert.True(Engine.Roots.Count(r => r.name == "kuai(Clone)") == 30 || merged.transform.Find("fengche(Clone)") != null);
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void DifferentTiersBumpAndTwoTopTiersSwallowThenBurst()
    {
        Game game = Round();
        // Tiers 0 and 1 placed half a unit apart collide at once. Both survive, pengzhuang plays
        // twice, and a kuosan appears at the midpoint, x -9.75.
        GameObject a = Ball(0, -10, -10), b = Ball(1, -9.5f, -10);
        game.Printed();
        game.Do("wait 0.02");
        Assert.Equal("sound pengzhuang\nsound pengzhuang\n", game.Printed());
        Assert.True(a && b);
        Assert.Contains(Engine.Roots, r => r.name == "kuosan(Clone)" && r.transform.position == new Vector3(-9.75f, -10));

        // When two tier 4 balls touch, the resting one is removed and the moving one gets tunshi.
        // Within 0.16 s that ball takes the tier 2 ball beside it, adding 30 to fenshu.
        GameObject slow = Ball(4, 10, 10), fast = Ball(4, 10.5f, 10, 0.1f), prey = Ball(2, 11.2f, 10);
        int score = Shooter.fenshu;
        game.Do("wait 0.02");
        Assert.Contains("sound hebing2\n", game.Printed());
        Assert.False(slow);
        Assert.True(fast.GetComponent<liziSystem>().tunshi);
        game.Do("wait 0.16");
        Assert.False(prey);
        Assert.Equal(score + 30, Shooter.fenshu);
        Assert.Contains("sound hebing\n", game.Printed());
        // The test polls one frame at a time, up to 20 frames, until the swallowing ball is gone.
        // It leaves between 9 and 17 balls on the right side and a baozha root.
        for (int i = 0; i < 20 && fast; i++) game.Do("wait 0.02");
        Assert.False(fast);
        Assert.InRange(Game.At(T + "qiu").GetComponentsInChildren<liziSystem>().Count(q => q.transform.position.x > 5), 9, 17);
        Assert.Contains(Engine.Roots, r => r.name == "baozha(Clone)");
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void TheClockCountsDownAndTimeRunningOutFails()
    {
        Game game = Round();
        // With 3 s left, 200 frames of 0.02 s cover 4 s. The clock shows 3, 2, 1 and 0, with
        // daojishi from 2 on, and then jiesuan and shengli play even though the shibai panel is
        // the one shown.
        game.Do("call " + Mao + " setGameTime 3");
        game.Printed();
        string log = "", shown = "";
        for (int i = 0; i < 200; i++)
        {
            game.Do("wait 0.02");
            if (Game.Text(C + "time") != shown) log += "[" + (shown = Game.Text(C + "time")) + "]";
            log += game.Printed();
        }
        Assert.Equal("[3][2]sound daojishi\n[1]sound daojishi\n[0]sound daojishi\nsound jiesuan\nsound shengli\n", log);
        Assert.False(Game.At(C + "jiesuan/mianban/chenggong").activeSelf);
        Assert.True(Game.At(C + "jiesuan/mianban/shibai").activeSelf);
        string s = C + "jiesuan/mianban/jiesuanshuliang/";
        // The expected values fit zongfen as fenshu minus target (50 - 110 = -60) and
        // jiesuanfenshu as target times percent (110 × 60 / 100 = 66).
        Assert.Equal(new[] { "-60", "60", "110", "66" }, new[] { "zongfen", "baifenbi", "shuliang", "jiesuanfenshu" }.Select(n => Game.Text(s + n)));
        // Ending the round destroys qiu, and afterwards gameSize, also shown on the chuzheng
        // button, reads 2.
        Assert.False(Shooter.qiu);
        Assert.Equal(2, GM.gameSize);
        Assert.Equal("2", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void ReachingTheTargetGivesFifteenSecondsMoreThenTheBonus()
    {
        Game game = Round();
        // 50 + 80 = 130 reaches the target of 110. The next frame plays wanchengmubiao and sets
        // the clock to 14, and the round ends only after the full 15 s.
        game.Do("call " + Mao + " addFenshu 80");
        game.Printed();
        game.Do("wait 0.02");
        Assert.Equal("sound wanchengmubiao\n", game.Printed());
        game.Do("wait 0.02");
        Assert.Equal("14", Game.Text(C + "time"));
        game.Do("wait 14.9");
        Assert.DoesNotContain("shengli", game.Printed());
        game.Do("wait 0.1");
        Assert.Contains("sound jiesuan\nsound shengli\n", game.Printed());
        Assert.True(Game.At(C + "jiesuan/mianban/chenggong").activeSelf);
        Assert.False(Game.At(C + "jiesuan/mianban/shibai").activeSelf);
        string s = C + "jiesuan/mianban/jiesuanshuliang/";
        // Here zongfen is 130 - 110 = 20 and jiesuanfenshu is the whole fenshu, 130, which is also
        // stored in getAward.
        Assert.Equal(new[] { "20", "101", "110", "130" }, new[] { "zongfen", "baifenbi", "shuliang", "jiesuanfenshu" }.Select(n => Game.Text(s + n)));
        Assert.Equal(130, GM.getAward);
        Assert.Equal(2, GM.gameSize);
    }

    [Fact]
    public void TheOtherGamePaysTenTimesThePercentAndKeepsTheDay()
    {
        Game game = new Game();
        // gameSize 3 gives the second mode a target of 13. With fenshu at 10 + 10 = 20, zongfen is
        // 7, and gameSize stays 3 after the round.
        GM.gameSize = 3;
        Unlock(game, 400);
        game.Do("call bg_map gamePlay").Do("wait 5");
        game.Do("call " + Mao + " addFenshu 10").Do("wait 15.1");
        string s = C + "jiesuan/mianban/jiesuanshuliang/";
        Assert.Equal(new[] { "7", "1030", "13", "85" }, new[] { "zongfen", "baifenbi", "shuliang", "jiesuanfenshu" }.Select(n => Game.Text(s + n)));
        Assert.Equal(3, GM.gameSize);
        Assert.Equal("3", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
    }

    [Fact]
    public void BackToTheMainScreenPaysAndSaves()
    {
        Game game = new Game();
        game.Do("call Main_t/Main/Canvas/shezhi getBaimao");
        // Food is read after the white cat purchase, so the later check isolates what the round
        // pays.
        int food = Game.At<MaoMoudle>("Main_t/Main/jumao").food;
        // setGameTime 1 followed by 2 s of waiting ends the round in failure, which the clock test
        // shows pays 66.
        game.Do("call bg_map qingzishangchang").Do("wait 5").Do("call " + Mao + " setGameTime 1").Do("wait 2");
        game.Printed();
        // backMain goes through the loading overlay. Half a second in, both screens are hidden;
        // four seconds later the main screen is back, food is up by 66 and getAward is reset to 0.
        game.Do("call " + Mao + " backMain").Do("wait 0.5");
        Assert.False(Game.At(R).activeSelf);
        Assert.False(Game.At("Main_t/Main").activeSelf);
        Assert.True(Game.At("jiazai(Clone)"));
        game.Do("wait 4");
        Assert.True(Game.At("Main_t/Main").activeSelf);
        Assert.Equal((food + 66).ToString(), Game.Text("Main_t/Main/Canvas/ziyuanshuliang/text"));
        Assert.Equal(0, GM.getAward);
        game.Do("wait 10");
        string heard = game.Printed();
        Assert.StartsWith("sound jiazai\nsound jiazaijinru\nsound cirmusic\nsound jiazaiwancheng\n", heard);
        Assert.Contains("sound maojiao", heard);

        // After a restart on the same save folder, the food, the day text and the chuzheng text
        // all persist.
        game.Restart();
        Assert.Equal((food + 66).ToString(), Game.Text("Main_t/Main/Canvas/ziyuanshuliang/text"));
        Assert.Equal("第2天", Game.Text("Main_t/Main/Canvas/biaoti/xianshi"));
        Assert.Equal("2", Game.Text("Main_t/Main/Canvas/store/chuzheng/Text"));
    }

    [Fact]
    public void TheRoundsSettingsPanelVolumeTurnAndButtons()
    {
        Game game = Round();
        game.Printed();
        // openShezhi plays zhanting, and the yinyue slider sets both the music and effect volumes
        // of SoundManager.
        game.Do("call " + Mao + " openShezhi");
        Assert.True(Game.At(C + "shezhiback").activeSelf);
        Assert.Equal("sound zhanting\n", game.Printed());
        game.Do("slide " + C + "shezhi/yinyue 0.4");
        Assert.Equal(0.4f, SoundManager.Instance.m_ASBGM.volume);
        Assert.Equal(0.4f, SoundManager.Instance.m_ASEffect.volume);
        game.Do("call " + Mao + " closeShezhi");
        Assert.False(Game.At(C + "shezhiback").activeSelf);

        Transform mao = Game.At(Mao).transform, mubiao = Game.At(Mao + "/xian/mubiao").transform;
        // Each turn call is made twice to show that a repeat changes nothing. hengping puts mao at
        // (-2, 1.4) aiming along +x with state genghuan2, and shuping returns it to (0, -1.6)
        // aiming up with genghuan1.
        game.Do("call " + Mao + " hengping").Do("call " + Mao + " hengping");
        Assert.Equal(new Vector3(-2, 1.4f), mao.localPosition);
        Assert.Equal(new Vector2(1, 0), (Vector2)(mubiao.position - mao.position));
        Assert.Equal("genghuan2", Game.At<Animator>(R + "/Canvas").state);
        game.Do("call " + Mao + " shuping").Do("call " + Mao + " shuping");
        Assert.Equal(new Vector3(0, -1.6f), mao.localPosition);
        Assert.Equal(new Vector2(0, 1), (Vector2)(mubiao.position - mao.position));
        Assert.Equal("genghuan1", Game.At<Animator>(R + "/Canvas").state);

        game.Printed();
        // Buttons 1 to 7 under the canvas are each clicked once; buttons 1 and 7 end in different
        // animator states, and button 4's animator is enabled.
        for (int i = 1; i <= 7; i++) game.Do("call " + C + i + " OnPointerClick");
        Assert.Equal(7, Count(game.Printed(), "sound click"));
        Assert.Equal("maoxianqiu", Game.At<Animator>(C + "1").state);
        Assert.Equal("maoxianqiu 6", Game.At<Animator>(C + "7").state);
        Assert.True(Game.At<Animator>(C + "4").enabled);
    }
}
