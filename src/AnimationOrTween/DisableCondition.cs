namespace AnimationOrTween
{
	/// <summary>
	/// Condition used to determine whether to disable the target game object after the animation has finished playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values match Direction, so a condition equal to the finished direction disables the
		/// target.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
