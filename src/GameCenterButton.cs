/*
 * Menu button whose behavior depends on GameCenterButtonType. The Achievements type shows a child
 * on press, then hides it and opens the resolution screen on release. The Leaderboard type acts as
 * a buy button whose material and release action follow keyChecker.IsValid. Start sets the initial
 * materials, OnClick applies the pressed materials, and OnUp performs the action and restores the
 * idle material.
 */
using UnityEngine;

public class GameCenterButton : MonoBehaviour {
	
	public GameCenterButtonType			GameCenterButtonType;
	public GameObject					child;
	
	public ResolutionSelect				ResolutionScreen;
	
	public CDKeyChecker					keyChecker;
	public CDKeyScreen					CDKeyScreen;
	public GameObject					BuyNowButton;
	public Material						BuyNowMaterial;
	public Material						BuyNowOverMaterial;
	
	
	public Material						SettingsOverMaterial;
	public Material						FacebookMaterial;
	public Material						FacebookOverMaterial;

	// Use this for initialization
	void Start () 
	{
		// Runs for either button type whenever both references are set, showing the buy button
		// with the material for the current key state.
		if( keyChecker != null && this.BuyNowButton != null ) {
			this.BuyNowButton.renderer.enabled = true;
			if( !keyChecker.IsValid ) {
				this.BuyNowButton.renderer.material = BuyNowMaterial;
			} else {
				this.BuyNowButton.renderer.material = FacebookMaterial;
			}
		}
		if( GameCenterButtonType == GameCenterButtonType.Achievements && child != null ) {
			child.renderer.material = SettingsOverMaterial;
			// Keeps the child's local z while moving x and y to fixed values.
			child.transform.localPosition = new Vector3( 327, 1, child.transform.localPosition.z );
		}
	}
	
	void OnClick( OnClickInfo info ) 
	{
		if( GameCenterButtonType == GameCenterButtonType.Achievements && child != null ) {
			child.renderer.enabled = true;
		}
		
		if( GameCenterButtonType == GameCenterButtonType.Leaderboard && this.BuyNowButton != null ) {
			this.BuyNowButton.renderer.material = keyChecker.IsValid ? this.FacebookOverMaterial : this.BuyNowOverMaterial;
		}
	}
	
	public void UpdateBuyNowButtonImage() {
		if( GameCenterButtonType == GameCenterButtonType.Leaderboard && this.BuyNowButton != null ) {
			this.BuyNowButton.renderer.material = keyChecker.IsValid ? this.FacebookMaterial : this.BuyNowMaterial;
		}
	}
	
	void OnUp() 
	{
		if( GameCenterButtonType == GameCenterButtonType.Achievements ) {
			// want to close the achievement screen
			// for the demo should only be resoluation
			if( child != null ) {
				child.renderer.enabled = false;
			}
			if( ResolutionScreen != null ) {
				ResolutionScreen.Show();
			}
		} 
		else if( GameCenterButtonType == GameCenterButtonType.Leaderboard ) {
			// this is 'Buy Now'
			if( keyChecker.IsValid ) {
				Application.OpenURL( "http://www.facebook.com/ExampleGamePage" );
			} else {
				this.CDKeyScreen.Show();
			}
			
			// Restores the unpressed material that OnClick replaced, after the key screen or web
			// page has been opened.
			UpdateBuyNowButtonImage();
		}
	}
}
