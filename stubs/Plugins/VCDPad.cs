// Stand-in for the Virtual Controls D-pad (VCDPadBase): direction flags that the host sets.
using System;
using UnityEngine;

public class VCDPadBase : MonoBehaviour
{
	public bool Left, Right, Up, Down;

	public static VCDPadBase GetInstance(string name) { return Array.Find(FindObjectsOfType<VCDPadBase>(), p => p.name == name); }
}
