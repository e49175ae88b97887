/*
 * Integer list helpers: join a list with commas, or build the values 1 to length in shuffled
 * order.
 */
using System.Collections.Generic;

namespace Game.Util
{

public sealed class Numbers
{
	public static string IntListToString(List<int> list)
	{
		// An empty list gives an empty string, and [3,1,2] gives 3,1,2.
		string res = string.Empty;
		for(int i = 0; i < list.Count; i++)
		{
			res += list[i];
			if(i != list.Count - 1)
			{
				res += ",";	
			}
		}
		return res;
	}
	

	public static List<int> CreateShuffledIntList(int length)
	{
		List<int> list = new List<int>();
		for(int i = 1; i <= length; i++)
		{
			list.Add(i);
		}
		UJ_ScriptTool.Shuffle(list);	
		return list;
	}
}
}
