/*
 * Carries the flag that is true while a finger is on GUI_Con.
 */
using UnityEngine;

[System.Serializable]
public class PosReset : MonoBehaviour {
	public bool touch;
}
