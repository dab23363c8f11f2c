/*
 * Spawns a NoticePanel under parent for each attacker reported by PlayerIsometric.AttackerEvent.
 * It hands the panel the attacker's enemy transform plus the offset and fade settings, so the
 * panel tracks that enemy on screen and fades out.
 */
using UnityEngine;

public class NoticeAggressor : MonoBehaviour 
{
    public Transform parent;
    [Space(10)]
    public NoticePanel NoticePrefab;
    [Space(10)]
    public Vector2 noticeOffset;
    public float TimeToFadeOff = 1.5f;
    public float StartAlpha = 0.6f;
    public float FadeSmooth = 0.02f;

    void Awake()
    {
        
    }

	void Start () 
	{
        // The static event handler is removed in OnDestroy, so a destroyed instance does not
        // stay subscribed.
        PlayerIsometric.AttackerEvent += ReciveAttacker;
	}

    void OnDestroy()
    {
        PlayerIsometric.AttackerEvent -= ReciveAttacker;
    }

    void ReciveAttacker (object sender, Aggressor attacker)
    {
        NoticePanel currentNotice = Instantiate(NoticePrefab, parent);
        currentNotice.SetParameters(attacker.enemy.transform, StartAlpha, noticeOffset, TimeToFadeOff, FadeSmooth, parent);
    }
}
