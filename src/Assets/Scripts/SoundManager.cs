/*
 * Plays all game audio: looping background music crossfaded between two sources, one-shot and
 * looping effects, and effects played through AudioCenter by handles loaded at Start. Effects come
 * from clip arrays or Resources paths. PlayBGM loads the new clip into whichever source is stopped
 * and flags the other to stop. Update then fades each source by its AudioSourceInfo state every
 * frame, capped by BGM_MaxVolume, which it derives from the GameInfoManager pause and no-oil
 * flags. Every play method first checks the LocalDatabase on/off setting, and the enum overloads
 * index the matching clip array by the enum value.
 */
using UnityEngine;

public class  SoundManager : MonoSingleton<SoundManager>
{
    /// <summary>
    /// Fade state for _bgmStorage1 and _bgmStorage2, created in Start. Update and PlayBGM work on
    /// these states, and their ID is passed to ClearbgmStorage, which only acts on 1 or 2.
    /// </summary>
    public AudioSourceInfo _bs1;    //bgm source1 _bgmStorage1
    public AudioSourceInfo _bs2;    //bgm source2 _bgmStorage2

    public AudioSource _bgmStorage1;
    public AudioSource _bgmStorage2;

    public AudioSource _EfmStorage; //Effect sounds
    public AudioSource _WarnningStorage;
    public AudioSource _LoopEfmStorage;
    /// <summary>
    /// Source for the booster's looping effect; Update fades it toward 0.5 while GameManager
    /// reports invincibility and stops it once it fades to zero.
    /// </summary>
    public AudioSource _EFFVolmeStorage;
    
    
    /// <summary>
    /// Each array is indexed by casting an enum value to int (BGMCLIP, UEFFCLIP, STARTVOCALCLIP,
    /// COMMONEFFCLIP, PROLOGUECLIP), so the inspector order must match the enum order; a value past
    /// the end throws IndexOutOfRangeException.
    /// </summary>
    public AudioClip[] _arrAudioClip;   //bgmclip list
    public AudioClip[] _EffectAClip;    //effectclip list   
    public AudioClip[] _StartVocalClip; //startVocal clips
    public AudioClip[] _CommonEffClip; //common
    public AudioClip[] _PrologueClip; //prologue
    
    //Managing player bgm when get up pause button on and off

    private bool _IsEfmPaused;
    /// <summary>
    /// Paired latches so Update calls _EfmStorage.Pause or Play only once per pause change in the
    /// no-oil state, not every frame; both start false, so the first unpaused frame in that state
    /// calls Play.
    /// </summary>
    private bool _IsEfmResumed;

    /// <summary>
    /// Handles returned by AudioCenter.loadSound in AndroidSoundInit; they stay 0 until Start runs
    /// it.
    /// </summary>
    private int AndIndex_EFF_BUTTON;
    private int AndIndex_EFF_BOMB;
    private int AndIndex_EFF_GETOIL;
    private int AndIndex_EFF_GETITEM;
    private int AndIndex_EFF_SLIDE_LONG;
    private int AndIndex_EFF_SLIDE_SHORT;
    private int AndIndex_EFF_STARTCAR;
    private int AndIndex_EFF_CLEAR_FIRWORK;
    private int AndIndex_EFF_OBS_BARI;
    private int AndIndex_EFF_ENEMY_EXPLO;
    private int AndIndex_EFF_OIL_LEAK;
    private int AndIndex_EFF_GETKEY;
    private int AndIndex_EFF_MULTIFINDDONE;
    private int AndIndex_EFF_HEY;
    private int AndIndex_EFF_OBS_ECT;
    private int AndIndex_EFF_WARNNING_TIME;


    /// <summary>
    /// Ceiling that Update lets an active music source reach: 0.75 normally, 0.1875 while paused,
    /// and slid toward 0 in the no-oil state when not paused.
    /// </summary>
    private float BGM_MaxVolume = 0.75f;

    public enum SOUNDTYPE
    {
        CLICK,
        MISSIONFAIL,
        MISSIONSUCCESS,
        RESULT,
        NUM,
    }

    public enum BUTTONSOUND
    {
        SOUND_ONE,
        SOUND_TWO,
        SOUND_THREE
    }
    
