/*
 * Date header row for a log list. One SetUpDate overload writes the month name, day and year and
 * sizes the row to 120 units scaled by screen width. The parameterless overload turns the row into
 * a centered end-of-list marker.
 */
using dranevel.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateLogElement : ListElement
{
	public Text DateText;
	public LayoutElement objLayout;
	const float ANDROID_SIZE = 1;
	const float IPHONE_SIZE = 1;

	public void SetUpDate (DateTime time)
	{
		float tempScale = 0;
		tempScale = 1 * Screen.width / StreetManagerView.ANDROID_WIDTH;
		objLayout.preferredHeight = 120 * tempScale;
		// "MMMM" gives the full month name in the current culture.
		DateText.text = time.ToString ("MMMM") + " " + time.Day + ", " + time.Year;
		DateText.fontSize = (int)(DateText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
	}

	public void SetUpDate ()
	{
		DateText.text = "End of list";
		DateText.fontSize = (int)(DateText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		DateText.alignment = TextAnchor.MiddleCenter;

	}
}
