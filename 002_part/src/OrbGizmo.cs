/*
 * Empty component with no fields or methods; attaching it adds no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbGizmo : MonoBehaviour {
}
