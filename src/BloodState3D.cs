/*
 * Draws the same kind of per-player health bar in world space instead of on the HUD. Init fills
 * the labels and colours exactly as the screen version does, then parents the bar to the tank mesh
 * transform so it moves with the tank. UpdateBlood turns the bar to the scene camera's rotation
 * and scales it with camera distance and field of view, so its on-screen size stays about the
 * same. The UIPanel property must be assigned before UpdateBlood runs, since that method writes
 * the panel depth.
 */
using UnityEngine;

public class BloodState3D : MonoBehaviour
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
	/// <summary>
	/// Starts true here, but like the screen version it only takes effect through
	/// SetBloodBarVissible or UpdateSpectatorInfo.
	/// </summary>
	bool _isBloodVissbile = true;
    /// <summary>
    /// Set from outside through the UIPanel property; UpdateBlood reads it without a null check.
    /// </summary>
    UIPanel _uiPanel;

    public UserBattleBaseInfo Player
    {
        get { return _player; }
        set { _player = value; }
    }
	
    /// <summary>
    /// Preconditions: Player is set, and its TransformTankMeshRender has a SkinnedMeshRenderer,
    /// because this transform is reparented under it.
    /// </summary>
    public void Init()
    {
        _slider = transform.GetComponent<UISlider>();

        _transBloodInfo = transform.Find("BloodInfo");

        _lblUserName = transform.Find("BloodInfo/LabelPlayerName").GetComponent<UILabel>();
        _lblLegionName = transform.Find("BloodInfo/LabelJunTuanName").GetComponent<UILabel>();
        _lblPlatName = transform.Find("BloodInfo/LabelPlayerName/LabelPlatform").GetComponent<UILabel>();
        _spriteNationalFlag = transform.Find("BloodInfo/LabelPlayerName/spNationalFlag").GetComponent<UISprite>();
        _spriteBlood = transform.Find("BloodInfo/SpriteBlood").GetComponent<UISprite>();

        _spriteBloodBG = transform.GetComponent<UISprite>();

        _spriteSkull = transform.Find("BloodInfo/SpriteSkull").GetComponent<UISprite>();
        _transHuaman = _spriteSkull.transform;

        _textureExploitDuanIcon = transform.Find("BloodInfo/SpriteJunxiantubiao").GetComponent<UITexture>();
        _textureExploitLevelIcon = _textureExploitDuanIcon.transform.Find("Bg").GetComponent<UITexture>();
        _textureExploitLevelIcon.gameObject.SetActive(true);
        _textureExploitDuanIcon.gameObject.SetActive(false);

        _lblBloodValue = transform.Find("BloodInfo/SpriteBlood/LabelBloodValue").GetComponent<UILabel>();
        _lblUserName.text = Player.FighterStatus.GetUserNickName();
        _lblLegionName.text = string.Empty;

        if (!string.IsNullOrEmpty(Player.FighterStatus.PlatformName))
        {
            _lblPlatName.text = string.Format("[{0}]", Player.FighterStatus.PlatformName);
        }
        else
        {
            _lblPlatName.text = string.Empty;
        }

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
        // Uses a smaller margin than the screen version. For example, bounds height 2 at scale 1
        // gives 3.5 units.
        float i_tankHeight = i_skin.bounds.size.y * i_skin.transform.localScale.y + 1.5f;
        updatePlayerLegionName();
        UpdateSpriteSkull();

        // Reparenting comes after the widget setup; the offset, scale and rotation below are then
        // local to the tank mesh transform.
        transform.parent = Player.TransformTankMeshRender;
        transform.localPosition = new Vector3(0, i_tankHeight, 0);
        // This 0.1 scale only holds until the first UpdateBlood replaces it with a distance-based
        // scale.
        transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        transform.localEulerAngles = Vector3.zero;
    }

    public UIPanel UIPanel
    {
        get { return _uiPanel; }
        set { _uiPanel = value; }
    }

    public void UpdateBlood(int depth)
    {
        // This uses the battle scene camera, whereas the screen version projects through the
        // controlled camera.
        Camera curCamera = GameSystem.Instance.CurGameLevelInfo.GetCurrentBattleSceneCam();
        if (curCamera)
        {
            Vector3 pos = curCamera.transform.position;
            // Only the camera's height is replaced, so the distance below ignores the vertical gap
            // between camera and bar.
            pos.y = this.transform.position.y;
            // Copies the camera rotation so the bar faces the same way as the camera.
            // Quaternion.Euler(Vector3.back) adds a turn of -1 degree about the local Z axis.
            Quaternion _newRotation = curCamera.transform.rotation * Quaternion.Euler(Vector3.back);
            transform.rotation = _newRotation;
  
            float distance  = Vector3.Distance(transform.position,pos);
            float m_cameraFOV = (curCamera.fieldOfView / 2) * Mathf.Deg2Rad;
            // This is half the frustum height at that distance. For example, FOV 60 and distance
            // 50 give tan(30°) * 50 ≈ 28.9, and the next line turns that into a scale of about
            // 0.058.
            float height = Mathf.Tan(m_cameraFOV) * distance;

            float scale = height / 5 * 0.01f;
            // Being a local scale, it is multiplied by the tank mesh transform's own scale.
            transform.localScale = new Vector3(scale,scale,scale);
            // Draw order comes from the panel depth here, not from the per-widget depths the
            // screen version sets.
            this.UIPanel.depth = depth;
        }
    }
	
    
	//功能：设置成员喊战斗界面名字前面的平台名显示规则
	private void SetPlatformVisualble(GameObject platformName,UserBattleBaseInfo playerInfo)
	{
			// The local player's matched entry decides the rule, so its UserID must be present in
			// TeamMatchedUserItemList.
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
        // Same skull rules as the screen version, but the legion offset is local y 75.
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
                        _spriteSkull.transform.localPosition = new Vector3(0, 75, 0);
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
                if (GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.LastKiller == Player)
                {
                    _spriteSkull.gameObject.SetActive(true);
                    if (Player.FighterStatus.IsJoinLeigon())
                    {
                        _spriteSkull.transform.localPosition = new Vector3(0, 75, 0);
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

    //更新HP
    public void UpdateHP(float curHP)
    {

        // For example, curHP 300 with HPMax 1200 gives a fill of 0.25 and the text "300/1200".
        _slider.value = curHP / Player.FighterStatus.UserPropsInfo.HPMax;
        _lblBloodValue.text = string.Format("{0}/{1}", curHP, Player.FighterStatus.UserPropsInfo.HPMax);
    }

    public void SetBloodBarVissible(bool isVisible)
    {
        this._isBloodVissbile = isVisible;
        updateBloodBarVissible();
    }

    private void updateBloodBarVissible()
    {
        // A spectated user's bar stays hidden whatever the stored flag says.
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
        updateBloodBarVissible();
    }

}
