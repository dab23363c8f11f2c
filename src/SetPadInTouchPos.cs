/*
 * Shows an on-screen pad where a touch begins or Fire1 is pressed, then fades it out. Showing
 * moves the pad and fades every image toward the alpha recorded at Start. WaitToHide clears Show
 * after TimeToHide seconds, and the images then fade to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SetPadInTouchPos : MonoBehaviour 
{
	public RectTransform TargetPad;

	[Space(10)]
	public Image[] Images;
	float[] StartColorAImages;

	bool Show;
	public float TimeToHide = 1.5f;
	public float ShowSpeed = 0.04f;


	// Use this for initialization
	void Start ()
	{
		
		// Images must be filled before Start. Their alphas at that moment become the fully shown
		// levels.
		StartColorAImages = new float[Images.Length];

		for (int i = 0; i < StartColorAImages.Length; i++) 
		{
			StartColorAImages[i] = Images [i].color.a;
		}

	}

	// Update is called once per frame
	void Update () 
	{

		if (!Show)
		{
			if(Input.touchCount > 0)
			{
				Touch t = Input.GetTouch(0);

				StopCoroutine ("WaitToHide");

				// Only a touch in its Began phase moves the pad; a touch already held while the
				// pad is hidden does not.
				if (t.phase == TouchPhase.Began)
				{
					TargetPad.anchoredPosition = t.position;

					Show = true;
				}
			}

			if(Input.GetButtonDown("Fire1"))
			{
				TargetPad.anchoredPosition = Input.mousePosition;

				Show = true;
			}

			if(Input.GetButton("Fire1"))
			{
				StopCoroutine ("WaitToHide");
			}
		}

		if (Show)
		{
			StartCoroutine ("WaitToHide");

			for (int i = 0; i < StartColorAImages.Length; i++)
            {
                SetImagesA(StartColorAImages[i], ShowSpeed, i);
            }
		}
		else
		{
			StopCoroutine ("WaitToHide");

            for (int i = 0; i < StartColorAImages.Length; i++)
            {
                SetImagesA(0f, ShowSpeed, i);
            }
        }

	}

    void SetImagesA(float A, float Speed, int index)
	{
        // With ShowSpeed 0.04 at 75 fps, the step is 0.04 per frame, so an alpha of 1 fades out in
        // 25 frames.
        Images[index].color = new Color(Images[index].color.r, Images[index].color.g, Images[index].color.b, Mathf.MoveTowards (Images[index].color.a, A, Speed * Time.deltaTime * 75));
	}


	IEnumerator WaitToHide()
	{
		yield return new WaitForSeconds (TimeToHide);

		Show = false;
	}
}
