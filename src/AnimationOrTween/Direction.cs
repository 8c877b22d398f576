namespace AnimationOrTween
{
    /// <summary>
    /// Tween playback direction.
    /// </summary>

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
