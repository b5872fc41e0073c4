/*
 * Component that caches its GameObject's GUITexture in Start and lets other code recolor or
 * retexture it.
 */
using System;
using UnityEngine;

[Serializable]
public class Button : MonoBehaviour
{
    public bool isClicked;
    private GUITexture gui;
    private int count;
    private int i;

    public virtual void Start()
    {
        gui = (GUITexture)GetComponent(typeof(GUITexture));
    }

    /// <summary>
    /// Changes only the RGB channels and keeps the texture's alpha; gui is null until Start has
    /// run.
    /// </summary>
    public virtual void SetColor(float r, float g, float b)
    {
        Color color = gui.color;
        color.r = r;
        color.g = g;
        color.b = b;
        gui.color = color;
    }

    public virtual void SetTexture(Texture2D t)
    {
        gui.texture = t;
    }
}
