/*
 * Ad settings: the server's ad mode and how a placement is shown.
 */
public enum AdsType
{
	None = 0,
	Normal = 1,
	Crazy = 2
}

public enum AdsShowType
{
	Inter,
	Banner,
	Video
}
