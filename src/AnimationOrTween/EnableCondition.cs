namespace AnimationOrTween
{
    /// <summary>
    /// Tween's activation condition.
    /// </summary>

    public enum EnableCondition
    {
    	DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }
}
