/*
 * Plays sound and video from script instructions. Saisei splits a line on '＝', and the number of
 * '＆' marks in the first part picks the BGM, effect or voice AudioSource, or the VideoPlayer. The
 * name left after the marks are removed is looked up in od.hen. Depending on od.isNaibu, each
 * source is filled either from a file under the current directory, fetched by the
 * StreamPlayAudioFile coroutine, or from Resources under "Oto/". The constructor binds the
 * ObjectDatas object's AudioSources and VideoPlayer and hooks the video's end, so the script
 * resumes through od.ysp.Click. Coroutines are started on od because this class is not a
 * MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Video;
using System;
using System.IO;
using System.Collections;

public class YSOto
{

    private ObjectDatas od;

    //音を鳴らす用AudioSource
    public AudioSource otoBGM;
    public AudioSource otoKouka;
    public AudioSource otoOnsei;
    /// <summary>
    /// Seconds that SkipTime waits before clearing od.isMovie. It is set by a two-part '＆すきっぷ＝N'
    /// line through Coms.ToNumber0.
    /// </summary>
    private int moveiTime;

    // Use this for initialization
    public YSOto()
    {
        od = ObjectDatas.Instance;
        // Relies on at least three AudioSource components on the ObjectDatas object, taken in
        // component order as BGM, effect and voice. Fewer components make this constructor throw.
        AudioSource[] audioSources = od.GetComponents<AudioSource>();
        otoBGM = audioSources[0];
        otoKouka = audioSources[1];
        otoOnsei = audioSources[2];
        od.vp = od.GetComponent<VideoPlayer>();
        // Because the handler is subscribed here, every video that finishes, whether started by
        // Saisei or by OtoSaisei, runs LoopPointReached.
        od.vp.loopPointReached += LoopPointReached;
    }

    /// <summary>
    /// Undoes the movie setup in Saisei: it stops the player, shows the canvas that was hidden
    /// during playback, and calls od.ysp.Click so the script continues past the movie line.
    /// </summary>
    public void LoopPointReached(VideoPlayer vp)
    {
        od.vp.Stop();
        od.cv.enabled = true;
        od.ysp.Click();
    }

    /**
    * 音の再生。
    * str：「あずさ.wav＝1」、もしくは「バッドルーム＝1」のように、ファイル名にｏｔｏを付けたものを「大文字（音の認識用１）」＋「＝（認識用２）」＋「２」。
    * 　　　２は1＝BGM,2＝効果音,3＝音声。
    */
    public void Saisei(string instr)
    {
        // Example: '＆＆X' gives one part with two '＆', so count is 2, varStr is od.hen["X"] and the
        // clip plays on otoKouka. 'A＝B' gives two parts and goes to od.yshen.setHenOto instead.
        String[] str = instr.Split('＝');
        try
        {
            // With a one-character mark, CountChar counts its occurrences, and that count is the
            // channel selector used by the switch below.
            int count = CountChar(str[0], "＆");
            if (str.Length == 2)
            {
                if (str[0] == "＆すきっぷ")
                {
                    moveiTime = Coms.ToNumber0(str[1]);
                }
                else
                {
                    od.yshen.setHenOto(instr);
                }
            }
            else
            {
                if (str[0] == "＆すとっぷ")
                {
                    otoBGM.Stop();
                    return;
                }
                else if (str[0] == "＆すきっぷ")
                {
                    moveiTime = Coms.ToNumber0(str[1]);
                }

                // A name that is not in od.hen throws KeyNotFoundException, which the catch below
                // reports in od.uiDebug.
                String varStr = od.hen[instr.Replace("＆", "")];
                switch (count)
                {
                    // Four marks play a movie. od.isMovie stays true for moveiTime seconds and the
                    // canvas is hidden. od.isText is set, so YSPasa.ClickMesse stops after this
                    // line until LoopPointReached resumes it.
                    case 4:
                        if (od.cv == null)
                        {
                            od.cv = GameObject.Find("CanvasYSC").GetComponent<Canvas>();
                        }

                        od.isMovie = true;
                        od.StartCoroutine(SkipTime());
                        od.cv.enabled = false;
                        od.isText = true;
                        if (!od.isNaibu)
                        {
                            var Url = Directory.GetCurrentDirectory();
                            od.vp.url = Url + od.moviePass + "/" + varStr + od.douKakucho;
                            // Audio track 0 of the video follows the current BGM volume.
                            od.vp.SetDirectAudioVolume(0, od.ysoto.otoBGM.volume);
                            od.vp.Play();
                        }
                        else
                        {
                            od.vp.clip = Resources.Load<VideoClip>("Oto/" + varStr);
                            od.vp.SetDirectAudioVolume(0, od.ysoto.otoBGM.volume);
                            od.vp.Play();
                        }
                        break;

                    case 1:
                        // The old clip stops at once. For external files, the new one starts only
                        // after the coroutine has finished loading.
                        if (otoBGM.isPlaying)
                        {
                            otoBGM.Stop();
                        }
                        if (!od.isNaibu)
                        {
                            od.StartCoroutine(StreamPlayAudioFile(otoBGM, od.musicPass + "/" + varStr + od.bgmKakucho));
                        }
                        else
                        {
                            otoBGM.clip = (AudioClip)Resources.Load("Oto/" + varStr);
                            otoBGM.Play();
                        }
                        // Kept so YSSave can store it, and so LoadJikkou can hand it back to
                        // Saisei to restart the same BGM.
                        od.saveBgm = instr;
                        break;
                    case 2:
                        if (otoKouka.isPlaying)
                        {
                            otoKouka.Stop();
                        }
                        if (!od.isNaibu)
                        {
                            od.StartCoroutine(StreamPlayAudioFile(otoKouka, od.musicPass + "/" + varStr + od.bgmKakucho));
                        }
                        else
                        {
                            otoKouka.clip = (AudioClip)Resources.Load("Oto/" + varStr);
                            otoKouka.Play();
                        }
                        break;
                    case 3:
                        if (otoOnsei.isPlaying)
                        {
                            otoOnsei.Stop();
                        }
                        if (!od.isNaibu)
                        {
                            od.StartCoroutine(StreamPlayAudioFile(otoOnsei, od.musicPass+"/" + varStr + od.bgmKakucho));
                        }
                        else
                        {
                            otoOnsei.clip = (AudioClip)Resources.Load("Oto/" + varStr);
                            otoOnsei.Play();
                        }
                        break;
                }
            }
        }
        catch (System.Exception e)
        {
            // Errors show the current script line number, the instruction and the exception in the
            // debug text.
            od.uiDebug.text = od.line + instr + e;
        }
    }

    /// <summary>
    /// Example: CountChar("＆＆X", "＆") is 3 - 1 = 2. When c is longer than one character, the result
    /// counts removed characters, not occurrences.
    /// </summary>
    public static int CountChar(string s, string c)
    {
        return (s.Length - s.Replace(c, "").Length);
    }


    //音を鳴らす用メソッド②、ファイルから再生。
    public void OtoSaisei(AudioSource oto, string name)
    {
        // For files, name is appended as given after the current directory; for Resources it is
        // looked up under "Oto/".
        if (!od.isNaibu)
        {
            od.StartCoroutine(StreamPlayAudioFile(oto, name));
        }
        else
        {
            oto.clip = (AudioClip)Resources.Load("Oto/" + name);
            oto.Play();
        }
    }
    //音を鳴らす用メソッド③、大文字の番号から再生。１がBGM、２が効果音、３が音声。
    public void OtoSaisei(String taipu, String name)
    {
        // Only "1", "2" and "3" do anything. "3" goes to the VideoPlayer, not otoOnsei. In
        // internal mode, types 1 and 2 load name as the whole Resources path, without the "Oto/"
        // prefix.
        if (taipu.Equals("1"))
        {
            if (!od.isNaibu)
            {
                od.StartCoroutine(StreamPlayAudioFile(otoBGM, name));
            }
            else
            {
                otoBGM.clip = (AudioClip)Resources.Load(name);
                otoBGM.Play();
            }
        }
        else if (taipu.Equals("2"))
        {
            if (!od.isNaibu)
            {
                od.StartCoroutine(StreamPlayAudioFile(otoKouka, name));
            }
            else
            {
                otoKouka.clip = (AudioClip)Resources.Load(name);
                otoKouka.Play();
            }
        }
        else if (taipu.Equals("3"))
        {
            if (!od.isNaibu)
            {
                var Url = Directory.GetCurrentDirectory();
                od.vp.url = Url + od.moviePass + "/" + name;
                od.vp.Play();
            }
            else
            {
                od.vp.clip = Resources.Load<VideoClip>("Oto/" + name);
                od.vp.Play();
            }
        }
    }

    //音を鳴らす用メソッド①、ファイルから再生。
    private IEnumerator StreamPlayAudioFile(AudioSource oto, String fileName)
    {
        var Url = Directory.GetCurrentDirectory();
        // The path is the current directory joined to fileName with no separator added, so
        // fileName must carry any separator itself. Yielding the WWW waits until the load
        // finishes.
        using (var www = new WWW(Url + fileName))
        {
            yield return www;
            try
            {
                // GetAudioClip(true, true) requests a 3D, streamed clip. Failures are shown in the
                // message text instead of ending the coroutine with an error.
                oto.clip = www.GetAudioClip(true, true);
                oto.Play();
            }
            catch (Exception e)
            {
                od.uimesse.text = e.ToString();
            }
        }
    }

    /// <summary>
    /// Started by the movie case of Saisei. It reads moveiTime when started, so later changes do
    /// not alter a wait already running.
    /// </summary>
    IEnumerator SkipTime()
    {
        yield return new WaitForSeconds(moveiTime);
        od.isMovie = false;
    }
}
