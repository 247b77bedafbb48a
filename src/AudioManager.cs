/*
 * Plays background music on the main camera's AudioSource and short effects on this object's
 * AudioSource. The music and sound switches are stored in the PlayerPrefs keys "Mic" and "Sound",
 * where 1 means on. Start caches the AudioSource and applies the stored settings. It then adds a
 * Button to each of the four icon Images so that clicking an icon flips its setting. SetSound also
 * mutes or unmutes CarAudio's two sources, so CarAudio.Instance must already exist when it runs.
 * Each effect method plays one fixed index from Clips once.
 */
using UnityEngine;
using UnityEngine.UI;



public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The effect methods read indices 0 through 7 (click, green light, protect, gold, buy tool,
    /// money warning, countdown, Chaoche), so at least eight clips are needed.
    /// </summary>
    public AudioClip[] Clips;
    /// <summary>
    /// This is assigned only in Start, and the effect methods and SetSound depend on Start having
    /// already run.
    /// </summary>
    AudioSource Audio;
    public AudioClip NormalBg;
    public AudioClip FailBg;

    [HideInInspector]
    public Sprite MusicOn;
    [HideInInspector]
    public Sprite MusicOff;
    [HideInInspector]
    public Sprite SoundOn;
    [HideInInspector]
    public Sprite SoundOff;

    [HideInInspector]
    public Image MusicImage1;
    [HideInInspector]
    public Image MusicImage2;

    [HideInInspector]
    public Image SoundImage1;
    [HideInInspector]
    public Image SoundImage2;


    #region 
    static AudioManager _instance;
    public static AudioManager Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }
    #endregion

    #region 音乐音效的开关控制
    /// <summary>
    /// Saves the choice, mutes or unmutes the camera's music source, and swaps both music icons
    /// together.
    /// </summary>
    public void SetMusic(bool On)
    {
        if (On == true)
        {
            PlayerPrefs.SetInt("Mic", 1);
            Camera.main.GetComponent<AudioSource>().mute = false;
            MusicImage1.sprite = MusicOn;
            MusicImage2.sprite = MusicOn;
        }
        else
        {
            PlayerPrefs.SetInt("Mic", 0);
            Camera.main.GetComponent<AudioSource>().mute = true;
            MusicImage1.sprite = MusicOff;
            MusicImage2.sprite = MusicOff;
        }
    }
     
    /// <summary>
    /// Besides this object's Audio, this also mutes CarAudio's A2 and Audio, so the car's engine
    /// and crash sounds follow the same switch.
    /// </summary>
    public void SetSound(bool On)
    {
        if (On == true)
        {
            PlayerPrefs.SetInt("Sound", 1);
            CarAudio.Instance.A2.mute = false;
            CarAudio.Instance.Audio.mute = false;
            Audio.mute = false;
            SoundImage1.sprite = SoundOn;
            SoundImage2.sprite = SoundOn;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            CarAudio.Instance.A2.mute = true;
            CarAudio.Instance.Audio.mute = true;
            Audio.mute = true;
            SoundImage1.sprite = SoundOff;
            SoundImage2.sprite = SoundOff;
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key that was never saved, so on a first run both music
    /// and sound start off.
    /// </summary>
    public void CheckAudioSetting()
    {
        if (PlayerPrefs.GetInt("Mic") == 1)
        {
            SetMusic(true);
        }
        else
        {
            SetMusic(false);
        }
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SetSound(true);
        }
        else
        {
            SetSound(false);
        }
    }
    #endregion

    #region 控制背景音乐
    public void PlayNormalBG()
    {
        Camera.main.GetComponent<AudioSource>().clip = NormalBg;
        Camera.main.GetComponent<AudioSource>().Play();
    }
    public void PlayFailBG()
    {
        // Only the fail track forces the volume to 1; PlayNormalBG leaves the current volume as it
        // is.
        Camera.main.GetComponent<AudioSource>().volume = 1;
        Camera.main.GetComponent<AudioSource>().clip = FailBg;
        Camera.main.GetComponent<AudioSource>().Play();
    }
    #endregion

    #region 点击事件
    /// <summary>
    /// The flipped value is saved here and then saved again inside SetMusic; both writes store the
    /// same value.
    /// </summary>
    public void SetMusicOnClick()
    {
        if (PlayerPrefs.GetInt("Mic") == 1)
        {
            PlayerPrefs.SetInt("Mic", 0);
            SetMusic(false);
        }
        else
        {
            PlayerPrefs.SetInt("Mic", 1);
            SetMusic(true);
        }
    }

    public void SetSoundOnClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
            SetSound(false);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
            SetSound(true);
        }
    }
    #endregion

    public void Start()
    {
        Audio = GetComponent<AudioSource>();
        // The stored settings are applied before the listeners are attached, so the icons show the
        // saved state as soon as the scene loads.
        CheckAudioSetting();
        //开始界面音效按钮管理
        SoundImage1.gameObject.AddComponent<Button>();
        SoundImage1.GetComponent<Button>().onClick.AddListener(SetSoundOnClick);

        SoundImage2.gameObject.AddComponent<Button>();
        SoundImage2.GetComponent<Button>().onClick.AddListener(SetSoundOnClick);

        //开始界面音乐按钮管理
        MusicImage1.gameObject.AddComponent<Button>();
        MusicImage1.GetComponent<Button>().onClick.AddListener(SetMusicOnClick);

        MusicImage2.gameObject.AddComponent<Button>();
        MusicImage2.GetComponent<Button>().onClick.AddListener(SetMusicOnClick);
    }

    #region 播放音效
    //声音播放部分
    //点击按钮
    public void ClickButton()
    {
        // Every effect replaces the clip on the one shared source, so starting a new effect cuts
        // off one that is still playing.
        Audio.loop = false;
        Audio.clip = Clips[0];
        Audio.Play();
    }
    public void UseGreenLight()
    {
        Audio.loop = false;
        Audio.clip = Clips[1];
        Audio.Play();
    }
    public void UseProtect()
    {
        Audio.loop = false;
        Audio.clip = Clips[2];
        Audio.Play();
    }
    public void CountDown()
    {
        Audio.loop = false;
        Audio.clip = Clips[6];
        Audio.Play();
    }
    public void Chaoche()
    {
        Audio.loop = false;
        Audio.clip = Clips[7];
        Audio.Play();
    }
    public void GetGold()
    {
        Audio.loop = false;
        Audio.clip = Clips[3];
        Audio.Play();
    }
    public void BuyTool()
    {
        Audio.loop = false;
        Audio.clip = Clips[4];
        Audio.Play();
    }
    public void MoneyWarm()
    {
        Audio.loop = false;
        Audio.clip = Clips[5];
        Audio.Play();
    }
    #endregion
}
