/// <summary>
/// Lists the event kinds; INVALID is -1, so GROUND_COLLISION through MOVE_LEFT take the values 0 to
/// 3.
/// </summary>
public enum EventType
{
    INVALID = -1,
    GROUND_COLLISION,
    OTHER_COLLISION,
    MOVE_RIGHT,
    MOVE_LEFT
}
