/// <summary>
/// Install state of an app item: none, installed or deleted.
/// </summary>
public enum AppItemState :int
{
	None = 0,
	Installed = 1,
	Delted = 2,
}
