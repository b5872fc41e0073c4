using System;
using UnityEngine;

// Part config
[Serializable]
public class LevelPieceConfig : MonoBehaviour {

}
