/*
 * Holds one aim's position, input id, and the aim lines and target pointer drawn for it, and
 * removes them together when the aim ends.
 */
using UnityEngine;

public class AimInfo
{

    public Vector3 Position{get;set;}
    public int inputID{get;set;}

    public AimLine AimLine{get;set;}
    public AimLine AimLine2{get;set;}
    public AimLine AimLineLeft{get;set;}
    public AimLine AimLineRight{get;set;}

    public TargetPointer TargetPointer{get;set;}

    /// <summary>
    /// Calls Remove on each visual that is set and skips null ones, so an aim that never created
    /// some lines can still be finished.
    /// </summary>
    public void Finished()
    {
        if(AimLine!=null)
        {
            AimLine.Remove();
        }
        if(AimLine2!=null)
        {
            AimLine2.Remove();
        }
        if(AimLineLeft!=null)
        {
            AimLineLeft.Remove();
        }
        if(AimLineRight!=null)
        {
            AimLineRight.Remove();
        }
        if(TargetPointer!=null)
        {
            TargetPointer.Remove();
        }

    }
}
