/*
 * Runs short scripts through the novel scene and checks which sprites the background, stacked
 * picture, stills and portrait slots show. It also checks their tint and alpha, and the debug text
 * left when a picture is missing. Img reads a slot's Image, and Pic reads its sprite name, giving
 * null when no sprite is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class PictureTests
{
    static Image Img(GameObject go) => go.GetComponent<Image>();
    static string Pic(GameObject go) => Img(go).sprite?.name;

    [Fact]
    public void BackgroundFadesInAndPortraitsTakeTurns()
    {
        Novel("％bg＝room\n％ふぇーど\nあ\n％％taro＝taro\n％たいぷ＝1\n％％えんど\n％％hana＝hana\n％たいぷ＝1\n％％えんど\n" +
              "taro「やあ」\nhana「どうも」\n％みぎ＝taro\nい\n％bg2＝missing\nう\n");
        // Before any wait the background has no sprite; only after 1.5 s does it show room with
        // seni's alpha at zero.
        Assert.Null(Pic(od.haikei));
        Do("wait 1.5");
        Assert.Equal("room", Pic(od.haikei));
        Assert.Equal(0f, od.seni.color.a);
        Do("press hantei", "press hantei");
        Assert.Equal(new[] { "taro", "hana" }, new[] { Pic(od.tatie[0]), Pic(od.tatie[1]) });
        // The portrait that is not speaking is dimmed to 0.5 red, so with hana talking taro drops
        // to half while hana keeps full.
        Assert.Equal(0.5f, Img(od.tatie[0]).color.r);
        Assert.Equal(1f, Img(od.tatie[1]).color.r);
        Do("press hantei");
        Assert.Equal("taro", Pic(od.tatie[2]));
        Assert.Equal("room", Pic(od.haikei));
        Do("press hantei");
        // A missing picture does not stop the script: the next line still shows and the file name
        // lands in uiDebug.
        Assert.Equal("う", Message);
        Assert.Contains("missing", od.uiDebug.text);
    }

    [Fact]
    public void StillsOverlaysAndClearing()
    {
        Novel("％％taro＝taro\n％たいぷ＝1\n％％えんど\ntaro「やあ」\n％ばっく\nあ\n％ふろんと\nい\n％くりあ\nう\n" +
              "％いべんと＝room\nえ\n％えんど\nお\n％かさね＝hana\nか\n％かいじょ\nき\n％はいけい＝room\nく\n");
        Do("press hantei");
        Assert.Equal(0.5f, Img(od.tatie[0]).color.r);
        Do("press hantei");
        Assert.Equal(1f, Img(od.tatie[0]).color.r);
        Do("press hantei");
        Assert.Equal("empty", Pic(od.tatie[0]));
        Do("press hantei");
        Assert.Equal("room", Pic(od.haikei));
        Assert.Equal(0f, Img(od.box).color.a);
        Do("press hantei");
        Assert.Equal(1f, Img(od.box).color.a);
        Do("press hantei", "wait 0.8");
        Assert.Equal("hana", Pic(od.haikeikasane));
        // After 0.8 s the stacked picture is only partway in, so its alpha is checked within a
        // range rather than exactly.
        Assert.InRange(Img(od.haikeikasane).color.a, 0.02f, 0.1f);
        Do("press hantei");
        Assert.Equal(0f, Img(od.haikeikasane).color.a);
        Do("press hantei");
        Assert.Equal("room", Pic(od.haikeikuro));
    }

    [Fact]
    public void MissingPicturesAndSlotChanges()
    {
        Novel("％％ken＝nai\n％たいぷ＝1\n％％えんど\n％％taro＝taro\n％たいぷ＝1\n％％えんど\nken「やあ」\n" +
              "％もーど＝2\ntaro「に」\n％もーど＝1\ntaro「いち」\n％taro＝hana\nかわった\n％いべんと＝nai\nいべんと\n");
        Do();
        Assert.Equal("ken「やあ」", Message);
        Do("press hantei");
        Assert.Equal("taro", Pic(od.tatie[1]));
        Do("press hantei");
        Assert.Equal("taro", Pic(od.tatie[0]));
        Do("press hantei");
        Assert.Equal("hana", Pic(od.tatie[0]));
        // Swapping taro's picture updates imgpass for slot 0 as well as the sprite.
        Assert.Equal("hana", od.imgpass[0]);
        Do("press hantei");
        Assert.Equal("いべんと", Message);
        Assert.Contains("nai：イベント画像がありません。", od.uiDebug.text);
    }
}
