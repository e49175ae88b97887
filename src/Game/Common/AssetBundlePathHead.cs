/*
 * AssetBundlePathHead and QueryEntering name no 0, so their default values match no member.
 */
namespace Game.Common
{
	public enum AssetBundlePathHead
	{
		Android = 1,
		IPhone = 2,
	}

	public enum PartyEventType
	{
		CreateRole,
	}

	public enum QueryEntering
	{
		Normal = 1,
		Achievement = 3,
	}
}
