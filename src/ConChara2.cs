/*
 * Handles the on-screen touch controls for a character. Each frame, every touch is raycast against
 * layer 10. A hit on the object named GUI_Con slides it sideways to the touch point, and a hit on
 * GUI_Attack sets brakeFlg on the Player's CameraRelativeControl. Start runs init first to find
 * both GUI objects and record their starting positions, then polls and puts them back whenever no
 * finger is down.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConChara2 : MonoBehaviour {

	public bool oneTopFlg;
	public Ray ray;
	public RaycastHit hit;
	public Vector3 touchPos; //現在のタッチ位置

	public GameObject GUI_CharaCon;
	public Vector3 GUI_CharaConPos;
	public GameObject GUI_CameraCon;
	public Vector3 GUI_CameraConPos;
	CameraRelativeControl cameraRelativeControl;
	public Transform cameraPivot;

	bool oneTapFlg;
	
	public bool loopFlg = true;
	public IEnumerator Start()
	{
		init();
		while(loopFlg)
		{
			if (Input.touchCount == 0) {
				oneTopFlg = false;
				cameraRelativeControl.brakeFlg =false;
				GUI_CharaCon.transform.position = GUI_CharaConPos;			
				GUI_CameraCon.transform.position = GUI_CameraConPos;		
			}
			// Polls about 33 times a second instead of every frame.
			yield return new WaitForSeconds(0.03f);
		}
		// Reached only once loopFlg becomes false, and it resets the character control alone.
		GUI_CharaCon.transform.position = GUI_CharaConPos;
	}

	//UPDATE
	public void Update () {

		// Escape is the Android back button, and it is honoured only while no finger is on the
		// screen.
		if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && Input.touchCount == 0) Application.LoadLevel("select");

		if (loopFlg) {
			if (Input.touchCount == 0) {
				ray = Camera.main.ScreenPointToRay(touchPos);	
			}

			for (int i = 0; i < Input.touchCount; i ++) {
				Touch touch = Input.GetTouch (i);

				// With several fingers down, the ray is rebuilt for each touch so that each touch
				// is tested on its own.
				if (Input.touchCount >= 1 && !oneTopFlg) {
					ray = Camera.main.ScreenPointToRay (touch.position);
				}
				
				// Only colliders on layer 10 count, and only within 100 units.
				int layerMask = 1 << 10;
				if (Physics.Raycast (ray, out hit, 100, layerMask)) {

					if (hit.transform.gameObject.name == "GUI_Con") {
						((PosReset)GUI_CharaCon.GetComponent (typeof(PosReset))).touch = true;
						// Keeps the control within 2 units either side of the x it had when init
						// ran.
						slideOffset (GUI_CharaConPos, 2);
					}
					if (hit.transform.gameObject.name == "GUI_Attack")
						cameraRelativeControl.brakeFlg = true;

					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						if (hit.transform.gameObject.name == "GUI_Con")
							((PosReset)GUI_CharaCon.GetComponent (typeof(PosReset))).touch = false;
						else if (hit.transform.gameObject.name == "GUI_Attack")
							cameraRelativeControl.brakeFlg = false;
					}
				}
			}
		}
	}
	//初期設定
	public void init()
	{
		// A far-off screen position, used to build the ray while no finger is down.
		touchPos = new Vector3 (9999, 9999, 9999);
		GUI_CharaCon = GameObject.Find ("GUI_Con");
		GUI_CharaConPos = GUI_CharaCon.transform.position;
		GUI_CameraCon = GameObject.Find ("GUI_CameraRot");
		GUI_CameraConPos = GUI_CameraCon.transform.position;
		cameraRelativeControl = (CameraRelativeControl)GameObject.FindGameObjectWithTag ("Player").GetComponent (typeof(CameraRelativeControl));
	}

	//タップした場所に左右に動かす
	public void slideOffset(Vector3 m_offset,int m_max)
	{
		// Moves the hit object to the touch's x and keeps its y and z. For example, with a start x
		// of 0 and m_max 2, a hit at x 3.5 ends at 2.
		hit.transform.position = new Vector3 (hit.point.x, hit.transform.position.y, hit.transform.position.z);
		oneTopFlg = false;
		if (hit.transform.position.x <= m_offset.x - m_max) {
			Vector3 minPos = hit.transform.position;
			minPos.x = m_offset.x - m_max;
			hit.transform.position = minPos;
		}
		if (hit.transform.position.x >= m_offset.x + m_max) {
			Vector3 maxPos = hit.transform.position;
			maxPos.x = m_offset.x + m_max;
			hit.transform.position = maxPos;
		}
	}
}
