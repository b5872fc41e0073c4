/*
 * Holds static screen rectangles for on-screen controls, each given as x, y, width, height, and
 * turns off GUILayout for its own component.
 */
using System;
using UnityEngine;

[Serializable]
public class Gui : MonoBehaviour
{
    /// <summary>
    /// The stick area covers the 3 by 3 grid of 50-pixel cells used by the eight direction rects,
    /// with columns at x 1, 61 and 121 (10-pixel gaps) and rows at y 170, 220 and 270.
    /// </summary>
    [NonSerialized]
    public static Rect controlsStickRect = new Rect(1, 170, 170, 150);
    [NonSerialized]
    public static Rect controlsJumpRect = new Rect(350, 250, 50, 50);
    [NonSerialized]
    public static Rect controlsAttackRect = new Rect(420, 250, 50, 50);
    [NonSerialized]
    public static Rect controlsLeftRect = new Rect(1, 220, 50, 50);
    [NonSerialized]
    public static Rect controlsRightRect = new Rect(121, 220, 50, 50);
    [NonSerialized]
    public static Rect controlsUpRect = new Rect(61, 170, 50, 50);
    [NonSerialized]
    public static Rect controlsUpLeftRect = new Rect(1, 170, 50, 50);
    [NonSerialized]
    public static Rect controlsUpRightRect = new Rect(121, 170, 50, 50);
    [NonSerialized]
    public static Rect controlsDownRect = new Rect(61, 270, 50, 50);
    [NonSerialized]
    public static Rect controlsDownLeftRect = new Rect(1, 270, 50, 50);
    [NonSerialized]
    public static Rect controlsDownRightRect = new Rect(121, 270, 50, 50);

    public virtual void Update()
    {
    }

    public virtual void Awake()
    {
        // Skips the GUILayout pass for this component's OnGUI calls.
        useGUILayout = false;
    }
}
