// Stand-in for the Diffusion sharing SDK: an inert component; the game only removes it (ShareManager).
using UnityEngine;

public class Diffusion : MonoBehaviour { }
