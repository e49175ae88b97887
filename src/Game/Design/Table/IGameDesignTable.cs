using UnityEngine;
using System.Collections.Generic;
using Game.Design.Row;

namespace Game.Design.Table
{
  /// <summary>
  /// 所有設計表的介面
  /// </summary>
  public interface IDesignTableBase
  {
    /// <summary>
    /// 取得所有的ID
    /// </summary>
    /// <returns></returns>
    int[] GetAllID();

    /// <summary>
    /// 取得設計資料
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Game.Design.Row.DesignData GetBaseDesignData(int id);
  }

  /// <summary>
  /// 打包設計表的介面
  /// </summary>
  public interface IPackDesignTable
  {
    //打包位置
    void PackDesignData(Dictionary<string, Dictionary<string, string>> xmlData);

    //產生時間
    void SetGenerateTime(int time);
    /// <summary>
    /// Returns the value stored by SetGenerateTime as an int.
    /// </summary>
    int GetGenerateTime();
  }
}
