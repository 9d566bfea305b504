/*
 * Plays a dwarf's breathing animation and keeps its equipment objects in step with it.
 * UpdateDwarfBody starts the body-specific animation at a random point. UpdateBodyBreathingFrame,
 * given a frame number, shifts the item objects by the body curve and the helmet by its own curve.
 */
using UnityEngine;

public class DwarfItemBodyAnimation : MonoBehaviour
{
	public GameObject Offhand;
	public GameObject WeaponOffhand;
	public GameObject Face;
	public GameObject Helmet;
	public GameObject WeaponMainhand;
	public GameObject Mainhand;
	public GameObject Shoulders;
	public GameObject Shield;

	/// <summary>
	/// Vertical offsets per frame, so frameNum must be 0 to 7. At frame 3 items sit 2 units lower
	/// and the helmet 3 units lower.
	/// </summary>
	private float[] _bodyMovement = { 0f, 0f, -1f, -2f, -1f, 0f, 0f, 0f };
	private float[] _helmetOffset = { 0f, 0f, 0f, -3f, -2f, -1f, 0f, 0f };

	public void UpdateBodyBreathingFrame(int frameNum)
    {
		Vector3 newPos = this.transform.position;
		newPos.y += _bodyMovement[frameNum];
		Offhand.transform.position = newPos;
		WeaponOffhand.transform.position = newPos;
		Face.transform.position = newPos;
		WeaponMainhand.transform.position = newPos;
		Mainhand.transform.position = newPos;
		Shoulders.transform.position = newPos;
		Shield.transform.position = newPos;

		Vector3 helmetPos = this.transform.position;
		helmetPos.y += _helmetOffset[frameNum];
		Helmet.transform.position = helmetPos;
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	public void UpdateDwarfBody(Dwarf dwarf)
	{
		if (dwarf == null)
			return;

		// A random normalized start time in [0, 1] starts each call at a different point of the
		// loop.
		float randomStart = Random.Range(0f, 1f);

		Animator animator = GetComponent<Animator>();
		string animationName = dwarf.GetBodyName() + "_breathing";
		animator.Play(animationName, 0, randomStart);
	}
}
