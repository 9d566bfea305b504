using UnityEngine;

/// <summary>
/// Scales the "Bar" child horizontally to the team's current health fraction.
/// </summary>
public class TeamHealthbar : MonoBehaviour
{
	private Vector3 _barScale;
	private Transform _bar;
	private float _maxValue;

	public TeamManager teamManager;

	private float _totalHP;
	// Start is called before the first frame update
	void Start()
	{
		_bar = transform.Find("Bar");
		_barScale = _bar.localScale;
		// The bar's initial width counts as full health.
		_maxValue = _barScale.x;
		_totalHP = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if (!teamManager.allMembersReady) {
			return;
		}
		// Total health is captured once, on the first frame all members are ready.
		if (_totalHP == 0) {
			_totalHP = teamManager.totalHealth;
		}

		float healthPerc = teamManager.GetCurrentTeamHealthPerc();
		_barScale.x =  _maxValue * healthPerc;
		_bar.localScale = _barScale;
	}
}
