/// <summary>
/// Declares no members; a value comes only from a cast or default.
/// </summary>
public enum FOLDER_TYPE
{
}
