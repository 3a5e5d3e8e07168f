/// <summary>
/// An empty class with no fields or methods; instances hold nothing.
/// </summary>
public class RoomUserInfo
{
}
