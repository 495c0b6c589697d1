// Stand-in for the cross-promotion plugin's home screen area (a BoxCollider2D on its object takes taps).
using UnityEngine;

public class AppOfTheDay : MonoBehaviour { }
