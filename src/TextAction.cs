/*
 * Fades this object's Text alpha to zero once the delay passed to SetDuration ends, then destroys
 * the object; nothing fades until SetDuration is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextAction : MonoBehaviour {
	public float FadeSpeed=0.01f;
	private float Duration;
	private bool StartA;
	private Text text;
	// Use this for initialization
	void Start () {
		text=GetComponent<Text>();
	
	}
	
	// Update is called once per frame
	void Update () {
		if (StartA){
			
			// Alpha drops by FadeSpeed*75 per second, so the default 0.01 gives 0.75 per second.
			text.color=new Color(text.color.r,text.color.g,text.color.b,Mathf.MoveTowards(text.color.a,0,FadeSpeed*Time.deltaTime*75));
			// At the default FadeSpeed, the delay is Duration plus 1 second.
			Destroy(gameObject,Duration+(0.01f/FadeSpeed));
		}
	}
	public void SetDuration(float duration){
		Duration=duration;
		StartCoroutine(WaitToEnd());
	}
	IEnumerator WaitToEnd() {
		yield return new WaitForSeconds(Duration);
		StartA=true;
	}
		
}
