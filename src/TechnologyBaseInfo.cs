/*
 * Base component for devices mounted on a tank. It holds the device type, the TechID that selects
 * its skin template, the owner's battle info and the tank transform. It declares empty virtual
 * hooks for update, init, stop, death, other-player death, relive and preview. It also lazily
 * collects the materials of the skinned mesh renderers under the "Mesh" child.
 */
using Net.Model;
using System.Collections.Generic;
using UnityEngine;

public class TechnologyBaseInfo : MonoBehaviour
{

    #region Field

    public TechItemType TechnologyType;
    public int TechID;
   
    public UserBattleBaseInfo UserBattleBaseInfo;
    public Transform PlayerTank;

    #endregion

    #region Interface


    /// <summary>
    /// Cached after the first read, even if empty, so it is never rebuilt.
    /// </summary>
    List<Material> _tankMatList;
    /// <summary>
    /// 坦克机身材质球，需要在Start中调用才有效
    /// </summary>
    public List<Material> TankMatList
    {
        get
        {
            if (_tankMatList == null)
            {
                _tankMatList = new List<Material>();
                // Without a "Mesh" child the list stays empty, and that empty list is kept.
                if (TransformTankMeshRender)
                {
                    List<SkinnedMeshRenderer> meshList = new List<SkinnedMeshRenderer>();
                    var mesh = TransformTankMeshRender.GetComponent<SkinnedMeshRenderer>();
                    if (mesh)
                    {
                        // GetComponentsInChildren also returns the root's own renderer, so it is
                        // left out there and the root mesh's materials are added once.
                        meshList.Add(mesh);
                    }
                    var meshs = TransformTankMeshRender.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                    meshList.AddRange(System.Array.FindAll(meshs, p => p != mesh));
               
                    for (int i = 0; i < meshList.Count; i++)
                    {
                        // Renderer.materials hands back this renderer's own material instances, so
                        // later texture changes affect only this tank.
                        foreach (var item in meshList[i].materials)
                        {
                            _tankMatList.Add(item);
                        }
                    }
                }
            }
            return _tankMatList;
        }
    }


    Transform _transformTankMeshRender;
    public Transform TransformTankMeshRender
    {
        get
        {
            // Find runs again on each read while the child is missing, and is cached once found.
            if (_transformTankMeshRender == null)
            {
                _transformTankMeshRender = this.transform.Find("Mesh");
            }
            return _transformTankMeshRender;
        }

    }
    #endregion
     #region Method
    public t_skin_templete GetTechTemplate()
    {
        // Returns null when no template has this TechID.
        return GameSystem.Instance.ResourseManager.BaseData.t_skin_templete_List.Find(p => p.id == this.TechID);
    }

    protected virtual void Start()
    {

    }

    public virtual void UpdateTech()
    {

    }

    public virtual void InitTech()
    {

    }

    public virtual void StopAnimation()
    {

    }

    public virtual void OnDead()
    {

    }

    public virtual void OnOtherUserDead(long userID)
    {

    }
    public virtual void OnRelive()
    {

    }

    public virtual void PlayPreviewAnimation()
    {

    }


    #endregion
}
