/*
 * Runs in-game dialogue. ConversationEvent pauses the world, muffles both music objects and steps
 * through a list of sections, each shown in the top or bottom panel. A section advances on a click
 * or when its voice clip ends; with no clip it waits for a delay based on the text length. After
 * the last section both panels slide out and the music fades back, and the world resumes 0.5
 * seconds later. Clicks are ignored for 0.5 seconds after each advance, during the slide out, and
 * once after the application was paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using BattleGroupModel;

public class ConversationManager : MonoBehaviour
{
	public ConversationSection ConversationTop;
	public ConversationSection ConversationBottom;

	GameWorldView gameWorld;

	public GameObject Music;
	public GameObject Music2;

	List<BattleGroupModel.ConversationSection> currentConversationSections;
	int currentIndex;
	/// <summary>
	/// Counts the conversations started: the first one turns the low-pass filters on at once, and
	/// later ones fade them in through an animation.
	/// </summary>
	int eventCount = 0;
	int trueIndex = 0;
	/// <summary>
	/// The time at which the current section advances by itself; it is null when no conversation is
	/// running.
	/// </summary>
	float? showNextTime;
	float ignoreClickUntil;
	
    AudioSource currentlyPlaying;
    public bool shown = false;
	private bool patrol;

	bool ignoreNextClick;

	void Start ()
	{
		gameWorld = GetComponent<GameWorldView>();
	}

	void Update ()
	{
		// Every advance, automatic or by click, resets the 0.5 second click guard.
		if (showNextTime != null && Time.time > showNextTime)
		{
			ShowNext();
			IngoreClickForTime ();
		}
	}

	void IngoreClickForTime ()
	{
		ignoreClickUntil = Time.time + 0.5f;
	}

	public void Clicked ()
	{
		if (Time.time < ignoreClickUntil) return;
		if (slidingOut) return;
		if (ignoreNextClick)
		{
			ignoreNextClick = false;
			return;
		}
		ShowNext ();
	}

	void Hide ()
	{
		ConversationTop.Hide();
		ConversationBottom.Hide();
		
		gameWorld.UnPause();
	}

	internal void ConversationEvent(List<BattleGroupModel.ConversationSection> conversation, bool patrol)
	{
		// Music is muffled only when no conversation is already on screen, so a chained event does
		// not replay the fade.
		if(!this.shown)
		{
		   if(eventCount == 0)
           {
			  Music.GetComponent<AudioLowPassFilter>().enabled = true;
			  Music2.GetComponent<AudioLowPassFilter>().enabled = true;
           }
           else
           {
				Music.animation.Play("LowPassFadeIn");
				Music2.animation.Play("LowPassFadeIn");
		   }
	   
		}

		this.patrol = patrol;

		eventCount ++;
		
		gameWorld.Pause();
		this.currentConversationSections = conversation;
		// A new event replaces any list still running and starts it from the first section.
		currentIndex = 0;
		trueIndex = 0;
		
		ShowNext();
		IngoreClickForTime();
	}

	void ShowNext ()
	{
		if (currentConversationSections == null) return;
		
		if (currentIndex >= currentConversationSections.Count)
		{
			CloseConversations ();
			return;
		}

		BattleGroupModel.ConversationSection currentSection = currentConversationSections[currentIndex];
		var currentConversation = currentSection.Top?ConversationTop:ConversationBottom;
		var opposite = currentSection.Top?ConversationBottom:ConversationTop;
		
		// Only sections at index 0 and 1 slide their panel in; later sections reuse the panel
		// where it already is.
		currentConversation.Show(currentSection.Character, currentSection.Text, currentIndex <= 1);
		// Showing one side first completes any typing still running on the other side.
		opposite.FinishText();
		
		// A top section hides the bottom panel's text, but a bottom section leaves the top text
		// visible.
		if (currentSection.Top) ConversationBottom.HideText();
		
		currentIndex++;

		shown = true;

		// A section with empty text is skipped at once, with no audio and no timer, so a list that
		// ends in empty sections closes immediately.
		if (string.IsNullOrEmpty(currentSection.Text) )
		{
			ShowNext();
			return;
		}

		float audioTime = PlayAudio (currentSection);
		
		// PlayAudio returns 0 when no clip plays, so the delay then follows the text's length.
		float time = audioTime != 0 ? audioTime : 3 + currentSection.Text.Length * 0.1f;
		// A 50-character line with no clip waits 3 + 50 × 0.1 = 8 seconds.
		showNextTime = Time.time + time;
		trueIndex ++;
	}

	void CloseConversations ()
	{
		// Clearing the timer stops Update from advancing while the panels slide out.
		showNextTime = null;
		shown = false;

		StartCoroutine(SlideThenHide());

		Music.animation.Play("LowPassFadeOut");
		Music2.animation.Play("LowPassFadeOut");
		
		StopPlayingCurrent();
	}
	
	float PlayAudio (BattleGroupModel.ConversationSection currentSection)
	{
		// Any clip from the previous section is stopped before the next one plays.
		StopPlayingCurrent();
		currentlyPlaying = null;
		
		if (!string.IsNullOrEmpty (currentSection.AudioFileName))
		{
			// Patrol conversations play through the patrol dialogue helper; the result is checked
			// for null below.
			if (patrol)
			{
				currentlyPlaying = AudioHelper.PlayPatrolVODialogue(currentSection.AudioFileName);
			}
			else 
			{
				currentlyPlaying = AudioHelper.PlayVODialogue(currentSection.AudioFileName);
			}
		}
		
		// A missing source or clip returns 0, which ShowNext treats as a request for the
		// text-length delay.
		if (currentlyPlaying == null || currentlyPlaying.clip == null) return 0;
		return currentlyPlaying.clip.length;
	}
	
	void StopPlayingCurrent ()
	{
		if (currentlyPlaying != null && currentlyPlaying.isPlaying)
		{
			currentlyPlaying.Stop();
		}
	}


	/// <summary>
	/// Stays true for the 0.5 second slide out, and Clicked ignores input while it is set.
	/// </summary>
	bool slidingOut = false;
	IEnumerator SlideThenHide ()
	{
		slidingOut = true;
		ConversationTop.SlideOut();
		ConversationBottom.SlideOut();
		yield return new WaitForSeconds(0.5f);
		Hide ();
		slidingOut = false;
	}

	public void OnApplicationPause (bool paused)
	{
		// Only pausing sets the flag, not resuming, so the first click after returning to the
		// application is ignored.
		if (!paused) return;
		ignoreNextClick = true;
	}
}
