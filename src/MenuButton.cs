/*
 * Returns from a level to the main menu, showing game-over or game-running materials depending on
 * the shared world's GameOver flag. OnEnable refreshes the material each time the button appears,
 * and OnClick shows the pressed variant and consumes the click. OnUp records whether the player
 * won, shows the loading objects and loads the MainMenu scene.
 */
using UnityEngine;
using BattleGroup.Helpers;

public class MenuButton : MonoBehaviour 
{
	private GameWorldView gameWorld;
	public Material GameOverMaterial;
	public Material GameOverClickedMaerial;
	public Material GameRunningMaterial;
	public Material GameRunningClickedMaterial;

	// Use this for initialization
	void Start () 
	{
		gameWorld = GameWorldView.GameWorldStatic;
	}

	void OnEnable()
	{
		// Reassigned here because OnEnable runs before Start, so UpdateMaterial would otherwise
		// read a null gameWorld on the first enable.
		this.gameWorld = GameWorldView.GameWorldStatic;
		UpdateMaterial();
	}

	private void UpdateMaterial()
	{
		if(gameWorld.GameOver)
		{
			this.renderer.material = this.GameOverMaterial;
		}
		else
		{
			this.renderer.material = GameRunningMaterial;
		}

		UpdateRenderQueue();
	}

	private void UpdateMaterialClicked()
	{
		if(gameWorld.GameOver)
		{
			this.renderer.material = this.GameOverClickedMaerial;
		}
		else
		{
			this.renderer.material = GameRunningClickedMaterial;
		}

		UpdateRenderQueue();
	}

    private void UpdateRenderQueue()
    {
        var setRenderQueue = GetComponent<SetRenderQueue>();
        
        if (null != setRenderQueue)
        {
            setRenderQueue.UpdateRenderQueue();
        }
    }

    private void OnUp(OnUpInfo info)
    {
        Screen.showCursor = true;
        PlayerPrefHelper.ComingFromInGame = true;
        // Every object tagged "Loading" is made visible before the scene switch.
        var loadings = GameObject.FindGameObjectsWithTag("Loading");
        foreach (var loadingItem in loadings)
        {
            loadingItem.renderer.enabled = true;
        }

        // True only when the game is over and the player did not lose; leaving a running game
        // counts as not won.
        PlayerPrefHelper.PlayerWon = !gameWorld.World.DidPlayerLose() && gameWorld.GameOver;

        Application.LoadLevel("MainMenu");
    }

	private void OnClick(OnClickInfo info)
	{
		UpdateMaterialClicked();
		info.Consumed = true;
	}
}
