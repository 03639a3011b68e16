/*
 * Plays and stops background music, sound effects and two voice sets. Awake loads four clip
 * arrays, each indexed by its enum's order, with a matching source array of the same length whose
 * entries stay null until Play first uses that index. Every play call reads the sound flag from
 * PlayerPrefs at that moment, so toggling it affects the next call, not tracks already playing.
 * IsLoadResource turns true only after all four loads finish.
 */
using System;
using UnityEngine;

/// <summary>
/// BGM, SE and voices. Clips come from Resources (BGM/, SE/, VOICE_BOY/, VOICE_GIRL/ + the index
/// name); a missing clip is replaced by an empty one of that name. Each index has its own source.
/// Nothing plays while sound is off, and voices also need the voice flag; both flags are kept in
/// PlayerPrefs. No audio is mixed here, so a fade (isCrossFade, the stop flags) only starts or
/// stops the track. Lives from the boot scene on.
/// </summary>
public class AudioManager : SingletonCustom<AudioManager>
{
    /// <summary>
    /// Each name except MAX_NUM is also the clip's file name under BGM/. Its position is the array
    /// index, so MAX_NUM must stay last.
    /// </summary>
    public enum BGM_INDEX
    {
        MENU,
        CHALLENGE,
        GACHA,
        STAGE_STATIONERY,
        MAX_NUM,    // all, in BgmStop
    }

    /// <summary>
    /// As with BGM, each name is a file name under SE/, and order sets the index.
    /// </summary>
    public enum SE_INDEX
    {
        BUTTON_COMMON,
        SWITCH,
        POINT_GET,
        JINGLE_0,
        CRACKER,
        WIN,
        LOSE,
        DRAW,
        BATTLE_RESULT,
        GACHA_RESULT,
        CHALLENGE_CLEAR,
        CHALLENGE_FAILED,
        SHOT_BAD,
        ARROW_HIT_0,
        TRAIN,
        TEST_END_1,
        TEST_WELLDONE_0,
        TEST_WELLDONE_1,
        TEST_WELLDONE_2,
        SE_BALL_BOUND,
        SE_BALL_ROLLING,
        SE_BALL_SHOT_NORMAL,
        SE_DRAWER_OPEN,
        SE_DRAW_ARROW,
        SE_MAIN_GAME_RESULT,
        SE_OBJ_CONTACT_ERASER,
        SE_OBJ_CONTACT_GLASS,
        SE_OBJ_CONTACT_HEAVY,
        SE_OBJ_CONTACT_LIGHT,
        SE_OBJ_CONTACT_NORMAL,
        SE_OBJ_CONTACT_PENCIL,
        SE_OBJ_CONTACT_PLASTIC,
        SE_PIN_MEDIUM_0,
        SE_PIN_MEDIUM_1,
        SE_PIN_MEDIUM_2,
        SE_PIN_SHOT,
        SE_WIND,
        MAX_NUM,    // all in SeStop, none in the serialized fields
    }

    public enum VOICE_BOY_INDEX
    {
        TITLE_CALL_0,
        TITLE_CALL_MINIGAME,
        NORMAL_0,
        GOOD_0,
        GOOD_1,
        GOOD_2,
        GOOD_3,
        GOOD_4,
        GOOD_5,
        BAD_0,
        BAD_1,
        BAD_2,
        BAD_3,
        WELLDONE_0,
        WELLDONE_1,
        WELLDONE_2,
        MAX_NUM,    // all, in VoiceStop
    }

    public enum VOICE_GIRL_INDEX
    {
        TITLE_CALL_0,
        START,
        GAME_SET,
        MISS,
        PERFECT,
        POINT_3,
        POINT_5,
        POINT_7,
        POINT_9,
        WIN,
        LOSE,
        DRAW,
        CHALLENGE_CLEAR_0,
        CHALLENGE_CLEAR_1,
        CHALLENGE_FAILED_0,
        CHALLENGE_FAILED_1,
        ONLINE_WIN_0,
        ONLINE_WIN_1,
        ONLINE_WIN_2,
        ONLINE_LOSE_0,
        ONLINE_LOSE_1,
        ONLINE_LOSE_2,
        ONLINE_LOSE_3,
        ONLINE_DRAW_0,
        ONLINE_DRAW_1,
        ONLINE_DRAW_2,
        MAX_NUM,    // all, in VoiceStop
    }

    /// <summary>
    /// PlayerPrefs key for the sound flag. When the key is absent, reads default to 1, so sound
    /// starts on.
    /// </summary>
    private const string PREF_SOUND_FLG = "PREF_SOUND_FLG";

    private const string PREF_VOICE_FLG = "PREF_VOICE_FLG";

    private AudioClip[] bgmClip;
    private AudioClip[] seClip;
    private AudioClip[] voiceBoyClip;
    private AudioClip[] voiceGirlClip;

    /// <summary>
    /// Source arrays are parallel to the clip arrays above; an entry is null until that index is
    /// first played.
    /// </summary>
    private AudioSource[] bgmSource;
    private AudioSource[] seSource;
    private AudioSource[] voiceBoySource;
    private AudioSource[] voiceGirlSource;

    public bool IsLoadResource { get; private set; }

    void Awake()
    {
        // The object survives scene loads, so the sources and loaded clips persist across scenes.
        DontDestroyOnLoad(gameObject);

        bgmClip = LoadClip("BGM/", typeof(BGM_INDEX), out bgmSource);
        seClip = LoadClip("SE/", typeof(SE_INDEX), out seSource);
        voiceBoyClip = LoadClip("VOICE_BOY/", typeof(VOICE_BOY_INDEX), out voiceBoySource);
        voiceGirlClip = LoadClip("VOICE_GIRL/", typeof(VOICE_GIRL_INDEX), out voiceGirlSource);

        IsLoadResource = true;
    }

