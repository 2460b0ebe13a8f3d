/*
 * Drives one weapon slot in a UI list. SetOnClick stores a callback that receives this slot's ID.
 * SetParent attaches the slot with unit scale and zero offset. SetLock and SetUnLock switch
 * between a greyed, unclickable state showing the unlock level and a normal, clickable one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIWeaponItem : MonoBehaviour{
    public int ID = 0;
    public Button btnClick;
    public Text TxtContent;
    public Image[] imgWeapons;

    Action<int> _callback;

    public void SetOnClick(Action<int> callback)
    {
        _callback = callback;

        // Each call adds one more listener, and every listener calls whichever callback was stored
        // last.
        btnClick.onClick.AddListener(OnCallback);
    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
    }

    void OnCallback()
    {
        _callback(ID);
    }
    
    public void SetLock(Sprite sprite, int lockLevel)
    {
        // A new material built from the UIGray shader is created on each call and shared by all
        // weapon images in this slot.
        Material material = new Material(Shader.Find("FenviLio/UIGray"));
        material.name = "UIGray";

        for (int i = 0; i < imgWeapons.Length; i++)
        {
            imgWeapons[i].material = material;
        }
        btnClick.image.sprite = sprite;
        // Disabling the Button component stops clicks, so the ID callback cannot fire while the
        // slot is locked.
        btnClick.enabled = false;

        TxtContent.text = string.Format("Level {0}", lockLevel);
    }

    public void SetUnLock(Sprite sprite)
    {
        for (int i=0; i < imgWeapons.Length; i++)
        {
            // A null material returns each image to Unity's default UI material, undoing the grey.
            imgWeapons[i].material = null;
        }
        btnClick.image.sprite = sprite;
        btnClick.enabled = true;

        TxtContent.text = string.Empty;
    }

    public void SetIcon(Sprite sprite)
    {
        for (int i = 0; i < imgWeapons.Length; i++)
        {
            imgWeapons[i].sprite = sprite;
            imgWeapons[i].SetNativeSize();
        }
    }
}
