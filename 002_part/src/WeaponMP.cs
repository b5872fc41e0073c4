/*
 * Empty MonoBehaviour with no fields or methods.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class WeaponMP : MonoBehaviour
{
}
