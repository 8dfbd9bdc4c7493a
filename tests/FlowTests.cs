using System.Linq;
using Xunit;
using static Scene;

public class FlowTests
{
    [Fact]
    public void VariablesJumpsSubScriptsAndNext()
    {
        Novel("＄a＝5\n＄a＋3\n＄a＊2\nえー＠a\n＄s＝ab\n＄s｜cd\nえす＠s\n＃じゃんぷ＝end\nとばされる\n＃らべる＝end\nらべる\n" +
              "＃さぶ＝/Text/c.txt\nもどった＠a\n＃ねくすと＝/Text/b.txt\n", false,
              ("Text/c.txt", "しー\n＄a＋1\n"), ("Text/b.txt", "びー\n"));
        Do();
        Assert.Equal("えー16", Message);
        Do("press hantei");
        Assert.Equal("えすabcd", Message);
        Do("press hantei");
        Assert.Equal("らべる", Message);
        Do("press hantei");
        Assert.Equal("しー", Message);
        Do("press hantei");
        Assert.Equal("もどった17", Message);
        Do("press hantei");
        Assert.Equal("びー", Message);
    }

    [Fact]
    public void VariableRules()
    {
        Novel("＄＄kyou＝1\n＄n＝7\n＄n／2\n＄m＝n\n＄mー1\nあ\n");
        Assert.Equal("1", od.henCom["kyou"]);
        Assert.Equal("3", Hen("n"));
        Assert.Equal("2", Hen("m"));
        Novel("＄x＋1\nあ\n＃じゃんぷ＝nowhere\nい\n");
        Assert.Null(Hen("x"));
        Assert.Contains("変数が宣言されていません", od.uiDebug.text);
        Do("press hantei");
        Assert.Equal("nowhere::ラベルがありません。", od.uiDebug.text);
        Assert.Equal("い", Message);
    }

    [Fact]
    public void RandomShuffleTimerAndFlags()
    {
        Novel("＃らんだむ＝6\n＃しゃっふる＝3\n＃しゃっふる\n＄s1＝しゃっふる\n＃しゃっふる\n＄s2＝しゃっふる\n＃しゃっふる\n＄s3＝しゃっふる\n＃しゃっふる\n" +
              "＃たいまー\nあ\n＃ていし\n＃ふらぐついか＝3\n＃ふらぐついか＝5\n＃ふらぐかくにん＝3,5\n＄f1＝ふらぐりすと\n＃ふらぐさくじょ＝5\n＃ふらぐかくにん＝3,5\nい\n");
        Assert.InRange(int.Parse(Hen("らんだむ")), 1, 6);
        Assert.Equal(new[] { "1", "2", "3" }, new[] { Hen("s1"), Hen("s2"), Hen("s3") }.OrderBy(x => x));
        Assert.Equal("0", Hen("しゃっふる"));
        Assert.Equal(3, od.intShuCounter[0]);
        Do("wait 1.1", "press hantei");
        Assert.InRange(int.Parse(Hen("けいか")), 1, 2);
        Assert.Equal("1", Hen("f1"));
        Assert.Equal("0", Hen("ふらぐりすと"));
        Assert.Equal(new[] { 3 }, od.intFlgList);
    }

    [Fact]
    public void CsvTablesLoadRows()
    {
        Novel("＃でーたべーす０＝/Data/t.csv\n＃でーたろーど０＝1\nれつ＠れつ０１＠れつ０２＠れつ０３\n＃でーたろーど０＝9\nでーた\n", false,
              ("Data/t.csv", "あ,い,う\r\nか,き,く\r\nさ,し,す\r\n"));
        Do();
        Assert.Equal("れつかきく", Message);
        Do("press hantei");
        Assert.Equal("でーた", Message);
        Assert.Contains("9行目", od.uiDebug.text);
    }
}
