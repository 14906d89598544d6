using UnityEngine;

public class ParalaxBackground : MonoBehaviour {

	private Renderer m_Renderer ;
	private GameObject cam;
	private Vector2 charInitPos;
	public float pSpeed;
	private void Awake () {
		cam = Camera.main.gameObject;
		m_Renderer = GetComponent<Renderer>();
	}
	void Start()
	{
		charInitPos = new Vector2(cam.transform.position.x, cam.transform.position.y);
	}
	void Update () {
		// The offset depends only on how far the camera has moved since Start; Repeat keeps it in 0..1.
		float x = Mathf.Repeat(CamDeltaPosition().x * pSpeed, 1);
		float y = Mathf.Repeat(CamDeltaPosition().y * pSpeed, 1);
		m_Renderer.sharedMaterial.mainTextureOffset = new Vector2 (x, y);
	}
	void OnDestroy(){
		// The shared material asset is edited, so the offset is reset here to keep it from
		// persisting.
		m_Renderer.sharedMaterial.mainTextureOffset = Vector2.zero;
	}
	public Vector2 CamDeltaPosition()
	{
		Vector2 camPosition = new Vector2(cam.transform.position.x, cam.transform.position.y);
		// Initial minus current position, so the texture scrolls opposite to camera motion.
		return -camPosition + charInitPos;
	}
}
