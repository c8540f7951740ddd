/*
 * Exercises the game's support services through the Game harness: ad calls and what they pay,
 * ad-load retries driven by real time, the coroutine manager's delays and keys, the asset bundle
 * manager against a temporary streaming folder, the two sound managers, and a few small components
 * and self-removing effects. Each test builds a fresh Game, sends commands through Do or calls
 * components looked up with Game.At, and advances frames with "wait". It then checks component
 * state, the text returned by Printed and the Errors log, which most tests require to be empty at
 * the end. Private fields are read through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class SupportTests
{
    /// <summary>
    /// Parses the on-screen food counter, so a counter that holds anything but an integer makes
    /// int.Parse throw.
    /// </summary>
    static int Food() { return int.Parse(Game.Text("Main_t/Main/Canvas/ziyuanshuliang/text")); }

    /// <summary>
    /// Looks up only non-public instance fields. A wrong name makes GetField return null, and the
    /// GetValue call then throws a NullReferenceException instead of failing an assertion.
    /// </summary>
    static T Field<T>(object script, string name)
    {
        return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    /// <summary>
    /// True only when both audio sources are unmuted and time runs at exactly scale 1, which is the
    /// state an ad call must restore.
    /// </summary>
    static bool Restored()
    {
        return !SoundManager.Instance.m_ASBGM.mute && !SoundManager.Instance.m_ASEffect.mute && Time.timeScale == 1;
    }

    [Fact]
    public void AdCallsRotateTheNetworksPayAsScriptedRestoreSoundAndTimeAndShowTheBanner()
    {
        Game game = new Game();
        int food = Food();
        string inter = "call bg_map ShowInter", reward = "call Main_t/Main/jumao kanGuanggao;wait 0.02", click = "call Main_t/Main/Canvas/guanggao Click;wait 0.02";
        // Interstitials in one frame: AdMob's closes in the next Update, which also loads it again,
        // so the fourth call finds nothing ready. kanGuanggao pays 1000 a reward; AdMob's pays at
        // once and again on its reward event, Mintegral's on close and through FinishCallBack; the
        // button passes no FinishCallBack, and Mintegral has nothing ready a second time.
        var steps = new (string, int, bool)[] {
            (inter, 500, false), (inter, 500, true), (inter, 500, true), (inter, 0, false), ("wait 0.02", 0, true),
            (reward, 2000, true), (reward, 1000, true), (reward, 2000, true),
            (click, 2000, true), (click, 1000, true), (click, 0, false), (click, 2000, true) };
        // Every step first mutes sound and stops time, so the restored flag shows whether that
        // step's own commands undid both. The fifth step is a bare wait with no ad call, yet it
        // expects the restore, so the frame after the fourth interstitial call does it.
        foreach ((string commands, int pay, bool restored) in steps)
        {
            SoundManager.Instance.Mute(true);
            Time.timeScale = 0;
            // Reward and click steps carry a trailing one-frame wait, so payouts and closes that
            // land in the next Update are counted within the same step.
            foreach (string command in commands.Split(';')) game.Do(command);
            // The expected total accumulates step by step. For example, after the first three
            // interstitials it is the starting food plus 1500.
            Assert.Equal(food += pay, Food());
            Assert.Equal(restored, Restored());
        }
        // The banner is read from AdManager's private field, because the test needs the exact
        // BannerView object in order to see its shown state.
        BannerView banner = Field<BannerView>(Game.At<AdManager>("bg_map"), "m_BannerMed");
        Assert.True(banner.IsShown);
        game.Do("call bg_map HideBannerMed");
        Assert.False(banner.IsShown);
        game.Do("call bg_map ShowBannerMed");
        // ShowBannerMed must show both the AdMob banner and the Unity Ads banner.
        Assert.True(banner.IsShown && UnityEngine.Advertisements.Advertisement.Banner.isShown);
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void FailedLoadsRetryAfter3Then6Then12RealSecondsAndALoadResetsTheWait()
    {
        Game game = new Game();
        AdManager ad = Game.At<AdManager>("bg_map");
        int rewards = 0, inters = 0;
        // Counts successful reloads of each ad kind. Banners are counted differently, because a
        // reload puts a new BannerView into the field.
        RewardBasedVideoAd.Instance.OnAdLoaded += (s, e) => rewards++;
        Field<InterstitialAd>(ad, "m_InterVideo").OnAdLoaded += (s, e) => inters++;
        // Holds every distinct banner object seen, so its size minus the starting one gives the
        // number of banner reloads.
        HashSet<BannerView> banners = new HashSet<BannerView> { Field<BannerView>(ad, "m_BannerMed") };
        Action failAll = () => { ad.OnMobRewardLoadFailed(null, null); ad.OnMobInterLoadFailed(null, null); ad.OnMobBannerMedLoadFailed(null, null); };
        failAll(); failAll(); failAll();
        // With time stopped, only real time can bring the retries due. The final check that
        // timeScale is still 0 shows the retries do not restart game time.
        Time.timeScale = 0;
        Action<float, int> after = (seconds, loads) =>
        {
            // Turns seconds into a frame count. With a 0.02 s frame, 2.96 s is 148 frames.
            for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
            {
                game.Do("wait 0.02");
                banners.Add(Field<BannerView>(ad, "m_BannerMed"));
            }
            // All three ad kinds must have reloaded the same number of times after each interval.
            Assert.Equal(new[] { loads, loads, loads }, new[] { rewards, inters, banners.Count - 1 });
        };
        // After the three failures, the first reload lands between 2.96 and 3.02 s, the next one 3
        // s after that and the one after that 6 s later. No further reload comes in the 6 s that
        // follow.
        after(2.96f, 0);
        after(0.06f, 1);
        after(2.96f, 1);
        after(0.06f, 2);
        after(5.96f, 2);
        after(0.06f, 3);
        after(6f, 3);
        // A new failure after the reloads starts again from the shortest wait: the reload comes
        // between 2.96 and 3.02 s later.
        failAll();
        after(2.96f, 3);
        after(0.06f, 4);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("", game.Errors);
    }

    [Fact]
    public void CoroutineManagerWaitsAFrameGameTimeOrRealTimeAndRepeats()
    {
        Game game = new Game();
        CoroutineManager co = CoroutineManager.Instance;
        // The singleton Instance is the same component that sits on bg_map.
        Assert.Same(co, Game.At<CoroutineManager>("bg_map"));
        List<string> ran = new List<string>();
        co.DelayFrame(() => ran.Add("frame"));
        co.DelayTime(1, () => ran.Add("time"));
        co.DelayRealTime(1, () => ran.Add("real"));
        co.Repeat(0.5f, 3, () => ran.Add("repeat"));
        // At half speed, a one-second game-time wait takes two real seconds, while DelayRealTime
        // ignores the scale.
        Time.timeScale = 0.5f;
        // Trace: at 0.02 s only the frame callback has run. At 1.02 s the real-time callback and
        // the first repeat (0.5 game s = 1 real s) have run. At 2.02 s the game-time callback and
        // the second repeat have run. At 3.02 s the third repeat has run, and nothing follows by
        // 5.02 s, so Repeat runs its callback exactly the given number of times, starting one
        // interval after the call.
        foreach ((float wait, string seen) in new[] { (0.02f, "frame"), (0.96f, "frame"), (0.04f, "frame,real,repeat"),
            (0.96f, "frame,real,repeat"), (0.04f, "frame,real,repeat,time,repeat"), (1f, "frame,real,repeat,time,repeat,repeat"), (2f, "frame,real,repeat,time,repeat,repeat") })
        {
            game.Do("wait " + wait);
            Assert.Equal(seen, string.Join(",", ran));
        }
    }

    [Fact]
    public void ARemovedKeyStopsItsCoroutineAndANewOneUnderTheKeyReplacesIt()
    {
        Game game = new Game();
        CoroutineManager co = CoroutineManager.Instance;
        List<string> ran = new List<string>();
        // The second call under "k" replaces this one, so "first" never runs and "second" runs
        // after one real second.
        co.DelayTime(1, () => ran.Add("first"), "k");
        co.DelayRealTime(1, () => ran.Add("second"), "k");
        co.Repeat(0.1f, 5, () => ran.Add("repeat"), "r");
        co.DelayFrame(() => ran.Add("frame"), "f");
        // Removed before any frame passes, so "frame" never runs.
        co.Remove("f");
        // The 0.2 s wait lets the 0.1 s repeat fire twice. Removing "r" then stops the other three
        // runs.
        game.Do("wait 0.2");
        co.Remove("r");
        // Removing a key that was never added does nothing, and it logs no error either, since
        // Errors is checked at the end.
        co.Remove("absent");
        game.Do("wait 1");
        Assert.Equal("repeat,repeat,second", string.Join(",", ran));
        // "k" has already fired by now. The key can be removed and then used for a new call that
        // runs on the next frame.
        co.Remove("k");
        co.DelayFrame(() => ran.Add("again"), "k");
        game.Do("wait 0.02");
        Assert.Equal("repeat,repeat,second,again", string.Join(",", ran));
        // A call that a callback starts under its own key can still be removed.
        co.DelayTime(0.1f, () => co.DelayTime(0.1f, () => ran.Add("chained"), "c"), "c");
        co.Repeat(0.1f, 1, () => co.Repeat(0.1f, 1, () => ran.Add("chained"), "c2"), "c2");
        // After 0.12 s each outer callback has run and started its inner call under the same key.
        // Removing the key must stop that inner call before its own 0.1 s passes.
        game.Do("wait 0.12");
        co.Remove("c");
        co.Remove("c2");
        game.Do("wait 0.2");
        Assert.DoesNotContain("chained", ran);
        Assert.Equal("", game.Errors);
    }

    /// <summary>A streaming folder with the manifest bundle and two bundles, each a folder of asset files.</summary>
    static string Bundles()
    {
        // The platform folder is named "Android", matching GetPlatformName, and each bundle is a
        // folder named after the bundle with its assets inside as files.
        string dir = Directory.CreateTempSubdirectory("streaming").FullName, android = Path.Combine(dir, "AssetBundles", "Android");
        Directory.CreateDirectory(Path.Combine(android, "Android"));
        // An empty manifest file is enough for Init to produce a non-null manifest, as the next
        // test checks.
        File.WriteAllText(Path.Combine(android, "Android", "AssetBundleManifest"), "");
        Directory.CreateDirectory(Path.Combine(android, "gamedatas.unity3d"));
        File.WriteAllText(Path.Combine(android, "gamedatas.unity3d", "jumao.json"), "[1]");
        Directory.CreateDirectory(Path.Combine(android, "sounds.unity3d"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "SE", "click.wav"), Path.Combine(android, "sounds.unity3d", "click.wav"));
        return dir;
    }

    [Fact]
    public void AssetBundleManagerLoadsBundlesFromTheStreamingFolderNowOrOnTheNextFrame()
    {
        // Points the game's streaming folder at the temporary folder. The finally block clears the
        // variable, so later tests see no leftover path.
        Environment.SetEnvironmentVariable("GAME_STREAMING_DIR", Bundles());
        try
        {
            Game game = new Game();
            AssetBundleManager bundles = AssetBundleManager.Instance;
            Assert.Same(bundles, Game.At<AssetBundleManager>("bg_map"));
            Assert.Equal("Android", AssetBundleManager.GetPlatformName());
            bundles.Init();
            Assert.NotNull(Field<AssetBundleManifest>(bundles, "m_AssetBundleManifest"));
            // A synchronous load makes the asset available at once. Assets are asked for without
            // their file extension, so "jumao" finds jumao.json.
            bundles.LoadAssetBundle(AssetBundleNames.gamedatas);
            Assert.Equal("[1]", bundles.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "jumao").text);
            // An asynchronous load sets IsLoadAssetBundle until the request completes one frame
            // later.
            bundles.LoadAssetBundleAsync(AssetBundleNames.sounds);
            Assert.True(bundles.IsLoadAssetBundle);
            game.Do("wait 0.02");
            Assert.False(bundles.IsLoadAssetBundle);
            Assert.Equal("click", bundles.LoadAsset<AudioClip>(AssetBundleNames.sounds, "click").name);
            Assert.Equal("", game.Errors);
        }
        finally { Environment.SetEnvironmentVariable("GAME_STREAMING_DIR", null); }
    }

    [Fact]
    public void ABundleNotYetLoadedGivesNullAndAnErrorAndIsLoadedOnlyOnce()
    {
        Environment.SetEnvironmentVariable("GAME_STREAMING_DIR", Bundles());
        try
        {
            Game game = new Game();
            AssetBundleManager bundles = AssetBundleManager.Instance;
            bundles.Init();
            AssetBundleCreateRequest request = bundles.LoadAssetBundleAsync(AssetBundleNames.sounds);
            // A second asynchronous request for the same bundle gives back the pending request
            // instead of starting another one.
            Assert.Same(request, bundles.LoadAssetBundleAsync(AssetBundleNames.sounds));
            // A synchronous load while an asynchronous one is pending does not load the bundle.
            // The lookup below returns null and logs an error that names the asset and the bundle.
            bundles.LoadAssetBundle(AssetBundleNames.sounds);
            Assert.Null(bundles.LoadAsset<AudioClip>(AssetBundleNames.sounds, "click"));
            Assert.Contains("There is no asset with name \"click\" in loadedAssetBundle sounds", game.Errors);
            game.Do("wait 0.02");
            Assert.NotNull(bundles.LoadAsset<AudioClip>(AssetBundleNames.sounds, "click"));
            // Once the bundle is loaded, an asynchronous request returns null. A synchronous load
            // of the loaded bundle leaves the loading flag clear.
            Assert.Null(bundles.LoadAssetBundleAsync(AssetBundleNames.sounds));
            bundles.LoadAssetBundle(AssetBundleNames.sounds);
            Assert.False(bundles.IsLoadAssetBundle);
        }
        finally { Environment.SetEnvironmentVariable("GAME_STREAMING_DIR", null); }
    }

    [Fact]
    public void SoundManagerPlaysMusicAndEffectsStopsAndMutes()
    {
        Game game = new Game();
        SoundManager sound = SoundManager.Instance;
        // Printed returns what was printed since its last call, so this call drains earlier output
        // and each later check sees only new lines.
        game.Printed();
        game.Do("call bg_map PlayEffect click");
        sound.PlayBGM(SoundName.cirmusic);
        // Playing cirmusic as music adds no line here; only the click effect is printed.
        Assert.Equal("sound click\n", game.Printed());
        sound.PlayBGM(SoundName.jiesuan);
        sound.PlayEffect(SoundName.shengli, 1);
        sound.PlayEffect(SoundName.hebing, true);
        Assert.Equal("sound jiesuan\nsound shengli\nsound hebing\n", game.Printed());
        Assert.Equal("jiesuan", sound.m_ASBGM.clip.name);
        // A looping effect is still playing after a second. StopEffectLoop followed by a short
        // wait stops it.
        game.Do("wait 1");
        Assert.True(sound.m_ASEffect.isPlaying);
        game.Do("call bg_map StopEffectLoop").Do("wait 0.2");
        Assert.False(sound.m_ASEffect.isPlaying);
        sound.PlayEffect(SoundName.hebing, true);
        game.Do("call bg_map StopEffect").Do("call bg_map StopBGM");
        Assert.False(sound.m_ASEffect.isPlaying || sound.m_ASBGM.isPlaying);
        sound.PlayBGM(SoundName.jiesuan);
        game.Do("call bg_map Mute true");
        // Mute silences both sources without stopping the music.
        Assert.True(sound.m_ASBGM.mute && sound.m_ASEffect.mute && sound.m_ASBGM.isPlaying);
        Assert.Equal("sound hebing\nsound jiesuan\n", game.Printed());
        // An unknown sound name throws ArgumentException instead of failing silently.
        Assert.Throws<ArgumentException>(() => sound.PlayEffect("nosuch"));
    }

    [Fact]
    public void TheClipSoundManagerKeepsOneCopyAndPlaysItsClipFields()
    {
        Game game = new Game();
        ClipSound.SoundManager first = new GameObject("sound").AddComponent<ClipSound.SoundManager>();
        ClipSound.SoundManager second = new GameObject("sound2").AddComponent<ClipSound.SoundManager>();
        first.m_ASBGM = first.gameObject.AddComponent<AudioSource>();
        first.m_ASEffect = first.gameObject.AddComponent<AudioSource>();
        first.bgm = Resources.Load<AudioClip>("ME/tanqiubeijing");
        first.CirBGM = Resources.Load<AudioClip>("ME/cirmusic");
        first.click = Resources.Load<AudioClip>("SE/click");
        // After one frame the second manager has been destroyed, so Unity's bool conversion of it
        // is false, and Instance is the first one.
        game.Do("wait 0.02");
        Assert.Same(first, ClipSound.SoundManager.Instance);
        Assert.False(second);
        game.Printed();
        // Playing the same music a second time prints nothing more. PlayBGM(1) plays the bgm
        // field, and an effect with no matching clip field (sound0) prints nothing.
        first.PlayBGM(1);
        game.Do("wait 1");
        first.PlayBGM(1);
        first.PlayEffect(SoundName.click, 1);
        first.PlayEffect(SoundName.cirmusic, 1);
        first.PlayEffect(SoundName.sound0, 1);
        Assert.Equal("sound tanqiubeijing\nsound click\nsound cirmusic\n", game.Printed());
        Assert.True(first.m_ASBGM.loop);
        // The volume argument is divided by ten: 7 gives 0.7.
        first.setAudioVolume(7);
        Assert.Equal(0.7f, first.m_ASEffect.volume);
    }

    [Fact]
    public void TheLockShowsItsBackgroundAndThePinwheelSwitchesItsSides()
    {
        Game game = new Game();
        string lockPath = "Main_t/Main/Canvas/shezhi/Content/otherGame";
        Assert.True(Game.At(lockPath + "/background").activeSelf);
        // A true lock state hides the background and a false one shows it again.
        game.Do("call " + lockPath + " setLockState true");
        Assert.False(Game.At(lockPath + "/background").activeSelf);
        game.Do("call " + lockPath + " setLockState false");
        Assert.True(Game.At(lockPath + "/background").activeSelf);
        // setBian switches physics simulation on all four side bodies of the pinwheel together.
        game.Do("call templates/fengche setBian false");
        for (int i = 1; i <= 4; i++) Assert.False(Game.At<Rigidbody2D>("templates/fengche/bian" + i).simulated);
        game.Do("call templates/fengche setBian true");
        for (int i = 1; i <= 4; i++) Assert.True(Game.At<Rigidbody2D>("templates/fengche/bian" + i).simulated);
    }

    [Fact]
    public void EffectsRemoveThemselvesOnTimeAndATrailFadesInItsLastPart()
    {
        Game game = new Game();
        GameObject ball = new GameObject("ball"), kong = new GameObject("kong");
        kong.AddComponent<lizi>();
        kong.AddComponent<SpriteRenderer>();
        // A lifetime of 0 means it is read from lizi.maxTime after the first frame. The bare kong
        // object and its clone are both included here.
        Dictionary<GameObject, float> lives = new Dictionary<GameObject, float> { [kong] = 0, [UnityEngine.Object.Instantiate(kong)] = 0 };
        foreach ((string name, float life) in new[] { ("jiaoyin", 1.5f), ("kuosan", 1f), ("baozha", 1.5f), ("kuai", 5f), ("fengche", 5f), ("lizi_tou", 0f) })
            lives[UnityEngine.Object.Instantiate(Game.At("templates/" + name))] = life;
        GameObject trail = null;
        foreach (GameObject effect in lives.Keys)
        {
            // The pinwheel effect is parented under a ball so that its removal is tested while it
            // has a parent.
            if (effect.name == "fengche(Clone)") effect.transform.SetParent(ball.transform);
            if (effect.name == "lizi_tou(Clone)") trail = effect;
        }
        game.Do("wait 0.02");
        Assert.Equal("baozha", Game.At<Animator>("baozha(Clone)").state);
        foreach (GameObject effect in new List<GameObject>(lives.Keys))
            if (lives[effect] == 0) lives[effect] = effect.GetComponent<lizi>().maxTime;
        // The clone of kong must live 4 s, while the original and the trail each get 2 or 3 s.
        Assert.Equal(4f, lives[Game.At("kong(Clone)")]);
        Assert.Contains(lives[kong], new[] { 2f, 3f });
        Assert.Contains(lives[trail], new[] { 2f, 3f });
        // 260 frames cover 5.2 s at a 0.02 s frame, which goes past the longest 5 s lifetime.
        for (int frame = 1; frame <= 260; frame++)
        {
            float elapsed = frame * Engine.FrameTime;
            if (trail) trail.GetComponent<lizi>().xiaoshi();
            // The trail's alpha stays 1 until about 0.4 s before its end and must be below 1 after
            // that, with ±0.03 s of slack at the edge.
            if (elapsed < lives[trail] - 0.43f) Assert.Equal(1f, trail.GetComponent<SpriteRenderer>().color.a);
            if (elapsed > lives[trail] - 0.37f && trail) Assert.True(trail.GetComponent<SpriteRenderer>().color.a < 1);
            game.Do("wait 0.02");
            foreach (KeyValuePair<GameObject, float> effect in lives)
            {
                // Each effect must still exist until 0.03 s before its lifetime ends and be
                // destroyed by 0.03 s after, using Unity's bool conversion of objects.
                if (elapsed < effect.Value - 0.03f) Assert.True(effect.Key, effect.Key.name + " at " + elapsed);
                if (elapsed > effect.Value + 0.03f) Assert.False(effect.Key, effect.Key.name + " at " + elapsed);
            }
        }
        Assert.Equal("", game.Errors);
    }
}
