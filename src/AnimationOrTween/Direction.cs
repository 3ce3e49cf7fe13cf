namespace AnimationOrTween
{
	/// <summary>
	/// Animation play options.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are signed so Forward and Reverse are each other's negation.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
