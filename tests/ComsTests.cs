using System;
using UnityEngine;
using Xunit;

public class ComsTests
{
    [Fact]
    public void NumberRules()
    {
        Assert.True(Coms.IsNumberH("1", "2", 1));
        Assert.True(Coms.IsNumberH("3", "2", 2));
        Assert.True(Coms.IsNumberH("3", "2", 3));
        Assert.False(Coms.IsNumberH("2", "2", 3));
        Assert.False(Coms.IsNumberH("a", "2", 1));
        Assert.False(Coms.IsNumberH("1", "2", 4));
        Assert.Equal(0, Coms.ToNumber0("3.7"));
        Assert.Equal(12, Coms.ToNumber0("12"));
        Assert.True(Coms.IsNumber(new[] { "1", "2" }));
        Assert.False(Coms.IsNumber(new[] { "1", "x" }));
        Assert.Equal("れつ０１２", Coms.ConvertToFullWidthDigits("れつ012"));
        Assert.Equal("a59", Coms.ConvertToHalfWidthDigits("a５９"));
        Assert.Equal(new[] { "a", "b" }, Coms.getPara("a＝b"));
        Assert.Equal(new[] { "a", "b" }, Coms.getPara("a=b"));
        string n = Coms.RandNoString(1, 3);
        Assert.Contains(n, new[] { "1", "2", "3" });
    }

    [Fact]
    public void ColorRules()
    {
        Assert.Equal(new Color(1, 0, 0, 1), Coms.StrToColor("#FF0000"));
        Assert.Equal(new Color(0, 0, 1, 1), Coms.StrToColor("#00F"));
        Assert.Equal(Color.black, Coms.StrToColor("FF0000"));
        Assert.Equal(Color.clear, Coms.ToColor("nonsense"));
        Assert.Equal(0f, Coms.ToColor("#00FF0000").a);
        Assert.Equal("FF0000", Coms.ToStringColor(new Color(1, 0, 0, 0.5f)));
    }

    [Fact]
    public void NewlineRules()
    {
        Assert.Equal("b\nc", Coms.RemoveUntilNewline("a\nb\nc"));
        Assert.Equal("", Coms.RemoveUntilNewline("a\rb"));
        Assert.Equal("a\r", Coms.KeepUntilNewline("a\r\nb"));
        Assert.Equal("ab", Coms.KeepUntilNewline("ab"));
        Assert.Equal("a\nb", Coms.RemoveCarriageReturn("a\r\nb"));
        Assert.Null(Coms.RemoveCarriageReturn(null));
    }

    [Fact]
    public void TransformRules()
    {
        var t = new GameObject("t").transform;
        t.localScale = new Vector3(1, 1, 5);
        t.SetScale(2);
        Assert.Equal(new Vector3(2, 2, 5), t.localScale);
        t.SetXYKakeru(0.5f, 2);
        Assert.Equal(new Vector3(1, 4, 5), t.localScale);
        t.SetXYKakudai();
        t.SetXYSyukusyou();
        Assert.Equal(0.99f, t.localScale.x, 4);
        t.position = new Vector3(1, 2, 3);
        t.setPositonXY(1, 1);
        t.SetZ(7);
        Assert.Equal(new Vector3(2, 3, 7), t.position);
        var r = (RectTransform)t;
        r.sizeDelta = new Vector2(10, 20);
        r.SetTakasa(5);
        r.SetHaba(6);
        Assert.Equal(new Vector2(6, 5), r.sizeDelta);
        t.SetZRP(30);
        t.SetZRP(30);
        Assert.Equal(0.5f, t.localRotation.z, 4);
    }

    [Fact]
    public void DateRules()
    {
        var dk = new DateKanri();
        var d = new DateTime(2024, 3, 5, 7, 8, 9);
        Assert.Equal("2024/03/05", dk.DateToString(d));
        Assert.Equal("2024/03/05 07:08:09", dk.DateToStringH(d));
        Assert.Equal(d, dk.StringToDate("2024/03/05 07:08:09"));
        Assert.Equal(1, dk.KeikaNissu(dk.DateToStringH(DateTime.Now.AddDays(-1.9))));
        Assert.Equal(5, dk.KeikaJikan(dk.DateToStringH(DateTime.Now.AddHours(-5.5))));
        Assert.True(dk.Tanjyoubi(dk.DateToString(DateTime.Now.AddYears(-20))));
        Assert.False(dk.Tanjyoubi(dk.DateToString(DateTime.Now.AddDays(1))));
        Assert.Equal(DateTime.Now.Month == 1 && DateTime.Now.Day == 1, dk.Shinnen());
        Assert.Equal(DateTime.Now.Hour is > 6 and < 11, dk.Asa());
        Assert.Equal(63.58f, dk.Tekisei(170), 2);
        Assert.Throws<FormatException>(() => dk.StringToDate("not a date"));
    }
}
