/*
 * Drives the player on each physics step from the first touch or the cross-platform axes, and any
 * non-zero axis input overrides the touch. Turning faces the player's local left axis along the
 * input direction. Move then travels along that axis at speed times the input's length, kept
 * within ±100 on x and z. IncreaseSize grows the player, resets health and raises the follow
 * camera. Past size 4 it ends the game as a win.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
public class PlayerMovement : MonoBehaviour {
	
	public float speed = 10f;
	public static PlayerMovement Instance;

	Vector3 movement;
	Animator anim;
	Rigidbody playerRb;
	LayerMask floorMask;
	float camRayLength = 100f;
	float x, y;
	public int Size;
	Vector2 startPos;
	Vector2 direction;
	void Awake ()
	{
		playerRb = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
		Instance = this;
	}
	void FixedUpdate () {
		// With no touches x and y are cleared, so the Ended phase needs no handling. Axis input
		// below can still set them.
		if (Input.touchCount == 0) ResetXY();
		if (Input.touchCount > 0) { 
			Touch touch = Input.GetTouch(0);    
			switch( touch.phase)
			{
			case TouchPhase.Began:
				direction = Input.GetTouch(0).position;
				// Maps the screen to -1.5..1.5: a touch at the right edge gives (1 - 0.5) * 3 =
				// 1.5, and the centre gives 0.
				x = (direction.x / Screen.width - 0.5f) * 3;
				y = (direction.y / Screen.height - 0.5f) * 3;
				Debug.Log (x+","+y);
				break;
		
			case TouchPhase.Moved:
				direction = Input.GetTouch(0).position;
				x = (direction.x / Screen.width - 0.5f) * 3;
				y = (direction.y / Screen.height - 0.5f) * 3;
				Debug.Log ("x="+x+",y="+y);
				break;

			case TouchPhase.Ended:
				break;
			}
		}
		float h = CrossPlatformInputManager.GetAxis("Horizontal");
		float v = CrossPlatformInputManager.GetAxis("Vertical");
		if(h!=0||v!=0)
		{
			x = CrossPlatformInputManager.GetAxis("Horizontal");
			y = CrossPlatformInputManager.GetAxis("Vertical");
		}
		Move (x, y);
		Turning (x, y);

	}

	public void IncreaseSize(){
		StartCoroutine(MoveCameraBack());
		Size++;
		GameManager.Instance.health = 0;
		// Size 5 ends the level as a win. Smaller sizes update the Animator.
		if(Size > 4)
		{
			GameManager.Instance._audioSource.PlayOneShot(SoundManager.Instance.win);
			GameMenu.Instance.OnEnd(true);
		}
		else {anim.SetInteger("Size", Size); }
	}

	void Move (float h, float v)
	{
		movement.Set(h, 0f, v);
		transform.Translate(Vector3.left * movement.magnitude * speed * Time.deltaTime);
		Vector3 XZ = transform.position;
		XZ.x = Mathf.Clamp(XZ.x , -100, 100);
		XZ.z = Mathf.Clamp(XZ.z , -100, 100);
		transform.position = XZ;
	}
	
	void Turning (float h, float v)
	{
		if (h != 0 || v != 0)
		{
			Vector3 newRotation = transform.eulerAngles;
			float newRotationY = (Mathf.Atan2(h,v)) * Mathf.Rad2Deg;
			newRotation.y = newRotationY + 90;
			transform.eulerAngles = newRotation;
		}
	}
	void ResetXY(){x=0;y=0;}
	IEnumerator MoveCameraBack()
	{
		float t = 0;
		Vector3 offset = new Vector3(0, Camera.main.GetComponent<FollowTarget>().offset.y, 0);
				// Raises the camera offset height by about 6 over roughly one second of scaled
				// time and sets the offset's x and z to 0.
				while (t<1)
		{
			Camera.main.GetComponent<FollowTarget>().offset = new Vector3(0 ,  Mathf.Lerp(offset.y, offset.y + 6, t), 0);
			yield return new WaitForSeconds(Time.deltaTime);
			t+= Time.deltaTime;
		}
	}
}
