namespace Vellatix
{
    /// <summary>
    /// A state of the runtime scene, such as PreLoading, Loading, PostLoading, Ready.
    /// </summary>
    public enum SceneState
    {
        PreLoading = 0,
        Loading,
        PostLoading,
        Ready
    }
}
