/*
 * Animates a scrolling flow-light on a tank's materials. InitTech starts loading a flow texture
 * and a mask for the skin template whose id equals TechID, then collects the tank's materials.
 * Each UpdateTech moves the flow texture's horizontal offset from 1 down past 0 and then wraps it.
 * The loads may finish before or after the materials are collected, so both init and the load
 * callbacks assign the textures.
 */
using Net.Model;
using System.Collections.Generic;
using UnityEngine;

public class AccelerateTechnical : TechnologyBaseInfo
{

    #region Field
    Texture2D _flowTexture;
    Texture2D _flowMask;
    List<Material> _flowMatList = new List<Material>();
    public float _scrollSpeed = 0.4f;

    //当前偏移值
    float _currentOffset = 1.0f;
    #endregion
    #region Main
    public override void UpdateTech()
    {
        updateFlowTech();

        base.UpdateTech();
    }

    public override void InitTech()
    {
        // Loading starts before init collects materials. A callback that finishes at once sees the
        // still-empty list, and init then applies whatever textures are already set.
        initFlowTexture();
        //遍历所有TANK的所有材质，加载流光贴图
        init(PlayerTank);
        base.InitTech();
    }

    void updateFlowTech()
    {
        // Resets to 1 only on the frame after the offset has gone below zero. At the default speed
        // of 0.4, one sweep from 1 to below 0 takes about 2.5 seconds.
        if (_currentOffset < 0)
        {
            _currentOffset = 1;
        }
        else
        {
            _currentOffset -= Time.deltaTime * _scrollSpeed;
        }
        for (int i = 0; i < _flowMatList.Count; i++)
        {
            Material mat = _flowMatList[i];
            mat.SetTextureOffset("_FlowLightting", new Vector2(_currentOffset, 0));
        }
    }

    /// <summary>
    /// The two textures are assigned only when their load callbacks run, so each callback also
    /// sets its texture on the materials that init has already listed.
    /// </summary>
    void initFlowTexture()
    {
        // Find returns null when no template has this id, and the next call would then fail on
        // skin.
        t_skin_templete skin = GameSystem.Instance.ResourseManager.BaseData.t_skin_templete_List.Find(p => p.id == this.TechID);

        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(
            skin.GetFlowLightResID(),
            null,
            (isSuc, obj) =>
            {
                _flowTexture = obj as Texture2D;
                _flowMatList.ForEach(mat => mat.SetTexture("_FlowLightting", _flowTexture));
            },
            true);

        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(
           skin.GetFlowLightMaskID(),
           null,
           (isSuc, obj) =>
           {
               _flowMask = obj as Texture2D;
               _flowMatList.ForEach(mat => mat.SetTexture("_LightMask", _flowMask));
           },
           true);

    }


    void init(Transform tankTrans)
    {
        List<Material> matList = TankBuilder.GetTankMatList(tankTrans);
        foreach (Material mat in matList)
        {
            mat.SetTexture("_FlowLightting", _flowTexture);
            mat.SetTexture("_LightMask", _flowMask);
        }
        // Replaces the list instead of appending to it, so only the materials of the last tank
        // passed in are animated and textured by later callbacks.
        _flowMatList = matList;
    }

    #endregion
}
