/*
 * Empty component whose RequireComponent attribute makes Unity add a ParticleEmitter to its
 * object.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent (typeof (ParticleEmitter))]
public class PickupManager : MonoBehaviour {
}
