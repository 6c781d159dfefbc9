using System.Collections;
using BattleGroup.Helpers;
using BattleGroupModel;
using UnityEngine;

/// <summary>
/// The menu camera: moves between the menu's screens (Positions, set in the scene) and knows the
/// chosen level (set by its level button) and that level's hint.
/// </summary>
public class MainMenuCamera : MonoBehaviour
{
	public Vector3[] Positions;
	public float MoveTime = 1f;

	public string CurrentLevel { get { return PlayerPrefHelper.LevelName; } }

	public string GetHint(string levelName)
	{
		var level = (TextAsset)Resources.Load("Levels/" + levelName);
		return level == null ? string.Empty : Serializer.DeserializeString<LevelData>(level.text).Hint;
	}

	public void GoToPosition(int index, System.Action callback)
	{
		StartCoroutine(Move(Positions[index], callback));
	}

	private IEnumerator Move(Vector3 target, System.Action callback)
	{
		Vector3 start = transform.position;
		for (float t = 0; t < MoveTime; t += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(start, target, t / MoveTime);
			yield return null;
		}
		transform.position = target;
		callback();
	}
}
