using UnityEngine.UI;
using UnityEngine;
using System;

/// <summary>
/// This class manages the unlocking of weapons and characters.
/// </summary>
public class WAndCUnlockTrigger : MonoBehaviour
{
    private UnlockInfoManager UIM; // An instance to request unlocking.
    private UnlockAction UA; // Unlock instance.

    /// <summary>
    /// The default indexes 2 and 3 must match the order of Activities in UnlockInfoManager.
    /// </summary>
    [Space(10), SerializeField] private Button ButtonsWeapons; // Weapons available to unlock.
    [SerializeField] private Button ButtonCharacter; // Characters available to unlock.
    [SerializeField] private int WeaponIndex = 2; // Index of weapons.
    [SerializeField] private int CharacterIndex = 3; // Index of character.

    private void Start()
    {
        ButtonsWeapons.onClick.AddListener(SetFalseWeapons);
        ButtonCharacter.onClick.AddListener(SetFalseCharacters);

        UIM = UnlockInfoManager.uInfoManager;
        UA = UnlockAction.UAction;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Establishes characters and weapons available to unlock.
    /// </summary>
    public void SetUnlockItem(WCItem item)
    {
        // Type 0 is weapons and type 1 is characters. Other types are ignored. Type 1 reads
        // counters[1], so the Counter needs at least two entries.
        if (item.type == 0)
        {
            UIM.SetActivity(WeaponIndex, true, item.count.counters[0]);
        }
        else if(item.type == 1)
        {
            UIM.SetActivity(CharacterIndex, true, item.count.counters[1]);
        }
    }

    /// <summary>
    /// Indicates that weapons available to unlock were completely unlocked.
    /// </summary>
    private void SetFalseWeapons()
    {
        UIM.SetActivityState(WeaponIndex, false);
        // The badge is cleared, and the UnlockAction counters are reset with the same type code,
        // 0.
        UA.ResetCounters(0);
    }

    /// <summary>
    /// Indicates that characters available to unlock were completely unlocked.
    /// </summary>
    private void SetFalseCharacters()
    {
        UIM.SetActivityState(CharacterIndex, false);
        UA.ResetCounters(1);
    }
}

/// <summary>
/// Represent unlock counter.
/// </summary>
[Serializable]
public class Counter
{
    private int[] Counters;

    /// <summary>
    /// params keeps the array it gets. For example, Counter(3, 5) gives counters [3, 5], while an
    /// array passed in directly is stored as that same array.
    /// </summary>
    public Counter(params int[] counters) { Counters = counters; }

    public int[] counters { get { return Counters; } }
}

/// <summary>
/// Represent type weapon or character available to unlock.
/// </summary>
[Serializable]
public class WCItem
{
    private int Type;
    private Counter Count;

    public WCItem(int type, Counter count) { Type = type; Count = count; }

    public int type { get { return Type; } }
    public Counter count { get { return Count; } }
}
