/*
 * Enums of sound clip ids, one enum per clip group, and AudioSourceInfo, which bundles an id, a
 * stop flag and a volume with an AudioSource. STARTVOCALCLIP has no members, so only its zero
 * default exists.
 */
using UnityEngine;

// 사운드 enum 값은 SoundManager 의 클립 배열 인덱스다 (인스펙터 배열과 같은 순서).
public enum BGMCLIP
{
    BGM_MANU,
}

public enum COMMONEFFCLIP
{
    EFF_BUTTON,
    EFF_BOMB,
    EFF_GETOIL,
    EFF_GETITEM,
    EFF_SLIDE_LONG,
    EFF_SLIDE_SHORT,
    EFF_STARTCAR,
    EFF_CLEAR_FIRWORK,
    EFF_OBS_BARI,
    EFF_ENEMY_EXPLO,
    EFF_OIL_LEAK,
    EFF_GETKEY,
    EFF_MULTIFINDDONE,
    EFF_HEY,
    EFF_OBS_ECT,
    EFF_WARNNING_TIME,
}

public enum UEFFCLIP
{
    EFF_MULTIDRRR,
    EFF_PARTS_TADA,
    EFF_PARTS_UPGRADE,
    EFF_PARTS_VANISH,
    EFF_SKILL_BOOSTER,
    EFF_SKILL_BOOSTER_2,
    EFF_SKILL_SLOW,
}

public enum PROLOGUECLIP
{
    PENCIL,
    ECAR_BOMB,
    FIND_ITEM,
    MUBBLE,
}

public enum STARTVOCALCLIP
{
}

public class AudioSourceInfo
{
    public int ID;
    public bool IsStop;
    public float Volume;
    public AudioSource bgmSource;

    /// <summary>
    /// Stores the four arguments as given, with no checks, and keeps the source by reference.
    /// </summary>
    public AudioSourceInfo(int id, bool isStop, float volume, AudioSource source)
    {
        ID = id;
        IsStop = isStop;
        Volume = volume;
        bgmSource = source;
    }
}
