/// <summary>
/// Shared flag. While it is true, RopeRay fires no new rope.
/// </summary>
public class RopeController 
{
	// Creates only once rope
	public static bool isRopeCreated = false;
}
