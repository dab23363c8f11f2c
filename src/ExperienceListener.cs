using UnityEngine;

public class ExperienceListener : MonoBehaviour
{
    TrophyListener TL;

    /// <summary>
    /// Needs a TrophyListener on the same object; the handler is removed on destroy.
    /// </summary>
    void Start()
    {
        TL = GetComponent<TrophyListener>();
        ExperienceReward.ExperienceEvent += ReciveExperience;
    }

    void OnDestroy()
    {
        ExperienceReward.ExperienceEvent -= ReciveExperience;
    }

    void ReciveExperience(object sender, Exp exp)
    {
        TL.AddExperience(exp.Value);
    }
}
