/*
 * Flags a selection as in progress until EndSelection clears the flag and plays the Selected clip.
 */
using UnityEngine;

public class Selection : MonoBehaviour {
	
	public bool PlayingSelectionAnimation = false;
	
	public void StartSelection ()
	{
		PlayingSelectionAnimation = true;
	}
	
	public void EndSelection ()
	{
		PlayingSelectionAnimation = false;
		animation.Play("Selected");
	}
	
}
