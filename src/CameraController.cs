/*
 * Drives the game camera. Update reads tilt on phones or the input axes elsewhere, and LateUpdate
 * moves the camera's parent toward the object collector with a bonus-dependent height offset and
 * tilts it by that input. Start sets the field of view from the screen shape, and Awake caches
 * layer numbers in static fields for other code.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Objects/CameraController")]
public class CameraController : MonoBehaviour
{
	public static int layerInAppInvoker;
	public static int layerPlayer;
	public static int layerDynamic;
	public static int layerStatic;

	private Vector3 acceleration;
	private PlayerController player;
	private Transform  objectCollector;
	private Transform soundPlayer;
	private Transform parentTransform;
	
	private Vector3 _targetPosition = new Vector3();
	private Vector3 _shake = new Vector3();
	
	private float _shift = 12.5f;
	
	public void Awake() 
	{
		layerInAppInvoker = LayerMask.NameToLayer("InAppInvoker");
		layerPlayer = LayerMask.NameToLayer("Player");
		layerDynamic = LayerMask.NameToLayer("Dynamic");
		layerStatic = LayerMask.NameToLayer("Static");
	}
	
	public void Start()
	{
		acceleration = new Vector3();
		_targetPosition = new Vector3();
		
		player = SkyscraperController.instance.player;
		objectCollector = SkyscraperController.instance.objectCollector;
		soundPlayer = SoundPlayer.instance.transform;
		parentTransform = transform.parent;

		float aspectRatio = (float)Screen.height / (float)Screen.width;
		Console.trace("Screen.height = " + Screen.height);
		Console.trace("Screen.width = " + Screen.width);
		Console.trace("aspectRatio = " + aspectRatio);
		Console.trace("camera.aspect = " + GetComponent<Camera>().aspect);

		// Height over width: 1024x768 gives 1.33 and 70 degrees, 960x640 gives exactly 1.5 and 60,
		// 1920x1080 gives 1.78 and 69.
		if (aspectRatio < 1.5f)
		{
			GetComponent<Camera>().fieldOfView = 70f;
		}
		else if (aspectRatio < 1.6f)
		{
			GetComponent<Camera>().fieldOfView = 60f;
		}
		else if (aspectRatio < 1.7f)
		{
			GetComponent<Camera>().fieldOfView = 64f;
		}
		else
		{
			GetComponent<Camera>().fieldOfView = 69f;
		}
	}



	public void Update() 
	{
		if (Time.timeScale == 0f) return;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			acceleration.x = Input.acceleration.x;
			acceleration.y = Input.acceleration.y;
		}
		else
		{
			acceleration.x = Input.GetAxis ("Horizontal");
			acceleration.y = Input.GetAxis ("Vertical");
			// Scales the axes to a third, so full key input gives about ±0.33.
			acceleration /= 3f;
		}
		
		acceleration.y += 0.5f; //main offset
		
		Stats.setValue("acceleration.x", NumberFormatter.format(acceleration.x));		
		Stats.setValue("acceleration.y", NumberFormatter.format(acceleration.y));	
		
		// Keeps the sound player at the camera rig's position each frame.
		soundPlayer.position = parentTransform.position;
	}
	
	public void LateUpdate()
	{
		_targetPosition = objectCollector.localPosition;
		
		_shake = Vector3.zero;
		
		if (player.activeBonus == BonusController.Type.MagicDrink)
		{
			// Each frame the offset eases toward 10.5 for MagicDrink, 10 with shaking for Rocket,
			// or 11 otherwise, closing 2·deltaTime of the gap.
			_shift = Mathf.Lerp(_shift, 10.5f, 2f * Time.deltaTime);
		}
		else if (player.activeBonus == BonusController.Type.Rocket)
		{
			_shake = Random.insideUnitSphere * 0.35f;
			_shift = Mathf.Lerp(_shift, 10f, 2f * Time.deltaTime);
		}
		else
		{
			_shift = Mathf.Lerp(_shift, 11f, 2f * Time.deltaTime);
		}
		
		_targetPosition.y += _shift;
		
		// Position eases 4.2·deltaTime of the way to the target, about 7% per frame at 60 fps.
		parentTransform.position = Vector3.Lerp(parentTransform.localPosition, _targetPosition + _shake, 4.2f * Time.deltaTime);

		float rotateX = acceleration.x * 22f;
		float rotateY = acceleration.y * 18f;

		// Input y pitches and input x yaws the rig; at rest the 0.5 offset alone gives 9 degrees
		// of pitch.
		Vector3 torqueAngle = new Vector3(rotateY, rotateX, 0f);
		Quaternion to = Quaternion.Euler(torqueAngle);
		transform.parent.rotation = Quaternion.Lerp(transform.parent.rotation, to, 2f * Time.deltaTime);
	}
}