     /// <summary>
     /// Builds both fade states from their sources, then loads the AudioCenter sound handles used
     /// by PlayEFMForAndroid.
     /// </summary>
     void Start()
    {
        _bs1 = new AudioSourceInfo(1, true, 0.0f, _bgmStorage1);
        _bs2 = new AudioSourceInfo(2, true, 0.0f, _bgmStorage2);
        AndroidSoundInit();
    }
    override protected void Awake()
    {
        // Keeps this object across scene loads so playing music and loaded handles carry over.
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        // BGM_MaxVolume is derived first so the fades below use this frame's cap.
        if (GameInfoManager.instance._IsNoOilFray)
        {
            if (GameInfoManager.instance._IsPause)
            {
                if (!_IsEfmPaused)
                {
                    _EfmStorage.Pause();
                    _IsEfmPaused = true;
                    _IsEfmResumed = false;
                }
                // Raise toward 0.1875 and clamp. From 0.0 at 60 fps (dt about 0.0167) this takes
                // about 11 frames, while a value above 0.1875, such as the normal 0.75, snaps
                // straight down on the first frame.
                if (BGM_MaxVolume != 0.1875f)
                    BGM_MaxVolume += Time.smoothDeltaTime;
                if (BGM_MaxVolume >= 0.1875f)
                    BGM_MaxVolume = 0.1875f;
            }
            else
            {
                // Resume effects once, then slide the cap down to 0 at one unit per second, which
                // fades music out for as long as the no-oil state lasts.
                if (!_IsEfmResumed)
                {
                    _EfmStorage.Play();
                    _IsEfmResumed = true;
                    _IsEfmPaused = false;
                }
                if (BGM_MaxVolume != 0.0f)
                    BGM_MaxVolume -= Time.smoothDeltaTime;
                if (BGM_MaxVolume <= 0.0f)
                    BGM_MaxVolume = 0.0f;
            }
        }
        else if (GameInfoManager.instance._IsPause)
        {
            // Paused outside the no-oil state: lower toward 0.1875 and clamp. A cap below 0.1875,
            // such as the 0 left from the no-oil state, jumps straight to 0.1875.
            if (BGM_MaxVolume != 0.1875f)
                BGM_MaxVolume -= Time.smoothDeltaTime;

            if (BGM_MaxVolume <= 0.1875f)
                BGM_MaxVolume = 0.1875f;
        }
        else
        {
            // Normal play resets the cap at once, with no ramp.
            BGM_MaxVolume = 0.75f;
        }
        
        if (LocalDatabase.instance._IsOnBGM == 1)
        {
            if (_bs1 != null)
            {
                
                //-> control volume
                if (_bs1.IsStop)
                {
                    // A stopping source fades out at one unit per second and is cleared once it
                    // reaches 0.
                    if (_bs1.Volume > 0.0f)
                        _bs1.Volume -= Time.smoothDeltaTime;

                    if (_bs1.Volume <= 0.0f)
                        ClearbgmStorage(_bs1.ID);
                    _bgmStorage1.volume = _bs1.Volume;
                }
                else
                {
                    // An active source fades in at one unit per second, reaching 0.75 in 0.75 s.
                    // If the cap drops below the current volume, the clamp pulls it down in one
                    // frame.
                    _bs1.Volume += Time.deltaTime;
                    if (_bs1.Volume > BGM_MaxVolume)
                        _bs1.Volume = BGM_MaxVolume;

                    _bgmStorage1.volume = _bs1.Volume;
                }
            }
            
            if (_bs2 != null)
            {
                if (_bs2.IsStop)
                {
                    if (_bs2.Volume > 0.0f)
                        _bs2.Volume -= Time.smoothDeltaTime;

                    if (_bs2.Volume <= 0.0f)
                        ClearbgmStorage(_bs2.ID);
                    _bgmStorage2.volume = _bs2.Volume;
                }
                else
                {
                    _bs2.Volume += Time.deltaTime;
                    if (_bs2.Volume > BGM_MaxVolume)
                        _bs2.Volume = BGM_MaxVolume;

                    _bgmStorage2.volume = _bs2.Volume;
                }
            }
            // The ad flag mutes both sources after the fade has run, so the stored Volume keeps
            // its value and music returns at that level once the flag clears.
            if (GameInfoManager.instance._IsAdsSound == true)
            {
                if (_bs1 != null)
                {
                    _bgmStorage1.volume = 0.0f;
                }
                if (_bs2 != null)
                {
                    _bgmStorage2.volume = 0.0f;
                }
            }
        }
        else
        {
            // With music turned off, both sources are stopped and emptied every frame.
            ClearbgmStorage(_bs1.ID);
            ClearbgmStorage(_bs2.ID);
        }

        // Runs only while the source plays. PlayEFMForVolme starts it at 0, then it rises at 1.5
        // per second to 0.5 (about 0.33 s) during invincibility; afterwards it falls at the same
        // rate and stops once it reaches 0.
        if (_EFFVolmeStorage.isPlaying)
        {
            if (GameManager.instance._IsInvincibility )
            {
                if (_EFFVolmeStorage.volume < 0.5f)
                    _EFFVolmeStorage.volume += Time.smoothDeltaTime * 1.5f;
                
                if (_EFFVolmeStorage.volume >= 0.5f)
                    _EFFVolmeStorage.volume = 0.5f;
            }
            else
            {
                if (_EFFVolmeStorage.volume > 0.0f)
                    _EFFVolmeStorage.volume -= Time.smoothDeltaTime * 1.5f;

                if ( _EFFVolmeStorage.volume <= 0.0f)
                    _EFFVolmeStorage.Stop();
            }
        }
    }

