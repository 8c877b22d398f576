namespace ExitGames.Client.GUI
{
    /// <summary>
    /// Type of gizmo to draw.
    /// </summary>

    public enum GizmoType
    {
        WireSphere = 0,
        Sphere,

        WireCube,
        Cube,
    }
}
