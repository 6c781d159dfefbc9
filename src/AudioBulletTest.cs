/*
 * Click handler that logs the clicked world position and plays a naval gun shot there.
 */
using UnityEngine;

public class AudioBulletTest : MonoBehaviour 
{
	public void OnClick( OnClickInfo info )
	{
		Debug.Log( info.position.x + " " + info.position.y + " " + info.position.z );
		
		AudioHelper.PlayNavalGunShot( info.position );
	}
}
