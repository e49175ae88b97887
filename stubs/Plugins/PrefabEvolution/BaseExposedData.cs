// Stand-in for PrefabEvolution's BaseExposedData, the editor extension's base of an exposed
// property, with the one member src reads.
namespace PrefabEvolution
{
	[System.Serializable]
	public class BaseExposedData
	{
		public int Id;
	}
}
