/*
 * Builds the namecall and parts scenes directly with Host.Build, then checks their GUI, audio
 * sources, camera fit and control scaling. Sources reads the AudioSources on GameMenu by index, so
 * each assertion depends on their order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneScriptTests
{
    static AudioSource[] Sources => GameObject.Find("GameMenu").GetComponents<AudioSource>();

    [Fact]
    public void NameCallingScreen()
    {
        Scene.Folder();
        Host.Build("namecall");
        // Source 1 plays from the start, and the BGM buttons near the end stop and restart it.
        Assert.True(Sources[1].isPlaying);
        Host.Do("gui 自働再生");
        Assert.Contains("button: 自働再生", Engine.GuiDrawn);
        Host.Do("guitype じろう");
        Host.Do("gui 名前を呼ぶ");
        // An unmatched name shows this message and leaves source 0 without a clip; たろう matches and
        // plays the taro clip.
        Assert.Contains("label: 名前の音声が見つかりませんでした。下の名前をひらがなで入力してください。", Engine.GuiDrawn);
        Assert.Null(Sources[0].clip);
        Host.Do("guitype たろう");
        Host.Do("gui 名前を呼ぶ");
        Assert.Equal("taro", Sources[0].clip.name);
        Assert.True(Sources[0].isPlaying);
        Host.Do("wait 0.6");
        Host.Do("gui 自働再生");
        Assert.Contains("button: 再生停止", Engine.GuiDrawn);
        Assert.True(Sources[0].isPlaying);
        // Stopped and started again before its first line (due 1.5 s after the start): only the
        // new chain plays one.
        Host.Do("wait 0.8");
        Host.Do("gui 再生停止");
        Host.Do("gui 自働再生");
        Host.Do("wait 0.6");
        // At 0.6 s after the restart no line is due yet, so source 2 has no clip; one second later
        // it has one.
        Assert.Null(Sources[2].clip);
        Host.Do("wait 1");
        Assert.NotNull(Sources[2].clip);
        Host.Do("gui 再生停止");
        Host.Do("wait 0.5");
        Host.Do("gui セリフ再生");
        Assert.True(Sources[2].isPlaying);
        Host.Do("gui BGM停止");
        Assert.False(Sources[1].isPlaying);
        Host.Do("gui BGM再生");
        Assert.True(Sources[1].isPlaying);
        Host.Do("quit");

        Scene.Folder(keepPrefs: true);
        Host.Build("namecall");
        // The typed name is kept in prefs and fills the field on the next run.
        Assert.Contains("field: たろう", Engine.GuiDrawn);
    }

    [Theory]
    [InlineData(1280, 720, 0.13f)]
    [InlineData(780, 720, 1f)]
    public void CameraFitDragAndControlSizing(int width, int height, float scale)
    {
        Host.Build("parts", null, width, height);
        var cam = GameObject.Find("Main Camera").transform.position.y;
        // The expected height is 5 / tan 30° × height / width; for 1280×720 that is 8.660 × 0.5625
        // ≈ 4.871.
        Assert.Equal(0.5f * 10 / Mathf.Tan(30 * Mathf.Deg2Rad) * height / width, cam, 3);
        Assert.All(new[] { "Mobile Joystick", "Jump Button", "Kikku Button" },
            n => Assert.Equal(scale, GameObject.Find(n).transform.localScale.x));
        var move = GameObject.Find("Move0").transform;
        move.position = new Vector3(1, 1, 0);
        Host.Do("move 640 360");
        Host.Do("drag Move0 690 410");
        // A 50-pixel drag each way from (640,360) moves Move0 from (1,1) to (1.5,1.5), so 0.01
        // world units per pixel at both sizes.
        Assert.Equal(1.5f, move.position.x, 3);
        Assert.Equal(1.5f, move.position.y, 3);
    }
}
