/// <summary>
/// Ad placement: the scene name sent to the SDK, cool-time and day-count fields, and display kind.
/// </summary>
public class AdsItem
{
	public string Name;

	public int NormalCoolTime;

	public int NormalDayNum;

	public int CrazyCoolTime;

	public int CrazyDayNum;

	public AdsShowType ShowType;
}
