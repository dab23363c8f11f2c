/*
 * Raises static mission events from game objects. Each private handler fires its event only when
 * eventType matches, passing this component as the sender. The letter and power-up events carry
 * their value in LetterArg and PowerUpArg. The handlers have no callers in this class; Unity's
 * SendMessage can reach private methods by name.
 */
using System;
using UnityEngine;

public class DMissionEvents : MonoBehaviour
{
	public enum Type {Box, Skull, Letter, PowerUp};
	public Type eventType = Type.Box;

	/// <summary>
	/// The events are static, so subscribers receive them from every instance and must unsubscribe
	/// themselves.
	/// </summary>
	public static event EventHandler<EventArgs> DestroyBoxEvent;
	public static event EventHandler<LetterArg> TakeLetterEvent;
	public static event EventHandler<EventArgs> KillSkullEvent;
	public static event EventHandler<PowerUpArg> TakePowerUpEvent;

	void Start()
	{
	}

	void Update()
	{
	}

	void BoxDestroyed()
	{
		if (eventType == Type.Box) {
			if (DestroyBoxEvent != null) {
				DestroyBoxEvent (this, new EventArgs());
			}
		}
	}

	void TakeLetterE(char Letter)
	{
		if (eventType == Type.Letter) {
			if (TakeLetterEvent != null) {
				TakeLetterEvent (this, new LetterArg(Letter));
			}
		}
	}

	void SkullKilled()
	{
		if (eventType == Type.Skull) {
			if (KillSkullEvent != null) {
				KillSkullEvent (this, new EventArgs());
			}
		}
	}

	void PowerUpTaked(int index)
	{
		if (eventType == Type.PowerUp) {
			if (TakePowerUpEvent != null) {
				TakePowerUpEvent (this, new PowerUpArg(index));
			}
		}
	}
}

public class LetterArg : EventArgs
{
	public char letter;
	public LetterArg(char letter)
	{
		this.letter = letter;
	}
	public LetterArg()
	{		
	}
}

public class PowerUpArg: EventArgs
{
	public int PowerUpType;
	public PowerUpArg(int type)
	{
		PowerUpType = type;
	}
	public PowerUpArg()
	{		
	}
}
