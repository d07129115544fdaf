/*
 * Carries the brake flag, true while a finger is on GUI_Attack.
 */
using UnityEngine;

[System.Serializable]
public class CameraRelativeControl : MonoBehaviour {
	public bool brakeFlg;
}
