/*
 * Holds the string keys that name configuration sets, and every value ends in _config. The editor
 * resource key is kept in its own class, EditorUseConfigNameDefine.
 */
using UnityEngine;

namespace Game.Core.Conf
{
  public static class ConfigNameDefine
  {
    public const string CONFIG_GENERAL = "general_config";
    public const string CONFIG_LOGIN = "login_config";
    public const string CONFIG_BILLING = "billing_config";
    public const string CONFIG_PATCH = "patch_config";
    public const string CONFIG_PATFROM = "platform_config";
    public const string CONFIG_PUSH = "push_config";
  }
	public static class EditorUseConfigNameDefine
	{
	    public const string CONFIG_RESOURCE = "editor_resource_config";
	}
}
