/*
 * Serializable speed and health record; the empty constructor gives LoadData an instance to fill.
 */
using UnityEngine;
[System.Serializable]
public class CharacterValues { // class for save data

	public int Speed;
	public int Health;


	public CharacterValues(int Speed, int Health)
	{
     this.Speed = Speed;

     this.Health = Health;
	}

	public CharacterValues(){}
}
