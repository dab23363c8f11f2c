/*
 * Each frame shows only the seated object at GameEquiped's CharacterIndex, sends every selected
 * character to its show point and sends the rest back to start.
 */
using UnityEngine;

public class CharacterMotionManager : MonoBehaviour {

	GameEquiped GE;

	public CharacterMotion[] CMotion;

	public GameObject[] CharctersSit;

	public Item[] CharacterItems;

	void Awake()
    {
		foreach(GameObject go in CharctersSit){

			go.SetActive(false);
		} 
	}

	void Start(){GE = GameEquiped.GEquiped;
		
		// Loops over CMotion, so CharctersSit and CharacterItems need at least as many entries.
		for(int i = 0; i < CMotion.Length; i++){if(i == GE.CharacterIndex){

				CharctersSit[i].SetActive(true);

			}else{
				CharctersSit[i].SetActive(false);
			}
		}
	}

	void Update(){

		for(int i = 0; i < CMotion.Length; i++){if(i == GE.CharacterIndex){

				CharctersSit[i].SetActive(true);

			}else{
				CharctersSit[i].SetActive(false);
			}

			if(CharacterItems[i].selected){

				CMotion[i].MoveToShowPos();

			}else{
				CMotion[i].MoveToStartPos();
			}

		}

	}
}
