/*
 * Buff icon entry that holds a buff id and a sprite name; Start only caches the object's UISprite.
 */
using UnityEngine;

public class BloodBarBuffItem : MonoBehaviour {

    private UISprite _buffSprite;

    void Start()
    {
        _buffSprite = transform.GetComponent<UISprite>();
    }

    public int BuffId
    {
        get;
        set;
    }

    public string BuffSpriteName
    {
        get;
        set;
    }
}
