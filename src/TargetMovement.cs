/*
 * Plays a target's iTween events one after another, waiting each event's duration before the next,
 * and repeats while loop is set. StopAll raises a flag and stops every event; the coroutine checks
 * the flag before each step.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ItweenMove{
	public iTweenEvent itweenEvent;
	public float duration;
}

public class TargetMovement : MonoBehaviour {
    public ItweenMove [] itweenEvents;
	public bool loop=true;
	private bool stopped;

    void Start()
    {
        stopped=false;
        if(itweenEvents.Length>0)
            StartCoroutine(RunITweens());
	}

    /// <summary>
    /// A stop during a wait takes effect at the next flag check, after that wait ends.
    /// </summary>
    IEnumerator RunITweens()
    {
        while(true)
        {
            for(int i=0;i<itweenEvents.Length;i++)
            {
                if(stopped)
                    break;
                itweenEvents[i].itweenEvent.Play();
                yield return new WaitForSeconds(itweenEvents[i].duration);
            }
            if(stopped)
                break;
            if(!loop)
                break;
        }
        yield return new WaitForSeconds(0);
    }

    public void StopAll()
    {
        stopped=true;
        for(int i=0;i<itweenEvents.Length;i++)
        {
            itweenEvents[i].itweenEvent.Stop();
        }
    }
}