    private static AudioClip[] LoadClip(string _folder, Type _index, out AudioSource[] _source)
    {
        // The last name of each index is MAX_NUM, which has no clip.
        string[] names = Enum.GetNames(_index);
        // For example, BGM_INDEX has five names, giving four clips at indexes 0 to 3 (MENU to
        // STAGE_STATIONERY).
        AudioClip[] clips = new AudioClip[names.Length - 1];

        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = Resources.Load<AudioClip>(_folder + names[i]);

            if (clips[i] == null)
            {
                // If the load fails, a one-sample, one-channel 44100 Hz clip with the same name is
                // created, so no index is left without a clip.
                clips[i] = AudioClip.Create(names[i], 1, 1, 44100, false);
            }
        }

        // Sources are only sized here; Play creates each AudioSource on first use.
        _source = new AudioSource[clips.Length];
        return clips;
    }

    public bool IsSound()
    {
        return PlayerPrefs.GetInt(PREF_SOUND_FLG, 1) == 1;
    }

    public void SetSoundFlg(bool _flg)
    {
        PlayerPrefs.SetInt(PREF_SOUND_FLG, _flg ? 1 : 0);
        // Save writes the flag at once instead of waiting for the app to quit.
        PlayerPrefs.Save();
    }

    public bool IsVoiceFlg()
    {
        return PlayerPrefs.GetInt(PREF_VOICE_FLG, 1) == 1;
    }

    public void SetVoiceFlg(bool _flg)
    {
        PlayerPrefs.SetInt(PREF_VOICE_FLG, _flg ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The third argument is 0 in every call and changes nothing.
    /// </summary>
    public void BgmPlay(BGM_INDEX _bgm, bool _loop = true, float _time = 0.0f, float volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool isCrossFade = false)
    {
        // A request made while sound is off is dropped, so turning sound back on does not start
        // that BGM until it is requested again.
        if (!IsSound())
        {
            return;
        }

        Play(bgmSource, bgmClip, (int)_bgm, _loop, volume, _pitch, _delay);
        Debug.Log("BGM: " + _bgm);
    }

    public void BgmStop(BGM_INDEX _bgm, bool _isFade = false)
    {
        Stop(bgmSource, (int)_bgm);
    }

    public bool IsBgmPlaying(BGM_INDEX _bgm)
    {
        // A source that has never played is null, and that counts as not playing.
        return bgmSource[(int)_bgm] != null && bgmSource[(int)_bgm].isPlaying;
    }

    /// <summary>
    /// Only sources already created are changed. A BGM first played later gets the volume passed to
    /// its own play call instead.
    /// </summary>
    public void BgmVolumeChange(float _volume)
    {
        for (int i = 0; i < bgmSource.Length; i++)
        {
            if (bgmSource[i] != null)
            {
                bgmSource[i].volume = _volume;
            }
        }
    }

    public void SePlay(SE_INDEX _se, bool _loop = false, float _time = 0.0f, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f)
    {
        if (IsSound())
        {
            Play(seSource, seClip, (int)_se, _loop, _volume, _pitch, _delay);
        }
    }

    public void SeStop(SE_INDEX _se)
    {
        Stop(seSource, (int)_se);
    }

    public void VoicePlay(VOICE_BOY_INDEX _voice, bool _loop = false, float _time = 0.0f, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool _flg = false)
    {
        // Voices play only when both the sound flag and the voice flag are set.
        if (IsSound() && IsVoiceFlg())
        {
            Play(voiceBoySource, voiceBoyClip, (int)_voice, _loop, _volume, _pitch, _delay);
        }
    }

    public void VoicePlay(VOICE_GIRL_INDEX _voice, bool _loop = false, float _time = 0.0f, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool _flg = false)
    {
        if (IsSound() && IsVoiceFlg())
        {
            Play(voiceGirlSource, voiceGirlClip, (int)_voice, _loop, _volume, _pitch, _delay);
        }
    }

    public void VoiceStop(VOICE_BOY_INDEX _voice, bool _isFade = false)
    {
        Stop(voiceBoySource, (int)_voice);
    }

    public void VoiceStop(VOICE_GIRL_INDEX _voice, bool _isFade = false)
    {
        Stop(voiceGirlSource, (int)_voice);
    }

    /// <summary>
    /// There is one source per index, so playing the same index again reuses and restarts it, while
    /// different indexes can play at the same time.
    /// </summary>
    private void Play(AudioSource[] _source, AudioClip[] _clip, int _no, bool _loop, float _volume, float _pitch, float _delay)
    {
        if (_source[_no] == null)
        {
            _source[_no] = gameObject.AddComponent<AudioSource>();
        }

        AudioSource source = _source[_no];
        source.clip = _clip[_no];
        source.loop = _loop;
        source.volume = _volume;
        source.pitch = _pitch;

        // A positive delay schedules the start; zero or a negative delay plays immediately.
        if (_delay > 0.0f)
        {
            source.PlayDelayed(_delay);
        }
        else
        {
            source.Play();
        }
    }

    // _no == the source count (MAX_NUM) stops them all.
    private void Stop(AudioSource[] _source, int _no)
    {
        // For example, BgmStop(MAX_NUM) passes 4, which equals bgmSource.Length, so every created
        // BGM source is stopped.
        for (int i = 0; i < _source.Length; i++)
        {
            if ((i == _no || _no == _source.Length) && _source[i] != null)
            {
                _source[i].Stop();
            }
        }
    }
}
