using System.Collections.Generic;
using Xunit;
using static Scene;

public class ChoiceTests
{
    [Fact]
    public void SecondOptionRunsItsBlockAndGoesOn()
    {
        Novel("？せんたく＝3\nあか\nあお\nきいろ\n？けっか＝1\nあかだ\n？えんど\n？けっか＝2\nあおだ\n？えんど\n？けっか＝3\nきいろだ\n？えんど\nつづき\n");
        Assert.Equal("sentakuPanel", od.sentakuPanel.transform.parent.GetChild(od.sentakuPanel.transform.parent.childCount - 1).name);
        Assert.Equal(new[] { "あか", "あお", "きいろ" }, new[] { od.sentakuT1.text, od.sentakuT2.text, od.sentakuT3.text });
        Assert.False(od.sentaku4.gameObject.activeSelf);
        Do("press sentaku2");
        Assert.Equal("2", Hen("けっか"));
        Assert.Equal("あおだ", Message);
        Do("press hantei");
        Assert.Equal("つづき", Message);
    }

    [Fact]
    public void TitleMenuAnswers()
    {
        Novel("？たいとる＝2\nはじめる\nつづきから\n？けっか＝2\nつづきだ\n？えんど\nはじまり\n");
        Assert.True(od.isSentaku);
        Do("press sentaku2t");
        Assert.False(od.isSentaku);
        Assert.Equal("つづきだ", Message);
        var canvas = od.haikei.transform.parent;
        Assert.Equal("MainPanel", canvas.GetChild(canvas.childCount - 1).name);
    }

    [Fact]
    public void InputSetsTheVariable()
    {
        Novel("＄てん＝5\n＃にゅうりょく＝なまえ\nなまえをいれてからおしてね\nこんにちは＠なまえさん\n＃にゅうりょく＝なまえ\nもういちど\nまた＠なまえさん\n");
        Assert.True(od.isSentaku);
        Assert.True(od.IsMesseging);
        Host.Do("type fieInput てん");
        Do();
        Assert.Equal("こんにちはてんさん", Message);
        Do("press hantei", "type fieInput");
        Assert.Equal("またさん", Message);
    }

    [Fact]
    public void ConditionRules()
    {
        Novel("＄a＝abc\n＄n＝5\n？a＊b\n1\n？えんど\n？a＊z\n2\n？えんど\n？n＜9\n3\n？えんど\n？n＜2\n4\n？えんど\n" +
              "？n＞2\n5\n？えんど\n？n＞9\n6\n？えんど\n？n！5\n7\n？えんど\n？n！6\n8\n？えんど\n？＄n\n9\n？えんど\n？＄m\n10\n？えんど\n" +
              "？a＝abc\n？けっか＝1\n11\n？えんど\n12\n？えんど\n？a＝x\n？けっか＝1\n13\n？えんど\n14\n？えんど\n？b＝1\n16\n？えんど\n15\n");
        var shown = new List<string> { Message };
        for (int i = 0; i < 7; i++) { Do("press hantei"); shown.Add(Message); }
        Assert.Equal(new[] { "1", "3", "5", "8", "10", "12", "15", "15" }, shown);
        Assert.Contains("変数に値が設定されていません", od.uiDebug.text);
    }

    [Fact]
    public void CustomButtonJumpsAndHides()
    {
        Novel("＃ぼたん＝おまけ\nぼたんをおすとおまけのぎょうにとびます\nおわり\n＃らべる＝おまけ\nおまけだよ\n＃ぼたんひひょうじ\nかくした\n");
        Assert.True(od.btnC.gameObject.activeSelf);
        Assert.True(od.IsMesseging);
        Host.Do("press btnC");
        Do();
        Assert.Equal("おまけだよ", Message);
        Do("press hantei");
        Assert.False(od.btnC.gameObject.activeSelf);
    }

    [Fact]
    public void DebugBoxRunsLinesAndReloads()
    {
        Novel("あ\nい\n");
        Do("press hantei", "type uiDebug ＄x＝7\\n＃さいしょ");
        Assert.Equal("7", Hen("x"));
        Do("press hantei");
        Assert.Equal("あ", Message);
    }
}
