/*
 * Radio-style button: a click resets every object sharing this object's tag to NormalMaterial,
 * then marks this one with SelectedMaterial.
 */
using UnityEngine;

public class RatingButton : MonoBehaviour 
{
    public int Rating;
    public RatingType RatingType;
    
    public Material NormalMaterial;
    public Material SelectedMaterial;

    void Start()
    {        
    }

    public void OnClick(OnClickInfo info)
    {        
        var objs = GameObject.FindGameObjectsWithTag(this.tag);
        foreach (var obj in objs)
        {
            obj.renderer.material = NormalMaterial;
        }

        this.renderer.material = SelectedMaterial;
    }
}
