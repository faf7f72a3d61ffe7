/// <summary>
/// One jumper's results on the current hill; a distance below 0 is still to come.
/// </summary>
public class PlayerScore
{
    public float Distance1 = -1f;

    public float Distance2 = -1f;

    public float Score;

    public bool AI;

    public bool Waiting;

    public bool DC;
}
