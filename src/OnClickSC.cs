/*
 * Declares a slider-change handler whose body is empty.
 */
using UnityEngine;

public class OnClickSC : MonoBehaviour {

	public void OnSliderChange()
	{
	}
}
