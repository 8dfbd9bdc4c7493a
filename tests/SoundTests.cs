/*
 * Checks the novel scene's sound commands: three channels playing and stopping, missing files, a
 * movie with a skip time, and right-click viewing of the background.
 */
using Xunit;
using static Scene;

public class SoundTests
{
    [Fact]
    public void ChannelsPlayStopAndReportMissingFiles()
    {
        Novel("＆bgm＝title\n＆bgm\n＆se＝se\n＆＆se\n＆v＝voice\n＆＆＆v\nおと\n＆すとっぷ\nとまった\n＆nai＝nothing\n＆＆nai\nないおと\n");
        var oto = od.ysoto;
        Assert.Equal(new[] { "title", "se", "voice" }, new[] { oto.otoBGM.clip.name, oto.otoKouka.clip.name, oto.otoOnsei.clip.name });
        Assert.True(oto.otoBGM.isPlaying && oto.otoKouka.isPlaying && oto.otoOnsei.isPlaying);
        // The sample's title clip is 2 s long.
        Assert.Equal(2f, oto.otoBGM.clip.length, 3);
        Do("press hantei");
        Assert.False(oto.otoBGM.isPlaying);
        Do("press hantei");
        // A missing file shows its name with .wav in the message, while tmpMesse already holds the
        // next line.
        Assert.Contains("nothing.wav", Message);
        Assert.Equal("ないおと", od.tmpMesse);
    }

    [Fact]
    public void MovieGoesOnAtItsEndOrOnAClickAfterTheSkipTime()
    {
        Novel("＆mv＝op\n＆すきっぷ＝1\n＆＆＆＆mv\nあと\n＆＆＆＆mv\nにかいめ\n");
        Assert.False(od.cv.enabled);
        Assert.EndsWith("/Movie/op.mp4", od.vp.url);
        // After 3.2 s the movie is done: cv is enabled again and the next line shows.
        Do("wait 3.2");
        Assert.True(od.cv.enabled);
        Assert.Equal("あと", Message);
        // A click before the 1 s skip time leaves cv off; after waiting 1 s a click moves on.
        Do("press hantei", "mouse 0");
        Assert.False(od.cv.enabled);
        Do("wait 1", "mouse 0");
        Assert.True(od.cv.enabled);
        Assert.Equal("にかいめ", Message);
        // Calling OtoSaisei with "3" and op.mp4 starts vp playing.
        od.ysoto.OtoSaisei("3", "op.mp4");
        Assert.True(od.vp.isPlaying);
    }

    [Fact]
    public void RightClickViewsTheBackground()
    {
        Novel("あ\n");
        Do("mouse 1 100 100", "move 200 150", "scroll 3");
        var canvas = od.haikei.transform.parent;
        Assert.Same(od.haikei.transform, canvas.GetChild(canvas.childCount - 1));
        // Moving from (100,100) to (200,150) shifts the background by (-150,-75), the mouse move
        // times 1.5 and reversed.
        Assert.Equal(new UnityEngine.Vector2(-150, -75), od.haikei.GetComponent<UnityEngine.RectTransform>().anchoredPosition);
        Assert.True(od.haikei.transform.localScale.x > 1);
        // A left click ends the view and MainPanel returns to the front.
        Do("mouse 0");
        Assert.False(od.isHaikei);
        Assert.Equal("MainPanel", canvas.GetChild(canvas.childCount - 1).name);
    }
}
