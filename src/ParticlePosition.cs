/// <summary>
/// Where a stage's particle effect sits in the camera's view: the middle or one of its edges.
/// </summary>
public enum ParticlePosition
{
    CENTER,
    TOP,
    BOTTOM,
    LEFT,
    RIGHT
}
