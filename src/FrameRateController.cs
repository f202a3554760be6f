/*
 * Decides whether to suggest a lower graphics quality. CheckIsShowTipsToReduceGameQuality first
 * requires one of the higher quality levels and fewer shown tips than the MaxTipsCount parameter.
 * If both hold, it starts a coroutine on GameBaseController that samples FPS at a configured
 * interval. The stored callback gets true after three low samples while battle is still running.
 * If the first check fails, the callback gets false at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FrameRateController
{

    #region ***On
    public int MinFPSToReduceQuality = 0;
    public int TimeIntervalToCheckFPS = 0;
    /// <summary>
    /// 低帧率次数
    /// </summary>
    public int LowFrameNum = 0;
    public int MaxTipsCount = 0;
    Action<bool> checkComplete;
    #endregion

     #region ***Main
    public void Init()
    {
        // Caps the frame rate at 45 frames per second.
        Application.targetFrameRate = 45;
    }
    public void Reset()
    {

    }
    public void OnUpdate()
    {
     
    }
    public void CheckIsShowTipsToReduceGameQuality(Action<bool> checkComplete)
    {

        // Kept in a field because the coroutine calls it later. A second call before the first
        // finishes replaces it.
        this.checkComplete = checkComplete;

        checkIsCanShowTipsToReduceGameQuality(isCanShowTips =>
        {
            if (isCanShowTips)
            {
                GameSystem.Instance.GameBaseController.StartCoroutine(beginCheckFPS());
            }
            else
            {
                this.checkComplete(false);
            }
        });
    }

    private void checkIsCanShowTipsToReduceGameQuality(Action<bool> onComplete)
    {
        bool result = false;

        //获取是否已经显示过此提示框N次，大于这个N次则不显示
        GameQualityLevel levelType = (GameQualityLevel)QualitySettings.GetQualityLevel();//获取画面质量等级
        switch (levelType)
        {
            // The _Fastest and Fast levels leave result false, so no tip is offered at those
            // levels.
            case GameQualityLevel._Fastest:
                break;
            case GameQualityLevel.Fast:
                break;
            case GameQualityLevel._Simple:
            case GameQualityLevel.Good:
            case GameQualityLevel._Beautiful:
            case GameQualityLevel.Fantastic:
                MaxTipsCount = GameSystem.Instance.ResourseManager.GetGameParamIntValue("MaxTipsCount");
                if (GameSystem.Instance.UserSettingManager.UserSettingInfo.TipsCountToReduceQuality < MaxTipsCount)
                {
                    result = true;
                }
                break;
            default:
                break;
        }

        onComplete(result);
    }

    private System.Collections.IEnumerator beginCheckFPS()
    {
        LowFrameNum = 0;
        MinFPSToReduceQuality = GameSystem.Instance.ResourseManager.GetGameParamIntValue("MinFPSToReduceQuality");
        TimeIntervalToCheckFPS = GameSystem.Instance.ResourseManager.GetGameParamIntValue("TimeIntervalToCheckFPS");
        //根据帧率 来判断是否弹窗
        while (LowFrameNum < 3)
        {

            float curFPS = GameSystem.Instance.GameBaseController.GetCurGameFPS();

            // Low samples need not be consecutive. With a threshold of 20, readings of 18, 30, 19
            // and 17 end the loop on the fourth sample.
            if (curFPS <= MinFPSToReduceQuality)
            {
                LowFrameNum = LowFrameNum + 1;
            }
            if (LowFrameNum == 3)
            {
                break;
            }

            //战斗结束后不再检查
            if (GameSystem.Instance.CurrentGameState != GameState.Battle)
            {
                // Leaving battle ends the coroutine without calling checkComplete, so the caller
                // gets no answer at all.
                yield break;
            }


            yield return new WaitForSeconds(TimeIntervalToCheckFPS);
        }

        // Even after three low samples, true is reported only if the game is still in battle.
        if (GameSystem.Instance.CurrentGameState == GameState.Battle)
        {
            checkComplete(true);
        }
    }
    #endregion
}
