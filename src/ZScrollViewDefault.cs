/*
 * Pins a ScrollRect on the same object to its top or bottom when the view starts. TOP uses a
 * vertical normalized position of 1 and BOTTOM uses 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZScrollViewDefault : MonoBehaviour
{
	public enum Pos
	{
		TOP,
		BOTTOM
	}

	public Pos defaultPos;

	void Awake()
	{
		var scrollRect = GetComponent<ScrollRect>();
		if (scrollRect != null)
		{
			scrollRect.StopMovement();
		}
	}

	void Start()
	{
		var scrollRect = GetComponent<ScrollRect>();
		if (scrollRect != null)
		{
			scrollRect.StopMovement();
			ResetScrollView(scrollRect);
			StartCoroutine(ForceResetScrollView(scrollRect));
		}
	}

	void ResetScrollView(ScrollRect scrollView)
	{
		switch (defaultPos)
		{
			case Pos.TOP:
				scrollView.verticalNormalizedPosition = 1;
				break;
			case Pos.BOTTOM:
				scrollView.verticalNormalizedPosition = 0;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Repeats the reset once per frame for ten frames after Start, since yield return 0 resumes on
	/// the next frame.
	/// </summary>
	IEnumerator ForceResetScrollView(ScrollRect scrollView)
	{
		for (int i = 0; i < 10; ++i)
		{
			ResetScrollView(scrollView);
			yield return 0;
		}
	}
}
