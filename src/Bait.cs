/*
 * Marks a waypoint on a racing path. It holds a path number and index, which SetPathAndID sets and
 * Path and ID expose read-only, plus flags tagging it as a corner, gallop, decision, setting or
 * final-road point.
 */
using UnityEngine;

using Game.Racing;

public class Bait : MonoBehaviour
{
	//路線
	private int _path;
	public int Path { get { return this._path; } }

	//餌的編號
	private int _id;
	public int ID { get { return this._id; } }

	//開始變化檸片
	public bool isStartChange = false;

	public bool isCorner = false;
	public bool deciPoint = false;
	public bool slowChangePoint = false;
	//人為設置的變化點,為了解決 速度不同時造成以下問題
	//轉換如果正好看不到後,知道下一個轉換點為何
	//上一個變軌的start不見的問題
	public bool settingPoint = false;
	//檸片是否已使用過
	private bool _used = false;
    public float _horseTimer;
    public float _followTimer;
    public bool GallopPoint = false;
    public bool isFinalRoad;
    public void SetPathAndID(int _path, int _id)
    {
        this._path = _path;
        this._id = _id;
    }

	public void SetUsed()
	{
	}

	/// <summary>
	/// This sets the used flag back to false, so CheckUsed returns false after a horse passes.
	/// </summary>
	public void PassThisPoint(int _horseID)
	{
		//檸片狀態設為未使用
		this._used = false;
	}

	public bool CheckUsed()
	{
		return this._used;
	}
}
