using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	// Transform of the camera to shake. Grabs the gameObject's transform
	// if null.
	public Transform camTransform;
	
	// How long the object should shake for.
	public float shake = 0f;
 
	// Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
 
	Vector3 originalPos;
 
	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = transform;
		}
	}
 
	/// <summary>
	/// The rest position is captured each time the component is enabled, so it must be enabled
	/// while the camera sits at rest.
	/// </summary>
	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}
 
	void Update()
	{
		if (shake > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			// The countdown runs in seconds scaled by decreaseFactor; a shake of 1 with factor 2
			// lasts about half a second.
			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			camTransform.localPosition = originalPos;
		}
	}
}
