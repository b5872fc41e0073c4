/*
 * Button component that caches its GUITexture and can take the Player-tagged object as its click
 * receiver. It tints itself to show locked, enabled and disabled states. Unlock must run before
 * Enable has any effect; Enable then resets isClicked and picks the lighter grey when enabled or
 * the darker grey when disabled.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonCallFunc : MonoBehaviour
{
    public bool isClicked;
    private GUITexture gui;
    private int count;
    private int i;
    public bool shouldRelease;
    public bool isClickReceiverPlayer;
    public GameObject clickReceiver;
    public string clickReceiverMethod;
    public bool isEnabled;
    public bool isUnlocked;
    public bool doNotChangeAlpha;

    public virtual void Start()
    {
        gui = (GUITexture)GetComponent(typeof(GUITexture));
        isClicked = false;
        if (isClickReceiverPlayer)
        {
            // Replaces any receiver set in the Inspector, and leaves it null if no object carries
            // the Player tag.
            clickReceiver = GameObject.FindWithTag("Player");
        }
    }

    public virtual void SetTexture(Texture2D t)
    {
        gui.texture = t;
    }

    public virtual void Unlock()
    {
        isUnlocked = true;
        // Unlocking gives the same mid-grey tint that Enable(true) applies.
        Color color = guiTexture.color;
        color.r = 0.49803922f;
        color.g = 0.49803922f;
        color.b = 0.49803922f;
        guiTexture.color = color;
    }

    public virtual void Enable(bool state)
    {
        // Before Unlock, calls change nothing: isEnabled, isClicked and the tint all stay as they
        // were.
        if (isUnlocked)
        {
            isEnabled = state;
            isClicked = false;
            Color color;
            if (isEnabled)
            {
                color = guiTexture.color;
                color.r = 0.49803922f;
                color.g = 0.49803922f;
                color.b = 0.49803922f;
                guiTexture.color = color;
            }
            else
            {
                color = guiTexture.color;
                color.r = 0.11764706f;
                color.g = 0.11764706f;
                color.b = 0.11764706f;
                guiTexture.color = color;
            }
        }
    }
}
