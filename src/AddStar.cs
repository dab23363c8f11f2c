/*
 * Reports a Player-tagged trigger entry on an active Star to the shared WaveSystem, then raises
 * the static StarTaked event.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Star))]
public class AddStar : MonoBehaviour {

    WaveSystem WS;
    Star mainStar;
    string[] DetectedTags = new string[1] { "Player" };

    public static event EventHandler StarTaked;

	void Start () {
		WS = WaveSystem.WaveS;
		mainStar = GetComponent<Star>();
	}

	void OnTriggerEnter (Collider Other) {
		if (mainStar.isActiveStar) {
			if (Array.IndexOf (DetectedTags, Other.tag) != -1) {
				WS.AddStarCount (gameObject);
                CallEvent();
            }
        }
	}

    protected void CallEvent()
    {
        // The local copy keeps the null check and the call on the same delegate list.
        EventHandler handler = StarTaked;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }
}
