/*
 * Exercises the menu, the save and load panels and the settings, across one or more runs built by
 * Scene.Novel. It reads which panel is in front, the slot labels, and the prefs files kept between
 * runs. Script plays a BGM and sets x to 1, then 2, around a portrait line. It ends with a command
 * after which slot 3 reads No Data again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class SaveTests
{
    const string Script = "％％taro＝taro\n％たいぷ＝1\n％％えんど\n＆bgm＝title\n＆bgm\n＄x＝1\nいち\ntaro「に」\n＄x＝2\nさん\n" +
                          "＃せーぶでーたさくじょ\nよん\n";

    /// <summary>
    /// Unity draws the last sibling on top, so the last child of the menu panel's parent names the
    /// panel in front.
    /// </summary>
    static string Top => od.menuePanel.transform.parent.GetChild(od.menuePanel.transform.parent.childCount - 1).name;
    static string Label(int slot) => GameObject.Find("ST" + slot).GetComponent<Text>().text;

    [Fact]
    public void MenuAppliesClosesAndStartsAgain()
    {
        Novel(Script);
        Do("press btnMenue");
        Assert.Equal("menuePanel", Top);
        // The sliders are moved and ButtonT is pressed before the three volumes, faoto and ftype
        // are compared.
        Do("slider SliderB 0.5", "slider SliderK 0.4", "slider SliderO 0.3", "slider SliderA 0.2", "slider SliderR 0.01", "press ButtonT");
        Assert.Equal(new[] { 0.5f, 0.4f, 0.3f }, new[] { od.ysoto.otoBGM.volume, od.ysoto.otoKouka.volume, od.ysoto.otoOnsei.volume });
        Assert.Equal(new[] { 0.2f, 0.01f }, new[] { od.faoto, od.ftype });
        Do("press ButtonC");
        Assert.Equal("MainPanel", Top);
        Assert.False(od.isMenue);
        // ButtonTa restarts the script at its first line with the portrait slot back to empty.
        Do("press hantei", "press btnMenue", "press ButtonTa");
        Assert.Equal("いち", Message);
        Assert.Equal("empty", od.tatie[0].GetComponent<Image>().sprite.name);
        Do("press btnMenue", "press ButtonEnd");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SlotSavedInOneRunLoadsInTheNext()
    {
        Novel(Script);
        Do("press hantei", "press btnSave", "press ButtonTT");
        Assert.Equal("Please select a slot!", od.txtSLT.text);
        // A directory with the prefs file's name makes writing it fail, so the save reports
        // failure and slot 3 stays empty until the directory is removed.
        System.IO.Directory.CreateDirectory("PlayerPrefs.json");
        Do("press Save3", "press ButtonTT");
        Assert.Equal("Save failed", od.txtSLT.text);
        Assert.Equal("No Data", Label(3));
        System.IO.Directory.Delete("PlayerPrefs.json");
        Do("press ButtonTT");
        // Once saved, the slot label is the save time in year/month/day hour:minute:second form.
        Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d$", Label(3));
        Assert.Equal("MainPanel", Top);
        Do("press hantei");
        // x is 2 after the save, so reading 1 after loading shows the saved state came back.
        Assert.Equal("2", Hen("x"));
        Do("quit");

        // keepPrefs copies the prefs files into the new directory, acting as a second run of the
        // game.
        Novel(Script, keepPrefs: true);
        Do("press btnLoad");
        Assert.Equal("Load List", od.txtSLT.text);
        Do("press Save2", "press ButtonTT");
        // Loading an empty slot changes nothing: the panel says No Data and x stays 1 from the
        // fresh start.
        Assert.Equal("No Data", od.txtSLT.text);
        Assert.Equal("1", Hen("x"));
        Do("press Save3", "press ButtonTT");
        Assert.Equal("taro「に」", Message);
        Assert.Equal("1", Hen("x"));
        Assert.Equal("taro", od.tatie[0].GetComponent<Image>().sprite.name);
        // Loading also restores the portrait and the BGM that was playing at save time.
        Assert.True(od.ysoto.otoBGM.isPlaying);
        Do("press hantei", "press hantei", "press btnSave");
        Assert.Equal("No Data", Label(3));
    }

    [Fact]
    public void LoadFromTitleAndClose()
    {
        Novel("＃ろーど\nつづき\n＃せーぶふか\nかくした\n＃せーぶかのう\nでた\n");
        // A script opening with the load command shows the save panel in load mode at once.
        Assert.Equal("savePanel", Top);
        Assert.Equal("Load", od.txtSLB.text);
        Do("press ButtonCC");
        Assert.Equal("つづき", Message);
        Do("press hantei");
        Assert.False(od.btnSave.gameObject.activeSelf || od.btnLoad.gameObject.activeSelf);
        Do("press hantei");
        Assert.True(od.btnSave.gameObject.activeSelf && od.btnLoad.gameObject.activeSelf);
    }

    [Fact]
    public void SharedVariablesAndSettingsLastBetweenRuns()
    {
        Novel("＄＄kyou＝1\nいち\n");
        Do("press btnMenue", "slider SliderB 0.5", "press ButtonT", "press ButtonEnd");
        Novel("に\n", keepPrefs: true);
        // A ＄＄ variable and the BGM volume outlast ButtonEnd and a quit, read back from the kept
        // prefs.
        Assert.Equal("1", Hen("kyou"));
        Assert.Equal(0.5f, od.ysoto.otoBGM.volume);
        Do("quit");
        Novel("さん\n", keepPrefs: true);
        Assert.Equal("1", Hen("kyou"));
    }
}
