/// <summary>
/// Modes of a weapon.
/// </summary>
public enum WeaponMode { Default, Reheat }