    //ClearbgmStorage1 : 1번 볼륨 클리어
    //ClearbgmStorage2 : 2번 볼륨 클리어

    public void ClearbgmStorage(int storagenum)
    {
        
        // Marks the slot stopped at volume 0 and empties its clip, so PlayBGM can reuse it and its
        // same-clip check no longer matches; any number other than 1 or 2 does nothing.
        if (storagenum == 1)
        {
            _bs1.IsStop = true;
            _bs1.Volume = 0.0f;

            _bgmStorage1.Stop();
            _bgmStorage1.clip = null;
        }
        else if(storagenum == 2)
        {
            _bs2.IsStop = true;
            _bs2.Volume = 0.0f;

            _bgmStorage2.Stop();
            _bgmStorage2.clip = null;
        }
    }


    public void PlayEFM(string path, Vector3 position, float volume)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        // The clip is loaded from Resources on every call, and PlayClipAtPoint plays it at the
        // given world position.
        AudioClip clip = Resources.Load(path) as AudioClip;
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    public void PlayEFM(PROLOGUECLIP audioclip, float vol, bool Isloop)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        if (Isloop)
        {
            // Looping prologue sounds share the single _LoopEfmStorage, so a new one replaces the
            // current clip; one-shots layer on _EfmStorage instead.
            _LoopEfmStorage.clip = _PrologueClip[(int)audioclip];
            _LoopEfmStorage.volume = vol;
            _LoopEfmStorage.Play();
        }
        else
            _EfmStorage.PlayOneShot(_PrologueClip[(int)audioclip], vol);
    }

    public void StopLoopSound()
    {
        // Restores full volume before stopping, so the volume set by the looping PlayEFM does not
        // stay on the source.
        _LoopEfmStorage.volume = 1.0f;
        _LoopEfmStorage.Stop();
    }
    /// <summary>
    /// Resumes the loop paused by PauseLoopSound; neither method checks the effects setting.
    /// </summary>
    public void UnPauseLoopSound()
    {
        _LoopEfmStorage.UnPause();
    }

    public void PauseLoopSound()
    {
        _LoopEfmStorage.Pause();
    }

    public void PlayEFM(PROLOGUECLIP audioclip, float vol)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        _EfmStorage.PlayOneShot(_PrologueClip[(int)audioclip], vol);
    }

        //오디오클립 플레이
    public void PlayEFM(STARTVOCALCLIP  audioclip)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;
        _EfmStorage.PlayOneShot(_StartVocalClip[(int)audioclip]);
    }
    public void PlayEFM(COMMONEFFCLIP audioclip)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;
        _EfmStorage.PlayOneShot(_CommonEffClip[(int)audioclip]);
    }

    public void PlayEFM(UEFFCLIP audioclip)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;
        _EfmStorage.PlayOneShot(_EffectAClip[(int)audioclip]);
    }

    public void PlayEFMForVolme(UEFFCLIP audioclip)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        // Starts at 0 so Update can fade it in while invincibility holds.
        _EFFVolmeStorage.volume = 0.0f;
        _EFFVolmeStorage.PlayOneShot(_EffectAClip[(int)audioclip]);
    }

    public void StopEFMForVolme()
    {
        // Cuts the invincibility loop at once instead of waiting for the fade in Update.
        _EFFVolmeStorage.volume = 0.0f;
        _EFFVolmeStorage.Stop();
    }


    //오디오 파일 플레이
    public void PlayEFM(AudioClip sound)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        _EfmStorage.PlayOneShot(sound);
    }

    //위치+볼륨 정해서 플레이
    public void PlayEFM(AudioClip sound, Vector3 position, float volume)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        AudioSource.PlayClipAtPoint(sound, position, volume);
    }

    public void PlayButtonEFM(AudioClip sound, float volume = 1.0f)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;
        // Plays the clip at the world origin with the given volume, default 1.
        AudioSource.PlayClipAtPoint(sound, Vector3.zero, volume);
    }


    /// <summary>
    /// Crossfades by starting the clip on whichever source is stopped (source 1 is checked first)
    /// and marking the other to stop, so Update fades that one out while the new one fades in. For
    /// example, with A on source 2 at 0.75, PlayBGM(B) sets B on source 1; over about 0.75 s source
    /// 2 drops to 0 and source 1 rises to the cap. If the other source already holds the same clip
    /// the call returns, and if neither source is stopped nothing changes.
    /// </summary>
    public void PlayBGM(BGMCLIP audioclip)
    {
                      
        if (LocalDatabase.instance._IsOnBGM == 1)
        {            
            if (_bs1.IsStop)    //1이 절대 꺼져있는 상태일때 
            {
                //fade out이 되지않았을대 같은 곡이 들어왔을때 return;
                if (_bs2.bgmSource.clip == _arrAudioClip[(int)audioclip])
                    return;

                //1번 오디오 소스 에 AudioClip 하고 같이 넣어준다.
                if (!_bs2.IsStop)
                    _bs2.IsStop = true;

                // Play is only called when the source is not already playing, and looping is set
                // right after.
                _bs1.bgmSource.clip = _arrAudioClip[(int)audioclip];

                _bs1.IsStop = false;
                if(!_bs1.bgmSource.isPlaying)
                {
                    _bs1.bgmSource.Play();
                    _bs1.bgmSource.loop = true;
                }
            }
            else if (_bs2.IsStop)   //2의 오디오소스가 끊겨있는 상태일때.
            {

                //fade out이 되지않았을대 같은 곡이 들어왔을때 return;
                if (_bs1.bgmSource.clip == _arrAudioClip[(int)audioclip])
                    return;

                if ( !_bs1.IsStop)
                    _bs1.IsStop = true;

                _bs2.bgmSource.clip = _arrAudioClip[(int)audioclip];

                _bs2.IsStop = false;
                if (!_bs2.bgmSource.isPlaying)
                {
                    _bs2.bgmSource.Play();
                    _bs2.bgmSource.loop = true;
                }
            }
        }
    }

    /// <summary>
    /// Same crossfade as the BGMCLIP overload, but with the clip passed in directly.
    /// </summary>
    public void PlayBGM(AudioClip audioclip)
    {
        if (LocalDatabase.instance._IsOnBGM == 1)
        {
            if (_bs1.IsStop)    //1이 절대 꺼져있는 상태일때 
            {
                //fade out이 되지않았을대 같은 곡이 들어왔을때 return;
                if (_bs2.bgmSource.clip == audioclip)
                    return;

                //1번 오디오 소스 에 AudioClip 하고 같이 넣어준다.
                if (!_bs2.IsStop)
                    _bs2.IsStop = true;

                _bs1.bgmSource.clip = audioclip;

                _bs1.IsStop = false;
                if (!_bs1.bgmSource.isPlaying)
                {
                    _bs1.bgmSource.Play();
                    _bs1.bgmSource.loop = true;
                }
            }
            else if (_bs2.IsStop)   //2의 오디오소스가 끊겨있는 상태일때.
            {                

                //fade out이 되지않았을대 같은 곡이 들어왔을때 return;
                if (_bs1.bgmSource.clip == audioclip)
                    return;

                if (!_bs1.IsStop)
                    _bs1.IsStop = true;

                _bs2.bgmSource.clip = audioclip;

                _bs2.IsStop = false;
                if (!_bs2.bgmSource.isPlaying)
                {
                    _bs2.bgmSource.Play();
                    _bs2.bgmSource.loop = true;
                }
            }
        }
    }

    //=====================================
    // playSound( 사운드명 )
    // 효과음 사운드 재생.
    //=====================================
    public void playSound(SOUNDTYPE type)
    {
        // Maps each sound type to a Resources path; NUM or any unlisted value leaves the path
        // empty, and the method returns without playing.
        string path = string.Empty;

        switch (type)
        {
            case SOUNDTYPE.CLICK:
                path = "Sound/u_click_b_ver2";
                break;
            case SOUNDTYPE.MISSIONFAIL:
                path = "Sound/Missionfinish";
                break;
            case SOUNDTYPE.MISSIONSUCCESS:
                path = "Sound/u_mission_success";
                break;
            case SOUNDTYPE.RESULT:
                path = "Sound/Result";
                break;

        }

        if (path.Length == 0)
            return;

        PlayEFM(path, Vector3.zero, 1.0f);
    }

    #region Android sound service player
    /// <summary>
    /// Must run before any PlayEFMForAndroid call; Start calls it once, and each field keeps the
    /// value loadSound returns for its named sound.
    /// </summary>
    public void AndroidSoundInit()
    {
        AndIndex_EFF_BUTTON = AudioCenter.loadSound("button1");
        AndIndex_EFF_BOMB = AudioCenter.loadSound("in_car_bomb2");
        AndIndex_EFF_GETOIL= AudioCenter.loadSound("in_get_oil");
        AndIndex_EFF_GETITEM = AudioCenter.loadSound("in_get_item");
        AndIndex_EFF_SLIDE_LONG= AudioCenter.loadSound("in_car_slide_2");
        AndIndex_EFF_SLIDE_SHORT= AudioCenter.loadSound("in_car_slide_1");
        AndIndex_EFF_STARTCAR= AudioCenter.loadSound("in_car_start");
        AndIndex_EFF_CLEAR_FIRWORK = AudioCenter.loadSound("in_clear_fire");
        AndIndex_EFF_OBS_BARI = AudioCenter.loadSound("in_bari");
        AndIndex_EFF_ENEMY_EXPLO = AudioCenter.loadSound("in_ecar_bomb");
        AndIndex_EFF_OIL_LEAK = AudioCenter.loadSound("in_low_oil");
        AndIndex_EFF_GETKEY = AudioCenter.loadSound("in_get_key");
        AndIndex_EFF_MULTIFINDDONE = AudioCenter.loadSound("in_search_done");
        AndIndex_EFF_HEY = AudioCenter.loadSound("hey_09");
        AndIndex_EFF_OBS_ECT = AudioCenter.loadSound("oops_05");
        AndIndex_EFF_WARNNING_TIME = AudioCenter.loadSound("in_no_time");
    }

    int GetFindAndroidSoundIndex(COMMONEFFCLIP clip)
    {
        // Values without a case return -1.
        int index = -1;


        switch (clip)
        {
            case COMMONEFFCLIP.EFF_BUTTON:
                index = AndIndex_EFF_BUTTON;
                break;
            case COMMONEFFCLIP.EFF_BOMB:
                index = AndIndex_EFF_BOMB;
                break;
            case COMMONEFFCLIP.EFF_GETOIL:
                index = AndIndex_EFF_GETOIL;
                break;

            case COMMONEFFCLIP.EFF_GETITEM:
                index = AndIndex_EFF_GETITEM;
                break;
            case COMMONEFFCLIP.EFF_SLIDE_LONG:
                index = AndIndex_EFF_SLIDE_LONG;
                break;
            case COMMONEFFCLIP.EFF_SLIDE_SHORT:
                index = AndIndex_EFF_SLIDE_SHORT;
                break;
            case COMMONEFFCLIP.EFF_STARTCAR:
                index = AndIndex_EFF_STARTCAR;
                break;
            case COMMONEFFCLIP.EFF_CLEAR_FIRWORK:
                index = AndIndex_EFF_CLEAR_FIRWORK;
                break;
            case COMMONEFFCLIP.EFF_OBS_BARI:
                index = AndIndex_EFF_OBS_BARI;
                break;
            case COMMONEFFCLIP.EFF_ENEMY_EXPLO:
                index = AndIndex_EFF_ENEMY_EXPLO;
                break;
            case COMMONEFFCLIP.EFF_OIL_LEAK:
                index = AndIndex_EFF_OIL_LEAK;
                break;
            case COMMONEFFCLIP.EFF_GETKEY:
                index = AndIndex_EFF_GETKEY;
                break;
            case COMMONEFFCLIP.EFF_MULTIFINDDONE:
                index = AndIndex_EFF_MULTIFINDDONE;
                break;
            case COMMONEFFCLIP.EFF_HEY:
                index = AndIndex_EFF_HEY;
                break;
            case COMMONEFFCLIP.EFF_OBS_ECT:
                index = AndIndex_EFF_OBS_ECT;
                break;
            case COMMONEFFCLIP.EFF_WARNNING_TIME:
                index = AndIndex_EFF_WARNNING_TIME;
                break;
        }

        return index;
    }

    public void PlayEFMForAndroid(COMMONEFFCLIP clip)
    {
        if (LocalDatabase.instance._IsOnEFM != 1)
            return;

        // Plays by the handle found for the clip. Only the play call checks the effects setting,
        // so StopEFMForAndroid still works with effects off.
        AudioCenter.playSound(GetFindAndroidSoundIndex(clip));
    }

    public void StopEFMForAndroid(COMMONEFFCLIP clip)
    {
        AudioCenter.stopSound(GetFindAndroidSoundIndex(clip));
    }
    #endregion
    


}
