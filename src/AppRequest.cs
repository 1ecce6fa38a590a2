/// <summary>
/// Wraps an array of AppRequestReading entries in its data field.
/// </summary>
public class AppRequest 
{
	public AppRequestReading[] data;
}
