/*
 * A custom dropdown. The button toggles Show, which slides each item's RectTransform down to
 * (index+1)*-Offset or back to 0, and fades the item buttons and checks in or out. SelectItem
 * stores CurrentIndex, raises OnValueChange and closes the list. When Save is on, it also persists
 * the index with SerializationManager under DataPath, and Start reloads it. Item clicks are
 * enabled only WaitToWork seconds after opening, through the SetSettings coroutine. They are
 * disabled again at once whenever the list is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;

[RequireComponent (typeof(AudioSource))]
public class CustomDropDown : MonoBehaviour
{
	public Button DropButton;
	public Text PrincipalText;

	[Space(5)]
	public int CurrentIndex;

	[Space(5)]
	public Image imageItem;

	[Space(10)]
	[Header("Settings")]
	public float Offset = 3f;
	public float Speed = 15f;
	public float WaitToWork = 1.0f;
	public float SmoothFade = 0.2f;

	[Space(10)]
	public Item[] Items;

	private bool Show;

	[Space(5)]
	public AudioClip InteracionSound;

	private CanvasRenderer[] CR;

	[Space(10)]
	public bool Save;
	public string DataPath = "DropDown1";

	private AudioSource Audio;

	public event UnityAction<int> OnValueChange;

	void Start()
	{
		DropButton.onClick.AddListener (() => ShowHideItems ());
		Audio = GetComponent <AudioSource> ();

		// CR holds two renderers per item, button then check, so item z maps to slots 2z and 2z+1.
		// For example, 3 items give 6 slots.
		CR = new CanvasRenderer[Items.Length * 2];

		int z = 0;
		for (int f = 0; f < CR.Length; f += 2) {
			CR [f] = Items [z].SelectButton.GetComponent <CanvasRenderer> ();
			CR [f + 1] = Items [z].Check.GetComponent <CanvasRenderer> ();
			z++;
		}

		// A saved index overrides the inspector value and fires OnValueChange before any selection
		// visuals are set.
		if (Save && SerializationManager.DataExist (DataPath)) {
			Data d = new Data();
			d = (Data)SerializationManager.LoadData (d, DataPath);
			CurrentIndex = d.Index;
			CallEvent (d.Index);	
		}

		// Item.index is assigned only here, so it is valid only after Start.
		for (int s = 0; s < Items.Length; s++) {
			Items [s].index = s;
			if (s == CurrentIndex) {
				Items [s].Check.enabled = true;
				Items [s].Select ();

				if (Items [s].Img) {
					imageItem.sprite = Items [s].Img.sprite;
				}
			} else {					
				Items [s].Check.enabled = false;
				Items [s].Unselect ();
			}
		}
	}

	void Update()
	{
		// CurrentIndex must lie within Items, or this line throws every frame.
		PrincipalText.text = Items [CurrentIndex].message;

		for(int i = 0; i < Items.Length; i++)
		{
			Items [i].TextMessage.text = Items [i].message;

			if (Show)
			{
				// Item i targets y = (i+1)*-Offset: with Offset 3, the first item goes to -3 and
				// the third to -9. The step is Speed*deltaTime*75, so Speed 15 at 60 fps moves
				// about 18.75 units per frame.
				Items [i].t.anchoredPosition = Vector2.MoveTowards (Items [i].t.anchoredPosition, new Vector2 (Items [i].t.anchoredPosition.x, (i + 1) * -Offset), Speed * Time.deltaTime * 75);
			} else {
				Items [i].t.anchoredPosition = Vector2.MoveTowards (Items [i].t.anchoredPosition, new Vector2 (Items [i].t.anchoredPosition.x, 0), Speed * Time.deltaTime * 75);

				Items [i].SelectButton.image.raycastTarget = false;
				Items [i].Check.raycastTarget = false;
					
				StopCoroutine (SetSettings (!Show));
			}
		}

		for (int s = 0; s < CR.Length; s++) {
			if (Show) {
				// Fading out uses ten times the fade-in step. Both steps are per frame and are not
				// scaled by deltaTime.
				CR [s].SetAlpha (Mathf.MoveTowards (CR [s].GetAlpha (), 1f, SmoothFade));
			} else {
				CR [s].SetAlpha (Mathf.MoveTowards (CR [s].GetAlpha (), 0.0f, SmoothFade * 10));
			}
		}
	}

	bool IsFinish()
	{
		if (Show) {
			return Utilities.Vector2Approximately (Items [Items.Length - 1].t.anchoredPosition,
				new Vector2 (Items [Items.Length - 1].t.anchoredPosition.x, -(Items.Length - 1) * Offset));
		} else {
			return Utilities.Vector2Approximately (Items [Items.Length - 1].t.anchoredPosition,
				new Vector2 (Items [Items.Length - 1].t.anchoredPosition.x, 0.0f));
		}
	}

	/// <summary>
	/// The coroutine receives the new Show value, so only opening the list later enables clicks.
	/// </summary>
	void ShowHideItems()
	{
		StartCoroutine (SetSettings (!Show));
		Show = !Show;

		for (int s = 0; s < Items.Length; s++) {
			Items [s].Selecting (Show);

			//Set actual index
			if (Items [s].index == CurrentIndex) {
				if (Items [s].Img) {
					imageItem.sprite = Items [s].Img.sprite;
				}
			}
		}

		//Sonido emitido
		if (InteracionSound)
			Audio.PlayOneShot (InteracionSound);
	}

	public void SelectItem(int Index)
	{
		CurrentIndex = Index;
		CallEvent (Index);

		Show = false;
		foreach (Item I in Items) {
			if (I.index == Index) {
				I.Check.enabled = true;
				// The chosen item's Img is hidden like the others; only its sprite is copied to
				// imageItem.
				I.Unselect ();

				if (I.Img) {
					imageItem.sprite = I.Img.sprite;
				}
			} else {
				I.Check.enabled = false;
				I.Unselect ();
			}		
		}

		//Sonido emitido
		if (InteracionSound)
			Audio.PlayOneShot (InteracionSound);

		if (Save) {
			Data D = new Data (CurrentIndex);
			SerializationManager.SaveData (D, DataPath);
		}
	}

	void CallEvent(int index)
	{
		if (OnValueChange != null)
			OnValueChange (index);
	}

	/// <summary>
	/// Only a true state changes anything. Closing relies on Update clearing raycastTarget every
	/// frame.
	/// </summary>
	IEnumerator SetSettings(bool state)
	{
		yield return new WaitForSeconds (WaitToWork);

		for (int i = 0; i < Items.Length; i++) {
			if (state) {
				Items [i].SelectButton.image.raycastTarget = true;
				Items [i].Check.raycastTarget = true;
			}
		}

	}

	[Serializable]
	public class Item
	{
		public RectTransform t;
		public Button SelectButton;
		public Image Check;

		public Text TextMessage;
		public string message;

		public int index{ get; set;}

		[Space(5)]
		public Image Img;

		public void Select()
		{
			if (Img) {
				Img.enabled = true;
			}
		}

		public void Unselect()
		{
			if (Img) {
				Img.enabled = false;
			}
		}

		public void Selecting(bool state)
		{
			if (Img) {
				Img.enabled = state;
			}
		}
	}

	/// <summary>
	/// Serializable holder for the saved index; the parameterless constructor is the one used when
	/// loading.
	/// </summary>
	[Serializable]
	public class Data
	{
		public int Index;

		public Data(int Index)
		{
			this.Index = Index;
		}

		public Data(){
		}
	}
}
