/*
 * Toggles an animator bool from a UI button and, when the bool becomes true, starts this object's
 * particle systems ten seconds later. Start wires everything up, so clicks only work after it has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JCBController : MonoBehaviour {

	public Sprite workState;
	public Sprite driveState;
	private Button jcbButton;
	private TraktorInstrument jcbInstrument;
	public Animator jcbrAnimator;
	public string JCB_ANIM_STATE = "up";
	private Collider triggerSprinkler;
	List<Collider> colliders;


	void Start() {
		// Replaces any animator assigned in the Inspector.
		jcbrAnimator = GameObject.Find ("PlayerJCB").GetComponent<Animator> ();
		colliders = new List<Collider>();
		jcbButton = GameManager.instance.individualJCBGUI.Find ("JCBButton").GetComponent<Button> ();
		jcbButton.onClick.AddListener (JcbButtonHandler);
	}

	void JcbButtonHandler() {
		// Clicks are ignored until layer 0's current state has played once (normalizedTime counts plays).
		if (1 > jcbrAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime) {
			return;
		}
		// Toggles whichever parameter JCB_ANIM_STATE names, so changing that field changes the
		// parameter.
		jcbrAnimator.SetBool (JCB_ANIM_STATE, !jcbrAnimator.GetBool(JCB_ANIM_STATE));
		Debug.Log ("!!!!!");
		if(!jcbrAnimator.GetBool(JCB_ANIM_STATE)){
			Debug.Log ("@@@@@@@@@");
		} else {
			Debug.Log ("3333333333");
			// Invoke looks up EnableParticles by name, so renaming that method breaks this call.
			Invoke ("EnableParticles", 10f);
		}
	}

	void EnableParticles() {
		// Also includes particle systems on this object itself.
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem> ()) {
			particles.Play ();
		}
	}

	void EnableButton() {
		jcbButton.interactable = true;
	}
}
