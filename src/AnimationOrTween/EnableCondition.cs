namespace AnimationOrTween
{
	/// <summary>
	/// Condition used to determine whether to enable the target game object before animating it.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// The values are explicit, so reordering the members keeps their stored meaning.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
