/*
 * Raises and lowers a target with legacy Animation clips, using the sci-fi clips when isSiFiTarget
 * is set. isTargetUp tracks the state, so a second up or down call is ignored.
 */
using UnityEngine;
using System;

[Serializable]
public class TargetDownTime{
	public int MinTime;
	public int MaxTime;
}

public class TargetStand : MonoBehaviour {
	public float TargetUpTime=3f;
	public int ShotNumberToUp=1;

    public bool isSiFiTarget=false;
	public int DownRecievedShots=0;
	public int TotalRecievedShots=0;
	public bool isTargetUp=false;
	
	public const float DelayToUp=0.25f;
	
    public void TargetUp()
    {
        // Refuses to start while any of the four up/down clips is still playing, so a raise or
        // lower never interrupts another one.
        if(!animation.IsPlaying("Target_Up") && !animation.IsPlaying("Target_Down") 
           && !animation.IsPlaying("Target_Sci-Fi_Up") && !animation.IsPlaying("Target_Sci-Fi_Down")
           && !isTargetUp)
        {
            string TargetUp = "Target_Up";
            if(isSiFiTarget)
            {
                TargetUp="Target_Sci-Fi_Up";
            }
            animation.Play(TargetUp);
            isTargetUp=true;
        }
    }

    public void TargetDown()
    {
        if(!animation.IsPlaying("Target_Up") && !animation.IsPlaying("Target_Down") 
           && !animation.IsPlaying("Target_Sci-Fi_Up") && !animation.IsPlaying("Target_Sci-Fi_Down")
           && isTargetUp)
        {
            string TargetDown = "Target_Down";
            if(isSiFiTarget)
            {
                TargetDown="Target_Sci-Fi_Down";
            }
            animation.Play(TargetDown);
            isTargetUp=false;
        }
    }
}
