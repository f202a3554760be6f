/*
 * Drives the flag-capture mode's progress UI. InitUI finds the side and center bars for both sides
 * and loads the capture duration in milliseconds, so it must run before the other methods.
 * SetDuoQiProgress applies server occupy states: the player's own team drives the green widgets
 * and any other team drives the red ones. For BeginOccupy it stores a snapshot of the progress,
 * the success time and the local server time of receipt. UpdateGameRemainTime interpolates each
 * capturing side's bar from that snapshot toward 100% between messages. A looping occupy sound is
 * kept on while either side is capturing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DramaticGirl.BattleUI;

/// <summary>
/// 战旗模式UI控制器
/// </summary>
public class ZhanQiStatsUIController : BattleStatsUIBase
{
    /// <summary>
    /// 模式标题
    /// </summary>
    private UILabel _lblModelTitle;

    /// <summary>
    /// 我方进度条
    /// </summary>
    private UIProgressBar _pbGreen;
    private UILabel _pbGreenValue;

    /// <summary>
    /// 敌方进度条
    /// </summary>
    private UIProgressBar _pbRed;
    private UILabel _pbRedValue;
    
    /// <summary>
    /// 中央我方进度条VALUE
    /// </summary>
    private UIProgressBar _pbGreenCenter;
    private UILabel _lblGreenCenterValue;

    /// <summary>
    /// 中央敌方进度条VALUE
    /// </summary>
    private UIProgressBar _pbRedCenter;
    private UILabel _lblRedCenterValue;

    /// <summary>
    /// 是否正在攻占中央旗子本方
    /// </summary>
    private bool _isOccZhongYangBenFang = false;

    /// <summary>
    /// 是否正在攻占中央旗子敌方
    /// </summary>
    private bool _isOccZhongYangDiFang = false;

    /// <summary>
    /// Last reported capture progress of the own team, in milliseconds and raised to at least 1.
    /// Divided by _battleFlagWinMills, it gives the fraction shown.
    /// </summary>
    private int _benFangOccupyMills;
    /// <summary>
    /// Same as _benFangOccupyMills, for whichever non-own team last reported BeginOccupy.
    /// </summary>
    private int _diFangOccupyMills;

    /// <summary>
    /// Server time at which the last own-team BeginOccupy arrived; the interpolation measures
    /// elapsed time from here.
    /// </summary>
    private DateTime _benFangReceiveOccupyTime;
    /// <summary>
    /// Server-given time at which the own team's capture completes; the predicted bar reaches 100%
    /// at this moment.
    /// </summary>
    private DateTime _dtBenFangOccupyEndTime;

    /// <summary>
    /// Enemy counterparts of the two own-team timestamps.
    /// </summary>
    private DateTime _diFangReceiveOccupyTime;
    private DateTime _dtDiFangOccupyEndTime;

    //战旗胜利需要的毫秒数
    private float _battleFlagWinMills = 0f;

    /// <summary>
    /// Last whole percent written to the own-team labels. Starting at -1, which no percent equals,
    /// forces the first write.
    /// </summary>
    private double _benfangLastOccPercentTextValue = -1;
    private double _difangLastOccPercentTextValue = -1;

    /// <summary>
    /// Resolves every widget by child path and loads the capture duration that all percentages
    /// divide by.
    /// </summary>
    public override void InitUI()
    {
        base.InitUI();

        _lblModelTitle = transform.Find("LblModelTitle").GetComponent<UILabel>();
        LblCountdown = transform.Find("LblCountdown").GetComponent<UILabel>();
        _pbGreen = transform.Find("Green/Progress").GetComponent<UIProgressBar>();
        _pbGreenValue = _pbGreen.transform.Find("value").GetComponent<UILabel>();

        _pbRed = transform.Find("Red/Progress").GetComponent<UIProgressBar>();
        _pbRedValue = _pbRed.transform.Find("value").GetComponent<UILabel>();

        _pbGreenCenter = transform.Find("GreenCenter/Progress").GetComponent<UIProgressBar>();
        _lblGreenCenterValue = _pbGreenCenter.transform.Find("value").GetComponent<UILabel>();

        _pbRedCenter = transform.Find("RedCenter/Progress").GetComponent<UIProgressBar>();
        _lblRedCenterValue = _pbRedCenter.transform.Find("value").GetComponent<UILabel>();

        // The center bars stay hidden until a BeginOccupy for their side arrives.
        _pbGreenCenter.gameObject.SetActive(false);
        _pbRedCenter.gameObject.SetActive(false);

        SpBattleEndTip = transform.Find("Bg/SpriteBattleEndWarning").GetComponent<UISprite>();
        SpBattleEndTip.gameObject.SetActive(false);

        // Total milliseconds a side needs to capture the flag.
        _battleFlagWinMills = GameSystem.Instance.ResourseManager.GetGameParamIntValue("battle_flag_win");

        _lblModelTitle.text = Extensions.Translate("Mode_ZhanQi");

 
        _pbGreen.value = 0;
        _pbRed.value = 0;
        _pbGreenValue.text = "0%";
        _pbRedValue.text = "0%";
        _pbGreenCenter.value = 0;
        _pbRedCenter.value = 0;
    }

    /// <summary>
    /// 设置占旗进度
    /// </summary>
    public override void SetDuoQiProgress(List<OccupyInfo> list)
    {
        // Entries are split by team. A TeamID matching the current player's goes to the green
        // branch, and every other TeamID goes to the red branch.
        foreach (OccupyInfo info in list)
        {
            if (GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.TeamID == info.TeamID)
            {
                switch (info.State)
                {
                    case OccupyState.BeginOccupy:
                        
                        _pbGreenCenter.gameObject.SetActive(true); 

                        //将占领成功的时间记录下来
                        _dtBenFangOccupyEndTime = info.OccupySucessTime;

                        //将本方旗的占领毫秒数记录下来
                        _benFangOccupyMills = info.OccupyProgress;
                        // With the max equal to the value itself, this only raises values below 1
                        // to 1 (0 becomes 1); larger values pass through unchanged.
                        _benFangOccupyMills = Mathf.Clamp(_benFangOccupyMills, 1, _benFangOccupyMills);

                        // With a win time of 10000 and a progress of 2590, this is 0.259. The int
                        // cast truncates, so both labels read 25%.
                        float greenBright = (float)_benFangOccupyMills / _battleFlagWinMills;
                        _pbGreen.value = greenBright;
                        _pbGreenValue.text = ((int)(greenBright * 100)).ToString() + "%";
                        _pbGreenCenter.value = greenBright;
                        _lblGreenCenterValue.text = Extensions.Translate("WoFangZhanLing") + ":" + ((int)(greenBright * 100)).ToString() + "%";

                        // Marks the own side as capturing, so UpdateGameRemainTime animates from
                        // this snapshot. The receive time comes from the same server clock as the
                        // success time.
                        _isOccZhongYangBenFang = true;

                        _benFangReceiveOccupyTime = GameSystem.Instance.SyncTimeManager.ServerTimeNow;
                        break;
                    case OccupyState.PauseOccupy:
                        // Pausing hides the center bar but leaves the side bar at its last value.
                        _isOccZhongYangBenFang = false;
                        _pbGreenCenter.gameObject.SetActive(false);
                        break;
                    case OccupyState.OccupySuccess:
                        _isOccZhongYangBenFang = false;
                        // Success pins the side bar to full, whatever the last interpolated value
                        // was.
                        _pbGreen.value = 1;
                        _pbGreenValue.text = "100%";
                        _pbGreenCenter.gameObject.SetActive(false); 
                        break;
                }
            }
            else
            {
                switch (info.State)
                {
                    case OccupyState.BeginOccupy:
                        _pbRedCenter.gameObject.SetActive(true);

                        //将占领成功的时间记录下来
                        _dtDiFangOccupyEndTime = info.OccupySucessTime;

                        //将敌方旗的占领毫秒数记录下来
                        _diFangOccupyMills = info.OccupyProgress;
                        _diFangOccupyMills = Mathf.Clamp(_diFangOccupyMills, 1, _diFangOccupyMills);

                        float redBright = (float)_diFangOccupyMills / _battleFlagWinMills;
                        _pbRed.value = redBright;
                        _pbRedValue.text = ((int)(redBright * 100)).ToString() + "%";
                        _pbRedCenter.value = redBright;
                        _lblRedCenterValue.text = Extensions.Translate("DiFangZhanLing") + ":" + ((int)(redBright * 100)).ToString() + "%";

                        _isOccZhongYangDiFang = true;

                        _diFangReceiveOccupyTime = GameSystem.Instance.SyncTimeManager.ServerTimeNow;
                        break;
                    case OccupyState.PauseOccupy:
                        _isOccZhongYangDiFang = false;
                        _pbRedCenter.gameObject.SetActive(false);
                        break;
                    case OccupyState.OccupySuccess:
                        _isOccZhongYangDiFang = false;
                        _pbRed.value = 1;
                        _pbRedValue.text = "100%";
                        _pbRedCenter.gameObject.SetActive(false);
                        break;
                }
            }
        } //end foreach


        // Audio follows the combined state after all entries: it plays while either side is
        // capturing and stops once neither is.
        if (_isOccZhongYangBenFang || _isOccZhongYangDiFang)
        {
            playOccupyAudio();
        }

        else
        {
            StopOccupyAudio();
        }
    }



    /// <summary>
    /// Extends the base countdown with client-side prediction. Each capturing side's bar moves
    /// linearly from its snapshot fraction to 1 as server time runs from the receive time to the
    /// success time.
    /// </summary>
    public override void UpdateGameRemainTime()
    {
        base.UpdateGameRemainTime();

        if (_isOccZhongYangBenFang)
        {
            //本方已经占领的百分比
            float pencentOfOccupied = _benFangOccupyMills / _battleFlagWinMills;
            double receivedToNowMills = (GameSystem.Instance.SyncTimeManager.ServerTimeNow - _benFangReceiveOccupyTime).TotalMilliseconds;
            double recvToEndMills = (_dtBenFangOccupyEndTime - _benFangReceiveOccupyTime).TotalMilliseconds;
            // Example: with a win time of 10000 and a progress of 4000, pencentOfOccupied is 0.4.
            // With 3000 of 6000 remaining milliseconds elapsed, curPos = 0.4 + 0.5 * 0.6 = 0.7,
            // shown as 70%.
            double curPos = pencentOfOccupied + (receivedToNowMills / recvToEndMills) * (1 - pencentOfOccupied);
            curPos = clamp(curPos, 0, 1);
            float curPosFloat = (float)curPos;


            double per = curPos * 100;
            // Truncated to a whole percent. The widgets are rewritten only when that integer
            // changes, so ticks within the same percent skip the label updates.
            per = (int)clamp(per, 0, 100);
            if (_benfangLastOccPercentTextValue != per)
            {
                _pbGreenCenter.value = curPosFloat;
                _pbGreen.value = curPosFloat;
                _pbGreenValue.text = per + "%";
                _lblGreenCenterValue.text = Extensions.Translate("WoFangZhanLing") + ":" + per + "%";

                _benfangLastOccPercentTextValue = per;
            }
        }


        if (_isOccZhongYangDiFang)
        {
            // Same prediction as the own-team block, applied to the enemy side's snapshot.
            float pencentOfOccupied = _diFangOccupyMills / _battleFlagWinMills;
            double receivedToNowMills = (GameSystem.Instance.SyncTimeManager.ServerTimeNow - _diFangReceiveOccupyTime).TotalMilliseconds;
            double recvToEndMills = (_dtDiFangOccupyEndTime - _diFangReceiveOccupyTime).TotalMilliseconds;
            double curPos = pencentOfOccupied + (receivedToNowMills / recvToEndMills) * (1 - pencentOfOccupied);
            curPos = clamp(curPos, 0, 1);
            float curPosFloat = (float)curPos;

            double per = curPos * 100;
            per = (int)clamp(per, 0, 100);
            if (_difangLastOccPercentTextValue != per)
            {
                _pbRed.value = curPosFloat;
                _pbRedCenter.value = curPosFloat;
                _pbRedValue.text = per + "%";
                _lblRedCenterValue.text = Extensions.Translate("DiFangZhanLing") + ":" + per + "%";

                _difangLastOccPercentTextValue = per;
            }
        }
    }

    /// <summary>
    /// Bounds the value to [min, max] and returns values inside the range unchanged; for example,
    /// clamp(1.2, 0, 1) returns 1.
    /// </summary>
    private double clamp(double value, double min, double max)
    {
        double result = value;

        if(value < min)
        {
            result = min;
        }

        if(value > max)
        {
            result = max;
        }

        return result;
    }

    /// <summary>
    /// Set only in the Play callback. While true, playOccupyAudio starts no new sound.
    /// </summary>
    private bool _isOccAudioPlaying = false;
    AudioSource _OccupationAudio;
    /// <summary>
    /// 播放占领音效
    /// </summary>
    void playOccupyAudio()
    {
        // Sound is handled only when SoundValue is exactly 1; any other setting makes this method
        // do nothing.
        if (GameSystem.Instance.UserSettingManager.UserSettingInfo.SoundValue != 1) return;
        if (!_isOccAudioPlaying)
        {
            if (_isOccZhongYangBenFang || _isOccZhongYangDiFang)
            {
                // The callback rechecks the occupy flags in case capture stopped before it is
                // invoked. Only then does it keep the source, for StopOccupyAudio.
                GameSystem.Instance.SoundManager.Play(SoundManager.SoundMode.OccupationFlag, null, Vector3.zero, true, (audioSrc) =>
                {
                    if (_isOccZhongYangBenFang || _isOccZhongYangDiFang)
                    {
                        _isOccAudioPlaying = true;
                        _OccupationAudio = audioSrc;
                    }
                });
            }
        }
    }

    /// <summary>
    /// Mutes the kept source rather than stopping it, and clears the playing flag so the next
    /// capture start calls Play again.
    /// </summary>
    public void StopOccupyAudio()
    {
        if (GameSystem.Instance.UserSettingManager.UserSettingInfo.SoundValue != 1) return;
        _isOccAudioPlaying = false;
        // Unity's null check also fails for a destroyed source, so a source that has already been
        // removed is left alone.
        if (_OccupationAudio && _OccupationAudio.gameObject)
        {
            _OccupationAudio.mute = true;
        }
    }
}
