/*
 * Holds the scene object names for every racecourse and the folder they load from.
 * RACEING_SCENE_3DOBJ keeps an empty string at index 0, so the ten named courses sit at indices 1
 * through 10.
 */
namespace Game.Ingame
{
public static class InGameDefine{
	public const string RACECOURSE_WORLD = "scene_w01";
	public const string RACECOURSE_TW = "scene_c01";
	public const string RACECOURSE_HK = "scene_c02";
	public const string RACECOURSE_KR = "scene_c03";
	public const string RACECOURSE_JP = "scene_c04";
	public const string RACECOURSE_CA = "scene_c05";
	public const string RACECOURSE_UK = "scene_c06";
	public const string RACECOURSE_FR = "scene_c07";
	public const string RACECOURSE_US = "scene_c08";
    public const string RACECOURSE_MERRY = "scene_h01";

	public const string RacecoursePath = "art/scene"; 
	/// <summary>
	/// Order matters to anyone indexing this array, e.g. index 2 gives RACECOURSE_TW, "scene_c01".
	/// </summary>
	public static string[] RACEING_SCENE_3DOBJ = { "",
												RACECOURSE_WORLD,
												RACECOURSE_TW,
												RACECOURSE_HK,
												RACECOURSE_KR,
												RACECOURSE_JP,
												RACECOURSE_CA,
                                                RACECOURSE_UK,
												RACECOURSE_FR,
												RACECOURSE_US,
                                                RACECOURSE_MERRY};
}
}
