namespace AnimationOrTween
{
    /// <summary>
    /// Tween's disable condition.
    /// </summary>

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
