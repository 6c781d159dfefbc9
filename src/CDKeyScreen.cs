using UnityEngine;

/// <summary>
/// The key entry screen: a typed key (Enter submits, Backspace deletes) goes to the checker, then the
/// Buy Now button shows the key state. A refused key is cleared and the screen stays open.
/// </summary>
public class CDKeyScreen : MonoBehaviour
{
	public CDKeyChecker KeyChecker;
	public GameCenterButton BuyNowButton;
	public TextMesh KeyText;

	private string key = string.Empty;

	public void Show()
	{
		key = string.Empty;
		KeyText.text = key;
		gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// Shows the screen where the camera is looking.
	/// </summary>
	public void ShowAtMap()
	{
		Vector3 cameraPos = Camera.main.transform.position;
		transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
		Show();
	}

	public void Close()
	{
		gameObject.SetActiveRecursively(false);
	}

	private void Update()
	{
		foreach (char c in Input.inputString)
		{
			if (!char.IsControl(c))
				key += c;
		}

		if (Input.GetKeyDown(KeyCode.Backspace) && key.Length > 0)
			key = key.Substring(0, key.Length - 1);

		if (Input.GetKeyDown(KeyCode.Return))
		{
			KeyChecker.Validate(key);
			BuyNowButton.UpdateBuyNowButtonImage();

			if (KeyChecker.IsValid)
			{
				Close();
				return;
			}
			key = string.Empty;
		}

		KeyText.text = key;
	}
}
