/*
 * Contract for objects that own Hardpoints, which are looked up by string name after an existence
 * check.
 */
using UnityEngine;

namespace Game.Core.Common
{
  public interface IHardpointConfigurable
  {
    bool HasHp(string hpName);
    Hardpoint GetHp(string hpName);
  }
}
