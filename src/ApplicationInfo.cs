/*
 * Plain application record fields, serialized with Newtonsoft.Json.
 */
using Newtonsoft.Json;

public class ApplicationInfo 
{
	public string category;
	public string link;
	public string name;
	/// <summary>
	/// Maps JSON key namespace, a C# keyword, here.
	/// </summary>
	[JsonProperty(PropertyName="namespace")]
	public string nameSpace;
	public string id;
}
