/*
 * Plays effects and music by mapping each SoundMode value to an AudioClip in a GameParamDicInfo on
 * the same object, where key 0 holds the audio-source prefab. Play checks the user's sound
 * setting, then gets a source object. It uses the object pool once resources are loaded and a
 * fresh prefab copy before that. play then positions it, sets volume and loop, schedules removal
 * of one-shot sounds and adds SoundPlayerItem, which starts playback. Lobby music is kept so its
 * volume can change later.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// 声音模式
    /// </summary>
    public enum SoundMode
    {
        /// <summary>
        /// Enum values double as ParamKey numbers; None is 0, the prefab's key, so getAudioClip
        /// gives no clip for it. Explicit values leave gaps, e.g. EnterBattle = 3 skips key 2.
        /// </summary>
        None,
        /// <summary>
        /// 大厅 背景音乐
        /// </summary>
        LobbyBGM,
        /// <summary>
        /// 进入战斗的声音
        /// </summary>
        EnterBattle = 3,
        /// <summary>
        /// 坦克炮弹射击音效 MT1主战坦克 主炮开炮的声音。
        /// </summary>
        TankFire1 = 4,
        /// <summary>
        /// 机炮的开火音效
        /// </summary>
        TankFire2,
        TankFire3,
        TankFire4,

        /// <summary>
        /// MT1主战坦克 发射主炮击中坦克的爆炸声音
        /// </summary>
        Explosion1 = 8,

        /// <summary>
        /// 机炮击中坦克爆炸的音效
        /// </summary>
        Explosion2,
        /// <summary>
        /// 火箭弹击中是爆炸的音效
        /// </summary>
        Explosion3,

        /// <summary>
        /// MT1主战坦克 发射一号副炮击中坦克爆炸的声音
        /// </summary>
        Explosion4,
        /// <summary>
        /// 坦克燃烧的音效
        /// </summary>
        TankBurning,
        /// <summary>
        /// 坦克爆炸的音效
        /// </summary>
        TankBurst,

        /// <summary>
        /// 二号副助推器使用的音效
        /// </summary>
        N2O,
        /// <summary>
        /// 坦克发动机运转的音效
        /// </summary>
        TankEngine,
        /// <summary>
        /// 占领旗帜的音效
        /// </summary>
        OccupationFlag,

        /// <summary>
        /// 治疗包的音效
        /// </summary>
        Medical = 27,
        /// <summary>
        /// 干扰包的音效
        /// </summary>
        Interference,
        /// <summary>
        /// 碰撞的音效1
        /// </summary>
        Impact1,
        /// <summary>
        /// 碰撞的音效2
        /// </summary>
        Impact2,
        /// <summary>
        /// 碰撞的音效3
        /// </summary>
        Impact3,

        /// <summary>
        /// 油桶爆炸的音效
        /// </summary>
        DestroyOil,
        /// <summary>
        /// 宝箱爆炸的音效
        /// </summary>
        DestroyBox,
        /// <summary>
        /// 拿到金币的音效
        /// </summary>
        GetMoney,
        /// <summary>
        /// 拿到钻石的音效
        /// </summary>
        GetDiamond,
        /// <summary>
        /// 拿到油的音效
        /// </summary>
        GetOil,
        /// <summary>
        /// 拿到BUFF后的音效
        /// </summary>
        GetBuff,
        /// <summary>
        /// 领取礼物后的音效
        /// </summary>
        GetPoints,

        /// <summary>
        /// 按钮点击的音效
        /// </summary>
        ButtonClick,

        /// <summary>
        /// 选中提示音
        /// </summary>
        Select,

        /// <summary>
        ///购买金币成功
        /// </summary>
        BuyMoneySuccess,

        /// <summary>
        /// 购买钻石成功
        /// </summary>
        BuyDiamondSuccess,

        /// <summary>
        /// 升级UI中-升级成功
        /// </summary>
        LevelUp,
        Prompt1,
        /// <summary>
        /// 下背景切换2的音效
        /// </summary>
        Prompt2,
        /// <summary>
        /// 战斗结束的音效
        /// </summary>
        EndBattle,
        /// <summary>
        /// 坦克两方开始jiaoh字样的音效
        /// </summary>
        TankReload,

        /// <summary>
        ///战斗失败的音效
        /// </summary>
        BattleDefeat,
        /// <summary>
        /// 战斗平局的音效
        /// </summary>
        BattleDogfall,
        /// <summary>
        /// 战斗胜利的音效
        /// </summary>
        BattleVictory,
    }

    /// <summary>
    /// Audio-source prefab read from dictionary key 0 in initSounds; used whenever the pool is not
    /// available yet.
    /// </summary>
    GameObject _audioSoursePref;

    private AudioSource _lobbyBGM;

    private GameParamDicInfo _gameParamDicInfo;

    /// <summary>
    /// Applied as maxDistance to every source this class creates.
    /// </summary>
    private float _soundMaxDistance = 150;
    public float SoundMaxDistance
    {
        get { return _soundMaxDistance; }
        set { _soundMaxDistance = value; }
    }


    /// <summary>
    /// Given to every sound except LobbyBGM when it starts; changing it does not touch sounds
    /// already playing.
    /// </summary>
    private float _sfxVolume = 1f;//Customized音效音量值
    public float SFXVolume
    {
        get { return _sfxVolume; }
        set { _sfxVolume = value; }
    }

    /// <summary>
    /// Used for lobby and battle music; ChangeBGMVolume also pushes it to the current lobby music
    /// source.
    /// </summary>
    private float _bgmVolume = 1f;//Customized背景音乐音量值
    public float BGMVomlue
    {
        get { return _bgmVolume; }
        set { _bgmVolume = value; }
    }

    /// <summary>
    /// Keeps one registered instance: a second one destroys its own GameObject and returns before
    /// loading its dictionary.
    /// </summary>
    void Awake()
    {
        if (GameSystem.Instance.SoundManager != null && GameSystem.Instance.SoundManager != this)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        else
        {
            GameSystem.Instance.SoundManager = this;
        }

        initSounds();
    }

    private void initSounds()
    {
        _gameParamDicInfo = transform.GetComponent<GameParamDicInfo>();
        // Requires a dictionary entry with key 0; Find returns null otherwise and this line
        // throws.
        _audioSoursePref = _gameParamDicInfo.GameParamDic.Find(p => p.ParamKey == 0).ParamValue as GameObject;
    }


    /// <summary>
    /// 播放声音
    /// </summary>
    public void Play(SoundMode soundMode, Transform emmiter = null, Vector3 playPos = default(Vector3), System.Action<AudioSource> onComplate = null)
    {
        Play(soundMode, emmiter, playPos, false, onComplate);
    }

    /// <summary>
    /// 播放战斗背景
    /// </summary>
    public AudioSource PlayBattleBGM(AudioClip audioClip, Transform emmiter, Vector3 playPos, bool isLoop)
    {
        // Always instantiates the prefab instead of using the pool, ignores the sound setting, and
        // starts playback directly; returns null when clip is null.
        AudioSource result = null;
        AudioClip clip = audioClip;
        if (clip != null)
        {
            GameObject audioSourceGO = Instantiate(_audioSoursePref) as GameObject;
            audioSourceGO.transform.position = Vector3.zero;
            audioSourceGO.audio.clip = clip;

            if (emmiter != null)
            {
                audioSourceGO.transform.parent = emmiter;
                audioSourceGO.transform.localPosition = Vector3.zero;
            }
            else
            {
                audioSourceGO.transform.parent = this.transform;
                audioSourceGO.transform.position = playPos;
            }
            result = audioSourceGO.audio;

            audioSourceGO.audio.maxDistance = SoundMaxDistance;
            audioSourceGO.audio.loop = isLoop;                
            result.volume = BGMVomlue;

            audioSourceGO.audio.Play();
            if (!isLoop)
            {
                // One-shot music is destroyed after the clip's length in seconds; looping music
                // stays until removed, e.g. by ClearSound when it has no emitter.
                GameObject.Destroy(audioSourceGO, clip.length);
            }
        }
        return result;
    }

    public void Play(SoundMode soundMode, Transform emmiter, Vector3 playPos, bool isLoop, System.Action<AudioSource> onComplate = null)
    {
        // With any sound setting other than 1, only LobbyBGM still plays.
        if (GameSystem.Instance.UserSettingManager.UserSettingInfo.SoundValue != 1 && soundMode != SoundMode.LobbyBGM)
            return;

        AudioClip clip = getAudioClip(soundMode);
        if (clip != null)
        {
            // Before the resource list is loaded, a prefab copy is made synchronously instead of
            // taking one from the pool.
            if (GameSystem.Instance.ResourseManager.IsResourseItemInfoListLoaded())
            {
                GameSystem.Instance.ObjectPoolManager.TakeObjByResName("AudioSoursePref2", (audioSourceGO) =>
                {
                    play(soundMode, emmiter, playPos, isLoop, audioSourceGO, clip, onComplate);
                });
            }
            else
            {
                GameObject audioSourceGO = Instantiate(_audioSoursePref) as GameObject;
                play(soundMode, emmiter, playPos, isLoop, audioSourceGO, clip, onComplate);
            }
        }
    }

    private void play(SoundMode soundMode, Transform emmiter, Vector3 playPos, bool isLoop, GameObject audioSourceGO, AudioClip clip, System.Action<AudioSource> onComplate = null)
    {
        AudioSource result = null;
        GameObject tempGo = audioSourceGO;
        // Position is reset, then the object either follows the emitter at its origin or sits
        // under this manager at playPos in world space.
        tempGo.gameObject.SetActive(true);
        tempGo.transform.position = Vector3.zero;
        tempGo.audio.clip = clip;

        if (emmiter != null)
        {
            tempGo.transform.parent = emmiter;
            tempGo.transform.localPosition = Vector3.zero;
        }
        else
        {
            tempGo.transform.parent = this.transform;
            tempGo.transform.position = playPos;
        }
        result = tempGo.audio;

        tempGo.audio.maxDistance = SoundMaxDistance;
        tempGo.audio.loop = isLoop;
        // LobbyBGM takes the music volume and is remembered for ChangeBGMVolume; every other mode
        // uses SFXVolume.
        switch (soundMode)
        {
            case SoundMode.LobbyBGM:
                result.volume = BGMVomlue;
                _lobbyBGM = result;
                break;
            default:
                tempGo.audio.volume = SFXVolume;
                break;
        }

        // One-shot sounds are destroyed after clip.length seconds, pooled objects included.
        if (!isLoop)
        {
            GameObject.Destroy(tempGo, clip.length);
        }

        // play never calls AudioSource.Play itself; the added SoundPlayerItem starts playback in
        // its Start.
        result.gameObject.AddComponent<SoundPlayerItem>();
        onComplate.Execute(result);
    }

    /// <summary>
    /// 清除声音
    /// </summary>
    public void ClearSound()
    {
        // Removes only sources parented to this manager, i.e. those played without an emitter.
        foreach (Transform item in transform)
        {
            if (item.audio)
            {
                Destroy(item.gameObject);
            }
        }
    }

    /// <summary>
    /// 修改声音的处理
    /// </summary>
    public void ChangeBGMVolume(float vol)
    {
        BGMVomlue = vol;
        // Unity's object check skips the update when no lobby music was played or its object is
        // gone.
        if (_lobbyBGM)
        {
            _lobbyBGM.volume = BGMVomlue;
        }
    }

    private AudioClip getAudioClip(SoundMode soundMode)
    {
        AudioClip result = null;

        GameDicParamItem gameDicParamItem = _gameParamDicInfo.GameParamDic.Find(p => p.ParamKey == (int)soundMode);
        // Null when nothing matches, when the key is 0 (the prefab slot) or when the value is not
        // an AudioClip; Play then does nothing.
        if (gameDicParamItem != null && gameDicParamItem.ParamKey != 0 && gameDicParamItem.ParamValue is AudioClip)
        {
            result = gameDicParamItem.ParamValue as AudioClip;
        }

        return result;
    }
}
