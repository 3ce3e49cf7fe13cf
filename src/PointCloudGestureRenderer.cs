/*
 * Draws a gesture template as a LineRenderer polyline in local space, one vertex per template
 * point, and can restart the object's animation as a blink.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class PointCloudGestureRenderer : MonoBehaviour
{
	public PointCloudGestureTemplate GestureTemplate;

	LineRenderer lineRenderer;

	void Awake()
	{
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.useWorldSpace = false;
	}

	void Start()
	{
		if (GestureTemplate != null)
			Render(GestureTemplate);
	}

	public void Blink()
	{
		animation.Stop();
		animation.Play();
	}

	public bool Render(PointCloudGestureTemplate template)
	{
		// Templates with fewer than two points are left undrawn and return false.
		if (template.PointCount < 2)
			return false;
		
		lineRenderer.SetVertexCount(template.PointCount);
		for (int i = 0; i < template.PointCount; i++)
			lineRenderer.SetPosition(i, template.GetPosition(i));

		return true;
	}
}
