/// <summary>
/// Ad callback payload; EditorSDK's callback JSON uses these same field names.
/// </summary>
public class AdsBackInfo
{
	public string senceName;
	public string adsType;
}
