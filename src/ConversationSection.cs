/*
 * Runs one dialogue panel. Show sets a character portrait and text. Update then types the text out
 * one character every 0.03 seconds, but only once the portrait's slide animation has stopped.
 * Start looks up the child objects Text, TextShadow, ConversationPicture and
 * ConversationBackground. FinishText reveals the rest of the text at once, and SlideOut hides the
 * text and plays the slide animation backwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleGroupModel;

public class ConversationSection : MonoBehaviour {

	TextMesh textMesh;
	TextMesh textMeshShadow;
	GameObject ConversationPicture;
	GameObject ConversationBackground;

	public List<Material> ConversationImages;

	string currentText;
	string currentDisplayedText;
	float timeUntilNextCharacter;
	float timePerCharacter = 0.03f;

	void Start () {
		textMesh = transform.FindChild("Text").gameObject.GetComponent<TextMesh>();
		textMeshShadow = transform.FindChild("TextShadow").gameObject.GetComponent<TextMesh>();
		ConversationPicture = transform.FindChild("ConversationPicture").gameObject;
		ConversationBackground = transform.FindChild("ConversationBackground").gameObject;
	}

	void Update () {
		if (string.IsNullOrEmpty(currentText)) return;

		if (ConversationPicture.animation.isPlaying) return;

		if (currentDisplayedText.Length < currentText.Length)
		{
			if (timeUntilNextCharacter <= 0)
			{
				// The interval is added rather than reset, so the pace holds over uneven frames.
				// Only one character is added per frame, so typing slows when a frame takes longer
				// than 0.03 seconds.
				timeUntilNextCharacter += timePerCharacter;
				AddCharacter();
			}
			timeUntilNextCharacter -= Time.deltaTime;
		}
	}

	void AddCharacter ()
	{
		currentDisplayedText = currentText.Substring(0, currentDisplayedText.Length + 1);
		UpdateText ();
	}

	public void Show (ConversationImageCharacter character, string text, bool slideIn)
	{
		// A "~~" in the text marks a line break.
		if (text != null) text = text.Replace("~~", Environment.NewLine);

		// The character's enum value indexes ConversationImages, so the list order must follow the
		// enum.
		ConversationPicture.renderer.material = ConversationImages[(int)character];
		ConversationPicture.GetComponent<SetRenderQueue>().UpdateRenderQueue();

		currentText = text;
		currentDisplayedText = string.Empty;
		UpdateText();
		ShowHide(true);
		
		if (slideIn) PlayAnimation(true);
	}

	void UpdateText ()
	{
		textMesh.text = currentDisplayedText;
		textMeshShadow.text = currentDisplayedText;
	}

	public void Hide ()
	{
		ShowHide(false);
	}

	void ShowHide (bool show)
	{
		textMesh.renderer.enabled = show;
		textMeshShadow.renderer.enabled = show;
		ConversationPicture.renderer.enabled = show;
		ConversationBackground.renderer.enabled = show;
	}

	internal void HideText()
	{
		textMesh.renderer.enabled = false;
		textMeshShadow.renderer.enabled = false;
	}

	internal void FinishText()
	{
		currentDisplayedText = currentText;
		UpdateText();
	}

	public bool StillTyping
	{
		// This reads true while characters are still to be typed; a null text counts as finished.
		get { return currentText != null && currentDisplayedText.Length < currentText.Length; }
	}

	internal void SlideOut()
	{
		HideText();
		PlayAnimation(false);
	}

	void PlayAnimation (bool forward)
	{
		if (ConversationPicture.animation != null)
		{
			// Each state is set to start at its end with speed -1, so the slide-in animation runs
			// backwards as a slide-out.
			foreach (AnimationState state in ConversationPicture.animation)
			{
				state.speed = forward ? 1 : -1;
				state.time = forward ? 0 : state.length;
			}
			ConversationPicture.animation.Play();
		}
	}
}
