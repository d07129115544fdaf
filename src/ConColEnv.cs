/*
 * Moves scenery ahead when it enters this trigger so the course repeats. Ground moves 480 units in
 * z, and objects move 1100, or 2100 after stage 19. Enemies are destroyed. Start reads the
 * settings and then disables the component, which stops Update but not the trigger callbacks.
 */
using UnityEngine;

[System.Serializable]
public class ConColEnv : MonoBehaviour {

	int goalPosZ;
	int nowStage;

	public void Start () {
		goalPosZ = (int)(GameObject.FindGameObjectWithTag("clearLine").transform.position.z - 100);
		nowStage = PlayerPrefs.GetInt("selectStage", 1);

		this.enabled = false;
	}
	
	public void Update () {
	}

	public void OnTriggerEnter(Collider col)
	{
		//地面との当たり判定処理
		if(col.tag == "stage"){
			
			col.transform.position = new Vector3(
				col.transform.position.x,
				col.transform.position.y,
				col.transform.position.z+480
				);

		//物体の当たり判定処理
		}else if(col.tag == "stageObj"){
			if(nowStage > 19){
			col.transform.position = new Vector3(
				col.transform.position.x,
				col.transform.position.y,
				col.transform.position.z+2100
				);
			}else{
			col.transform.position = new Vector3(
				col.transform.position.x,
				col.transform.position.y,
				col.transform.position.z+1100
				);
			}
			// Objects pushed past 100 units short of the clear line are removed rather than
			// reused.
			if(col.transform.position.z > goalPosZ)Destroy(col.gameObject);
		}else if(col.tag == "enemy"){
			
			Destroy(col.gameObject);
		}
	}
}
