/*
 * Drives the novel scene through Scene's helpers and checks the message text after each click.
 */
using Xunit;
using static Scene;

public class NovelTests
{
    [Fact]
    public void ThreeLinesShowOnePageAClick()
    {
        Novel("いち\nに\nさん\n");
        Do();
        Assert.Equal("いち", Message);
        Do("press hantei");
        Assert.Equal("に", Message);
        Do("press hantei");
        Assert.Equal("さん", Message);
    }

    [Fact]
    public void PressWhileTypingShowsWholePage()
    {
        Novel("＄なまえ＝ゆう\nこんにちは、＠なまえさん。とても長い一行の文章です。\n");
        // Host.Do skips the wait for typing, so this press lands mid-message and must show the
        // whole page with the variable filled in.
        Host.Do("press hantei");
        Assert.Equal("こんにちは、ゆうさん。とても長い一行の文章です。", Message);
        Assert.False(od.IsMesseging);
    }
}
