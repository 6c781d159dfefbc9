/*
 * Removes the registered AudioSource from the shared list when this component is disabled; SetList
 * must run first to supply both.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemoveFromListOnDeath : MonoBehaviour {   
	
	private List<AudioSource> list;
	private AudioSource source;
	
	public void SetList(AudioSource source, List<AudioSource> list)
	{
		this.source = source;
		this.list = list;
	}
	
	void OnDisable()
	{
		if (source != null && list.Contains(source))
		{
			list.Remove(source);
		}
   }
	
}
