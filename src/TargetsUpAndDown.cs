using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetsUpAndDown : MonoBehaviour {	
	
	public GameObject[] TargetStands;
	public int NumTargetsDown; //the number of target stands that will be down randomly
	public TargetDownTime TimeTargetsDown;
	public bool ignoreGotShotRollUP;
	
	// Use this for initialization
	void Start () {
		// The coroutine only starts with at least two stands, and with more stands than go down at
		// once, since each round picks stands that were not down in the round before.
		if(TargetStands.Length > 1) //if there is more than 1 targetstand
		{
			allTargetsUp(); //all targets first get up
			if(TargetStands.Length > NumTargetsDown)
				StartCoroutine(MoveTargetsUpAndDown()); //then a random target gets down for a random time 
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void allTargetsUp()
	{
		foreach(GameObject targetStand in TargetStands)
		{
			targetStand.GetComponent<TargetStand>().TargetUp();
			if(ignoreGotShotRollUP){
				targetStand.GetComponent<TargetStand>().ShotNumberToUp = 9999999; 
			}

		}
	}
	
	IEnumerator MoveTargetsUpAndDown()
	{		
		List<int> lastTargetStandIndexesList = new List<int>();
		for (int i =0 ; i< NumTargetsDown; i ++)
		{
			// -1 never matches a real index, so the first round has no restriction.
			lastTargetStandIndexesList.Insert(i,-1);	
		}
		int randomTargetStandIndex = 0;
		
		
		yield return new WaitForSeconds(3);  //wait 3 seconds for all the targets to show up.
		
		// Reused every round; each slot is overwritten before the stands are lowered.
		GameObject[] targetsToBeDown = new GameObject[NumTargetsDown];
		
		while(true)  //always going up and down
		{

			
			for (int i =0 ; i< NumTargetsDown; i ++)
			{
				//generate a new index untill we dont have the same index as the last target choice
				do{
					randomTargetStandIndex = Random.Range(0,TargetStands.Length); //generate the next target stand that will be down randomly
				}while(lastTargetStandIndexesList.Contains(randomTargetStandIndex));	
				
				lastTargetStandIndexesList[i] = randomTargetStandIndex; //save the last index
				
				targetsToBeDown[i] = TargetStands[randomTargetStandIndex];
			}
			
			foreach(GameObject targetToBeDown in targetsToBeDown)
			{	
				targetToBeDown.GetComponent<TargetStand>().TargetDown(); //the target stand goes down
			}
			
			yield return new WaitForSeconds(Random.Range(TimeTargetsDown.MinTime,TimeTargetsDown.MaxTime)); //how long is the target stand gonna be down, 
			
			foreach(GameObject targetToBeDown in targetsToBeDown)
			{	
				targetToBeDown.GetComponent<TargetStand>().TargetUp(); //the target stand goes up
			}
			
			yield return new WaitForSeconds(1.5f); //wait for the target to be up, in the meantime another target will be randomly selected to go down
		}
	}
}
