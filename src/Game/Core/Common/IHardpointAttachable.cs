/*
 * Contract for objects that attach to a Hardpoint and detach from a given one or from any.
 */
namespace Game.Core.Common
{
  public interface IHardpointAttachable
  {
    void AttachToHp(Hardpoint hp);
    void DetachFromHp(Hardpoint hp);
    void DetachFromAnyHp();
  }
}
