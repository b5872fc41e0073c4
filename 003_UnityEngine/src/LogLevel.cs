/// <summary>
/// Log verbosity levels; Off is zero, and no member has value 2.
/// </summary>
public enum LogLevel
{
	Off = 0,
	Info = 1,
	Debug = 3
}
