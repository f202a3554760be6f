/*
 * Draws a screen-space health bar for one battle participant on the battle HUD. Player must be set
 * before Init, because Init and every later update read Player.FighterStatus. Init finds the child
 * widgets by path, fills the name, platform and legion labels, colours the bar by team, measures
 * the tank mesh to get the anchor height, and places the bar unless a newbie guide or battle
 * teaching is running. UpdateBlood then projects the point above the tank from the battle camera
 * into the HUD camera and sets widget depths. UpdateHP, UpdateSpriteSkull and SetBloodBarVissible
 * refresh the fill, the skull marker and the visibility.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodState : MonoBehaviour
{
    UserBattleBaseInfo _player;
    UISlider _slider;
    UILabel _lblUserName;
    UILabel _lblPlatName;
    UILabel _lblLegionName;
    UISprite _spriteNationalFlag;

    UISprite _spriteBlood;
    UISprite _spriteBloodBG;
    UISprite _spriteSkull;
    UILabel _lblBloodValue;
    Transform _transHuaman;

    UITexture _textureExploitDuanIcon;
    UITexture _textureExploitLevelIcon;

    Transform _transBloodInfo;

    string _playerDefenseBossSpriteName = "BattleIconDefenseBoss";
	List<int> _buffList;
	/// <summary>
	/// Starts false, but Init never applies it, so the bar's shown state only follows this flag
	/// once SetBloodBarVissible or UpdateSpectatorInfo runs.
	/// </summary>
	bool _isBloodVissbile = false;

    /// <summary>
    /// Height of the bar anchor above the tank; Init replaces it with the mesh height plus 3.
    /// </summary>
    float _tankHeight = 8f;

    public UserBattleBaseInfo Player
    {
        get { return _player; }
        set { _player = value; }
    }
	
    /// <summary>
    /// Preconditions: Player is set, and Player.TransformTankMeshRender carries a
    /// SkinnedMeshRenderer, since the tank height is read from it below.
    /// </summary>
    public void Init()
    {
        _buffList = new List<int>();

        // Clears any offset, rotation or scale inherited from the prefab so that resetPosition,
        // which sets the world position directly, gives a predictable result.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        _slider = transform.GetComponent<UISlider>();

        _transBloodInfo = transform.Find("BloodInfo");

        _lblUserName = transform.Find("BloodInfo/LabelPlayerName").GetComponent<UILabel>();
        _lblLegionName = transform.Find("BloodInfo/LabelJunTuanName").GetComponent<UILabel>();
        _lblPlatName = transform.Find("BloodInfo/LabelPlayerName/LabelPlatform").GetComponent<UILabel>();
        _spriteNationalFlag = transform.Find("BloodInfo/LabelPlayerName/spNationalFlag").GetComponent<UISprite>();
        _spriteBlood = transform.Find("BloodInfo/SpriteBlood").GetComponent<UISprite>();

        // The background is the UISprite on this root object, the same component that
        // updateBloodBarVissible enables and disables.
        _spriteBloodBG = transform.GetComponent<UISprite>();

        _spriteSkull = transform.Find("BloodInfo/SpriteSkull").GetComponent<UISprite>();
        _transHuaman = _spriteSkull.transform;

        _textureExploitDuanIcon = transform.Find("BloodInfo/SpriteJunxiantubiao").GetComponent<UITexture>();
        _textureExploitLevelIcon = _textureExploitDuanIcon.transform.Find("Bg").GetComponent<UITexture>();
        // Bg is a child of the SpriteJunxiantubiao texture, so deactivating the parent on the next
        // line hides both; the child keeps its own active flag, so activating the parent later
        // shows it again.
        _textureExploitLevelIcon.gameObject.SetActive(true);
        _textureExploitDuanIcon.gameObject.SetActive(false);

        _lblBloodValue = transform.Find("BloodInfo/SpriteBlood/LabelBloodValue").GetComponent<UILabel>();
        _lblUserName.text = Player.FighterStatus.GetUserNickName();
        _lblLegionName.text = string.Empty;
		// A platform name such as "abc" is shown as "[abc]"; an empty or null name leaves the
		// label text empty.
		if(!string.IsNullOrEmpty(Player.FighterStatus.PlatformName))
		{
			 _lblPlatName.text = string.Format("[{0}]",Player.FighterStatus.PlatformName);
		}
		else
		{	
											
			_lblPlatName.text = string.Empty;
		}
		
		// Whether the label is shown is decided separately from its text, so a filled label can
		// still be hidden.
		SetPlatformVisualble(_lblPlatName.gameObject, Player);

        UpdateHP(Player.FighterStatus.UserPropsInfo.CurrentHP);

        bool isFriendSolider = Player.FighterStatus.IsSameTeam();
        if (isFriendSolider)
        {
            _lblUserName.color = Color.green;
            _lblPlatName.color = Color.green;
            _spriteBlood.spriteName = "BattleOtherBloodGreen";
            _spriteBloodBG.spriteName = "BattleOtherBloodGreenBg";
        }
        else
        {
            _lblUserName.color = Color.red;
            _lblPlatName.color = Color.red;
            _spriteBlood.spriteName = "BattleOtherBloodRed";
            _spriteBloodBG.spriteName = "BattleOtherBloodRedBg";
        }
		
		
		
        SkinnedMeshRenderer i_skin = Player.TransformTankMeshRender.GetComponent<SkinnedMeshRenderer>();
        // For example, bounds height 2 with a local Y scale of 1.5 gives 2 * 1.5 + 3 = 6 world
        // units above the rigidbody.
        _tankHeight = i_skin.bounds.size.y * i_skin.transform.localScale.y + 3f;

        //有新手系统的时候，不需要重新设置初始位置
        if (!GameSystem.Instance.NewbieGuideManager.IsNewbieGuide && !GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching)
        {
            // Depth 0 here puts the background at -1 and the level icon at 3 until UpdateBlood
            // supplies a real depth.
            resetPosition(0);
        }
        updatePlayerLegionName();
        UpdateSpriteSkull();

    }
	
	//功能：设置成员喊战斗界面名字前面的平台名显示规则
	private void SetPlatformVisualble(GameObject platformName,UserBattleBaseInfo playerInfo)
	{
			// The platform rule comes from the local player's own matched entry, not from the
			// player this bar shows, so the local player's UserID must be in
			// TeamMatchedUserItemList; Find's result is used without a check. A flag of 1 shows
			// the label, and only for Actor players.
			TeamMatchedUserItem teamMember = GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList.Find(p => p.UserID == GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserID);
			if(teamMember.IsShowPlatformName  == 1)
	  	    {			
				if(playerInfo.FighterStatus.PlayerType == PlayerType.Actor)
				{
					platformName.SetActive(true);
				}
				else
				{
					platformName.SetActive(false);
				}
			}
			else
			{
				platformName.SetActive(false);
			}	
	}
    

    private void updatePlayerLegionName()
    {

        // Hiding the label when there is no legion keeps the empty text set by Init from taking up
        // space.
        if (Player.FighterStatus.IsJoinLeigon())
        {
            _lblLegionName.transform.gameObject.SetActive(true);
            _lblLegionName.text = Player.FighterStatus.LegionName;
        }
        else
        {
            _lblLegionName.transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新骷髅头显示
    /// </summary>
    public void UpdateSpriteSkull()
    {
        // In GuardGlory mode the skull marks MonsterBoss players with the defense boss sprite. In
        // other modes it marks whoever last killed the local player and leaves the sprite name
        // unchanged. Without a current player battle controller, it is hidden in both modes.
        if (GameSystem.Instance.CurGameLevelInfo.MatchMode == MatchMode.GuardGlory)
        {
            if (GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController)
            {
                if (Player.PlayerType == PlayerType.MonsterBoss)
                {
                    _spriteSkull.gameObject.SetActive(true);
                    _spriteSkull.spriteName = _playerDefenseBossSpriteName;
                    if (Player.FighterStatus.IsJoinLeigon())
                    {
                        // The skull is moved to local y 83 only when a legion line is shown.
                        // Nothing here moves it back, so it stays there.
                        _spriteSkull.transform.localPosition = new Vector3(0, 83, 0);
                    }
                }
                else
                {
                    _spriteSkull.gameObject.SetActive(false);
                }
            }
            else
            {
                _spriteSkull.gameObject.SetActive(false);
            }
        }
        else
        {
            if (GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController)
            {
                // This is a reference comparison, so it only matches the exact UserBattleBaseInfo
                // that FighterStatus recorded as LastKiller.
                if (GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.LastKiller == Player)
                {
                    _spriteSkull.gameObject.SetActive(true);
                    if (Player.FighterStatus.IsJoinLeigon())
                    {
                        _spriteSkull.transform.localPosition = new Vector3(0, 83, 0);
                    }
                }
                else
                {
                    _spriteSkull.gameObject.SetActive(false);
                }
            }
            else
            {
                _spriteSkull.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Outside the Battle state the bar keeps its last position and depths.
    /// </summary>
    public void UpdateBlood(int depth)
    {
        if (GameSystem.Instance.CurrentGameState == GameState.Battle)
        {
            resetPosition(depth);
        }
    }

    ///重新设置血条的位置
    private void resetPosition(int depth)
    {
        //如果控制对象不为空的时候, 才能转换坐标
        if (Player.UserRigidbody.gameObject != null)
        {
            Camera curCamera = GameSystem.Instance.CurGameLevelInfo.GetCurrentBattleControledCam();
            if (curCamera)
            {
                Vector3 _camForward = curCamera.transform.forward;

                // A positive dot product means the tank lies in front of the camera.
                // WorldToScreenPoint would mirror points behind the camera onto the screen, so
                // those bars are parked far outside the view instead.
                if (Vector3.Dot(_camForward, (Player.UserRigidbody.gameObject.transform.position - curCamera.transform.position).normalized) > 0)
                {
                    // The anchor is _tankHeight above the tank, wherever the ground under it lies.
                    Vector3 position = new Vector3(Player.UserRigidbody.transform.position.x, Player.UserRigidbody.transform.position.y + _tankHeight, Player.UserRigidbody.transform.position.z);
                    Vector3 posiotn2= curCamera.WorldToScreenPoint(position);
                    // The projected screen depth is dropped, so the HUD camera maps the pixel back
                    // at distance 0 from itself.
                    posiotn2 = new Vector3(posiotn2.x, posiotn2.y, 0);
                    Vector3 i_targetPos = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.CameraGameBattleHub.ScreenToWorldPoint(posiotn2);
                    transform.position = i_targetPos;
                }
                else
                {
                    transform.position = new Vector3(100000, 100000, 0);
                }

                // Depths are set even for parked bars. With depth 10: background 9, bar and name
                // and legion labels 10, HP text 11, skull and SpriteJunxiantubiao 12, Bg 13, so
                // the text and icons draw over the fill.
                _lblUserName.depth = depth;
                _lblBloodValue.depth = depth + 1;
                _lblLegionName.depth = depth;

                _spriteBlood.depth = depth;
                _spriteBloodBG.depth = depth - 1;

                _spriteSkull.depth = depth + 2;
                _textureExploitDuanIcon.depth = depth + 2;
                _textureExploitLevelIcon.depth = depth + 3;
            }
        }

    }

    //更新HP
    public void UpdateHP(float curHP)
    {

        // For example, curHP 750 with HPMax 1000 gives a fill of 0.75 and the text "750/1000".
        _slider.value = curHP / Player.FighterStatus.UserPropsInfo.HPMax;
        _lblBloodValue.text = string.Format("{0}/{1}", curHP,Player.FighterStatus.UserPropsInfo.HPMax);
    }

    public void SetBloodBarVissible(bool isVisible)
    {
        // The flag is stored before it is applied, so a later UpdateSpectatorInfo can restore the
        // requested state.
        this._isBloodVissbile = isVisible;
        updateBloodBarVissible();

    }

    private void updateBloodBarVissible()
    {
        // A spectated user's bar is hidden whatever the stored flag says; the flag itself is left
        // unchanged.
        if (GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectateUser(Player))
        {
            _transBloodInfo.gameObject.SetActive(false);
            this.GetComponent<UISprite>().enabled = false;
        }
        else
        {
            _transBloodInfo.gameObject.SetActive(this._isBloodVissbile);
            this.GetComponent<UISprite>().enabled = this._isBloodVissbile;
        }
    }

    public void UpdateSpectatorInfo()
    {
        // Re-applies the stored flag against the current spectate state without changing it.
        updateBloodBarVissible();
    }

 
}
