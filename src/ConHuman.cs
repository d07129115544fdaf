/*
 * Walks a character back and forth inside a box around its start, reversing on contact with stage
 * objects. Start caches the Transform and CharacterController and records the starting z. Update
 * flips moveX or moveY when the character leaves ±moveLimitX in x or ±moveLimitZ around that z. It
 * then moves through the controller and turns the character to face its actual velocity.
 */
using UnityEngine;

[System.Serializable]
public class ConHuman : MonoBehaviour {
	public float speed = 1; //速力
	Transform thisTransform;			// this.gameObject.transform
	public CharacterController character;		// this.gameObject.characterController;
	Vector3 velocity;				// 移動速度、速度	
	public float moveX = 5;
	public float moveY;
	public int moveLimitX =25;//進行可能横範囲
	public int moveLimitZ =5;//進行可能奥行範囲

	int offsetZ;//進行可能奥行範囲(相対横位置)


	// 接触
	public void OnTriggerEnter(Collider col)
	{
		if(col.tag == "stageObj"){
			moveX *= -1;
			moveY *= -1;
		}
	}


	//初期化
	public void Start () {
		thisTransform = (Transform)this.GetComponent(typeof(Transform));
		character     = (CharacterController)this.GetComponent(typeof(CharacterController));


		offsetZ = (int)thisTransform.position.z;//進行可能位置を現在値に合わせる
	}

	//毎フレーム処理
	public void Update () {
		Vector3 moveDirection = new Vector3(moveX, 0, moveY);


		if(thisTransform.position.x > moveLimitX){
			moveX *= -1;
			Vector3 pos = thisTransform.position;
			// Placed 1 unit inside the limit so the next frame does not flip the direction back.
			// For example, with a limit of 25, x 25.3 becomes 24.
			pos.x = moveLimitX-1;
			thisTransform.position = pos;
		}else if(thisTransform.position.x < -moveLimitX){
			moveX *= -1;
			Vector3 pos = thisTransform.position;
			pos.x = -moveLimitX+1;
			thisTransform.position = pos;
		}

		if(thisTransform.position.z > moveLimitZ+offsetZ){
			moveY *= -1;
			Vector3 pos = thisTransform.position;
			pos.z = moveLimitZ-1+offsetZ;
			thisTransform.position = pos;
		}else if(thisTransform.position.z < -moveLimitZ+offsetZ){
			moveY *= -1;
			Vector3 pos = thisTransform.position;
			pos.z = -moveLimitZ+1+offsetZ;
			thisTransform.position = pos;
		}

		moveDirection.y = 0;
		moveDirection.Normalize();//移動方向を正規化

		Vector2 axisSpeed = new Vector2(Mathf.Abs(moveX),Mathf.Abs(moveY));

		// The speed is the larger of |moveX| and |moveY|, so diagonals are no faster than the
		// faster axis. With moveX 5, moveY 0 and speed 1, that gives 5 units per second.
		moveDirection *= speed * (axisSpeed.x > axisSpeed.y ? axisSpeed.x : axisSpeed.y);//移動速度を設定

		moveDirection += velocity;
		moveDirection *= Time.deltaTime;//フレームレートを補正
		
		character.Move(moveDirection);//移動指示を実行
		
		// 地面に接しているときは重力の影響をクリアする
		if (character.isGrounded)
			velocity = Vector3.zero;

		// 向き調整
		FaceMovementDirection();
	}


	// 向き調整
	public void FaceMovementDirection() {
		Vector3 faceDir = character.velocity; // キャラクターの速度
		faceDir.y = 0;
		// 停止しているかどうか判定
		if(faceDir.magnitude > 0.1f) {
			// キャラクターの向きを速度方向に設定する
			thisTransform.forward = faceDir.normalized;
		}
	}
}
