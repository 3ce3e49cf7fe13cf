using UnityEngine;

/// <summary>
///   This is a shared base class for our all samples.
///   Instead of rendering our own UI, we offload this
///   responsibility to the SampleUI component.
/// </summary>
[RequireComponent(typeof(SampleUI))]
public class SampleBase : MonoBehaviour
{
	SampleUI ui;

	protected virtual void Awake()
	{
		ui = GetComponent<SampleUI>();
	}

	/// <summary>
	/// Override to supply the help text that Start passes to SampleUI.
	/// </summary>
	protected virtual string GetHelpText()
	{
		return string.Empty;
	}

	public static Vector3 GetWorldPos(Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		// Intersects the ray with the z = 0 plane. Example: origin z -10, direction z 0.5,
		// distance 20.
		float rayDistance = -ray.origin.z / ray.direction.z;
		return ray.GetPoint(rayDistance);
	}

	protected virtual void Start()
	{
		// Update our UI with some help text.
		ui.helpText = GetHelpText();
	}

	public SampleUI UI { get { return ui; } }
}
