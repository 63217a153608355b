/// <summary>
/// Declares one method, GetAsString, through which any implementing type returns a string.
/// </summary>
public interface LevelInfo
{
	string GetAsString();
}
