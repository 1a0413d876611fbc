using UnityEngine;
using DG.Tweening;

public class TukMaker : MonoBehaviour
{
	public Transform ass;
	#region singleton
	public static TukMaker instance;
	void Start()
	{
		// Set in Start, so instance is still null during other scripts' Awake.
		instance = this;
	}
	#endregion
	// Update is called once per frame
	void Update ()
	{
		
	}
}
