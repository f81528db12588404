/*
 * Spins an object about one axis and can bob it up and down, at a speed drawn once in Awake from
 * speedRange, and plays each child Animation's "Take 001" clip at half speed.
 */
using UnityEngine;

public class AnimatedBird : MonoBehaviour 
{
	public bool xRotation;
	public bool yRotation;
	public bool zRotation;
	public Vector2 speedRange;
	public bool move;

	Transform myTransform;
	private float speed;

	void Awake()
	{
		myTransform = transform;
		speed = Random.Range(speedRange.x, speedRange.y);
	}

	void Start()
	{
		var anims = GetComponentsInChildren<Animation>();
		foreach (Animation anim in anims)
		{
			// Each child Animation must hold a clip with this exact name, or the indexer has
			// nothing to set.
			anim["Take 001"].speed = 0.5f;
		}
		
	}
    	
	void Update()
	{
		// Only one axis turns per frame: x wins over y and y over z, so setting several flags
		// rotates about the first one set.
		if (xRotation)
			myTransform.Rotate(Vector3.right * Time.deltaTime * speed);
		else if (yRotation)
			myTransform.Rotate(Vector3.up * Time.deltaTime * speed);
		else if (zRotation)
			myTransform.Rotate(Vector3.forward * Time.deltaTime * speed);

		if (move)
		{
			float x = Mathf.Sin(Time.time * speed * 0.1f);
			// The height is replaced, not offset: y swings between -1 and 1 in world space
			// whatever the starting height, while x and z are kept.
			myTransform.position = new Vector3(myTransform.position.x, x, myTransform.position.z);
		}
	}
}
