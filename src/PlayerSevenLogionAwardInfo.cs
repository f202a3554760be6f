/*
 * Holds the player's seven-day login state from two server replies and turns one day's template
 * row into award entries. OnReceiveSevenLoginAwardInfo sets the completion flag, the current award
 * ID and the claim flag. OnGetSevenLogionReward updates the flags after a claim, then shows that
 * day's awards, built by GetSevenLoginAwardInfo. Both replies fire OnReceiveComplete only when
 * result is 1, and only after the flags are set, so listeners read the new values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Net.Model;

//点击领取成功后调用
public class PlayerSevenLogionAwardInfo
{
    /// <summary>
    /// Raised after either server reply succeeds; a failed reply leaves it silent.
    /// </summary>
    public Action OnReceiveComplete;
    public PlayerSevenLogionAwardInfo() { }


    public bool IsPlayerCompleteSevenLogin { get; private set; }

    public bool IsPlayerReceiveCurAward { get; private set; }

    public int SevenLoginAwardID { get; private set; }


    //服务端发送完数据请求回调
    public void OnReceiveSevenLoginAwardInfo(int result,byte sevenLogin,int sevenAwardID,byte receiveState)
    {
        if(result == 1)
        {
            // The byte is inverted: sevenLogin 1 gives false, so the award ID and claim flag below
            // are read; any other value gives true and leaves both as they were.
            IsPlayerCompleteSevenLogin = !(sevenLogin == 1);
            if (!IsPlayerCompleteSevenLogin)
            {
                SevenLoginAwardID = sevenAwardID;
                // Also inverted: receiveState 1 gives false, any other value gives true.
                IsPlayerReceiveCurAward = !(receiveState == 1);
            }
            if(OnReceiveComplete != null)
            {
                OnReceiveComplete();
            }
        }
    }

    /// <summary>
    /// 获取七日登录对应的奖励列表
    /// </summary>
    /// <param name="sevenLoginID">第几天</param>
    /// <returns></returns>
    public List<AwardsInfo> GetSevenLoginAwardInfo(int sevenLoginID)
    {
        
        List<AwardsInfo> awardInfoList = new List<AwardsInfo>();
        
        // sevenLoginID is matched against the template id; when no row matches, an empty list is
        // returned.
        t_seven_login_templete sevenLoginInfo =  GameSystem.Instance.ResourseManager.BaseData.t_seven_login_templete_List.Find( p => p.id == sevenLoginID);

        if (sevenLoginInfo != null)
        {
            if(!String.IsNullOrEmpty(sevenLoginInfo.prop_rewards))
            {
                // Each reward string has the form "id,count|id,count"; for example "3,100|4,20"
                // gives two entries, TypeID 3 with Number 100 and TypeID 4 with Number 20.
                string[] propsInfoArr = sevenLoginInfo.prop_rewards.Split('|');
                for (int i = 0; i < propsInfoArr.Length; i++)
                {
                    string[] arr = propsInfoArr[i].Split(',');
                    AwardsInfo tempInfo = new AwardsInfo();
                    tempInfo.AwardType = AwardType.Property;
                    tempInfo.TypeID = int.Parse(arr[0]);
                    tempInfo.Number = int.Parse(arr[1]);
                    awardInfoList.Add(tempInfo);
                }
            }

            // Items are appended after properties, and chips after items, so the list keeps that
            // order.
            if (!String.IsNullOrEmpty(sevenLoginInfo.item_rewards))
            {
                string[] itemInfoArr = sevenLoginInfo.item_rewards.Split('|');
                for (int i = 0; i < itemInfoArr.Length; i++)
                {
                    string[] arr = itemInfoArr[i].Split(',');
                    AwardsInfo tempInfo = new AwardsInfo();
                    tempInfo.AwardType = AwardType.DaoJv;
                    tempInfo.TypeID = int.Parse(arr[0]);
                    tempInfo.Number = int.Parse(arr[1]);
                    awardInfoList.Add(tempInfo);
                }
            }

            if (!String.IsNullOrEmpty(sevenLoginInfo.chip_rewards))
            {
                string[] chipInfoArr = sevenLoginInfo.chip_rewards.Split('|');
                for (int i = 0; i < chipInfoArr.Length; i++)
                {
                    string[] arr = chipInfoArr[i].Split(',');
                    AwardsInfo tempInfo = new AwardsInfo();
                    tempInfo.AwardType = AwardType.Chip;
                    tempInfo.TypeID = int.Parse(arr[0]);
                    tempInfo.Number = int.Parse(arr[1]);
                    awardInfoList.Add(tempInfo);
                }
            }
        }

        return awardInfoList;
    }

    public void OnGetSevenLogionReward(int result,byte receiveAllArard,int arardID)
    {
        // The loading indicator is closed before the result is checked, so a failed claim also
        // clears it.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SevenLoginAwardController.WaitLoadingTask.EndLoading();
        if (result == 1)
        {
            // receiveAllArard 1 keeps the completion flag false; the current day is marked claimed
            // in either case.
            IsPlayerCompleteSevenLogin = !(receiveAllArard == 1);
            IsPlayerReceiveCurAward = true;
            if (OnReceiveComplete != null)
            {
                OnReceiveComplete();
            }

            // arardID picks the template row whose rewards are shown in the awards window.
            List<AwardsInfo> awardsInfoList = GetSevenLoginAwardInfo(arardID);
            GameSystem.Instance.UIController.LobbyController.MainMenuController.AwardsWindowLobbyController.ShowAwards(awardsInfoList, "get_reward".Translate(),null);
        }
    }
}
