/*
 * Draws a StartGame button in a 200 by 200 GUI area whose top-left corner is at the screen centre;
 * clicking it loads the scene at build index 1.
 */
using UnityEngine;
using Game.Common;

public class StartUI : MonoBehaviour 
{

	#region class function
	
	#region instance function

    void OnGUI()
    {
        Rect rect = new Rect(Screen.width / 2, Screen.height / 2, 200, 200);
        GUILayout.BeginArea(rect);
        if (GUILayout.Button("StartGame"))
        {
            Application.LoadLevel(1);
        }
        GUILayout.EndArea();
    }


	#endregion
	
	#region static function
	#endregion


	#endregion
	

	#region properties
    #endregion

    #region member variable

	#endregion
}
