using UnityEngine;
using DG.Tweening;

public class Harvester : MonoBehaviour
{
	public Transform ass;
	#region singleton
	public static Harvester instance;
	void Awake()
	{
		// Set in Awake, so the last Harvester to wake is the one instance refers to.
		instance = this;
	}
	#endregion
	// Update is called once per frame
	void Update ()
	{
		
	}
}
