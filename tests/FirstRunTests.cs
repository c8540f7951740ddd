/*
 * Checks the first start on a fresh save folder: the starting numbers on the main screen and the
 * two save files written. It also checks that a restart keeps food at 100 instead of paying the
 * first gift again, and that JsonConfig files round-trip.
 */
using System.IO;
using Xunit;

public class FirstRunTests
{
    [Fact]
    public void FirstRunGivesTheGiftOnceAndShowsTheStore()
    {
        Game game = new Game();
        game.Do("show");
        string shown = game.Printed();
        Assert.Contains("sound cirmusic", shown);
        Assert.Contains("Main_t/Main/Canvas/ziyuanshuliang/text = 100", shown);
        Assert.Contains("Main_t/Main/Canvas/maoshuliang/text = 0", shown);
        Assert.Contains("Main_t/Main/Canvas/biaoti/xianshi = 第1天", shown);
        Assert.Contains("Main_t/Main/Canvas/store/baimao/Text = 10", shown);
        Assert.Contains("Main_t/Main/Canvas/store/hongmao/Text = 80", shown);
        Assert.Contains("Main_t/Main/Canvas/store/chuzheng/Text = 3", shown);
        Assert.True(File.Exists(Path.Combine(game.SaveDir, "MaoXinxi")));
        Assert.True(File.Exists(Path.Combine(game.SaveDir, "CZMaoXinxi")));
        Assert.Equal("", game.Errors);

        // A restart reuses SaveDir, so food staying at 100 shows the start gift is not added
        // twice.
        Game again = game.Restart();
        Assert.Equal("100", Game.Text("Main_t/Main/Canvas/ziyuanshuliang/text"));
    }

    [Fact]
    public void SaveFilesRoundTripAndAMissingOneReadsEmpty()
    {
        Game game = new Game();
        Assert.True(JsonConfig.WriteFile("probe", "{\"猫\":1}"));
        // The text on disk differs from what was written, yet ReadFile returns the original, and a
        // missing file reads as an empty string.
        Assert.NotEqual("{\"猫\":1}", File.ReadAllText(Path.Combine(game.SaveDir, "probe")));
        Assert.Equal("{\"猫\":1}", JsonConfig.ReadFile("probe"));
        Assert.Equal("", JsonConfig.ReadFile("absent"));
    }
}
