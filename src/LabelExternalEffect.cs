/*
 * Reformats a UILabel's numeric text through its OnTextChange hook, either with thousands commas
 * or shortened to a unit suffix. Awake uses the label on this object when none is assigned. It
 * installs UpdateLabelText only when a label exists and the two modes are not both on. The
 * shortened mode picks its units from the player's language, and in the editor when not playing it
 * uses the Taiwan units, since the class also runs in edit mode.
 */
using UnityEngine;
using TitanUtil;
using Game.Common;
using Game.Play;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Data;

[AddComponentMenu("NGUI/UI/NGUI Label External")]
[ExecuteInEditMode]
public class LabelExternalEffect : MonoBehaviour 
{
  #region member variable
    [SerializeField]
    private UILabel _targetLabel;
    public bool _useCommaEffect = false;
    public bool _useMegaEffect = false;

    /// <summary>
    /// The digit count that triggers shortening. UpdateLabelText raises it to at least 5 (Taiwan)
    /// or 4 (English), and the raised value stays in the field.
    /// </summary>
    public int  megaLimitDigit = 0;


    private bool _isReadyToWork = false;
	#endregion
	
	#region unity function
	void Awake()
    {
        _isReadyToWork = CheckAndGetUILabel();
        if (_isReadyToWork)
        {
            _targetLabel.OnTextChange = UpdateLabelText;
        }
	}
	
	#endregion

    #region private methods


    /// <summary>
    /// Check and get UILabel.
    /// </summary>
    /// <returns></returns>
    private bool CheckAndGetUILabel()
    {
        if (_targetLabel == null)
        {
            _targetLabel = this.gameObject.GetComponent<UILabel>();
        }

        if (_targetLabel == null)
        {
            Log.Warn("there is no UILabel at this GameObject({0})", name);
            return false;
        }

        if (_useCommaEffect && _useMegaEffect)
        {
            Log.Warn("Can't use CommaEffect and MegaEffect at the same time.");
            return false;
        }
        return true;
    }

    private string UpdateLabelText(string stringOrg)
    {
        if (!_useCommaEffect && !_useMegaEffect)
        {
            return stringOrg;
        }
        string checkNum = "0123456789";
        string secondCheckSymbole = "KMBWE";

        string processString = string.Empty;
        char[] inString = stringOrg.ToCharArray();
        // Keeps only the digits, dropping commas, signs, decimal points and any suffix letter, so
        // 12,345W becomes 12345.
        for (int i = 0; i < inString.Length; ++i)
        {
            if (checkNum.Contains(inString[i].ToString()))
            {
                processString += inString[i];
            }
        }

        if (_useCommaEffect)
        {
            // Inserts a comma after every three digits from the right; each insert lengthens the
            // string, hence the step of 4. For example, 1234567 gets a comma at index 4
            // (1234,567), then at index 1, giving 1,234,567.
            for (int i = 3; i < processString.Length; i += 4)
            {
                int inindex = processString.Length - i;
                if (!processString.Substring(inindex - 1, 1).Equals(","))
                {
                    processString = processString.Insert(inindex, ",");
                }
            }
        }
        else if (_useMegaEffect)
        {
            string secondSymbole = string.Empty;
            // The unit comes from the last character of the original text, so already shortened
            // text keeps shortening from that unit.
            if (inString.Length > 0 && secondCheckSymbole.Contains(inString[inString.Length - 1].ToString()))
            {
                secondSymbole = inString[inString.Length - 1].ToString();
            }

            if (!Application.isPlaying || SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
            {
                if (this.megaLimitDigit < 5)
                {
                    this.megaLimitDigit = 5;
                }

                // Each pass drops four digits and moves the suffix from none to W to E, so 1234567
                // with a limit of 5 becomes 123W. A text already ending in E is never shortened.
                while (processString.Length >= this.megaLimitDigit)
                {
                    if (secondSymbole.Equals(string.Empty))
                    {
                        processString = processString.Substring(0, processString.Length - 4);
                        secondSymbole = "W";
                    }
                    else if (secondSymbole.Equals("W"))
                    {
                        processString = processString.Substring(0, processString.Length - 4);
                        secondSymbole = "E";
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.English)
            {
                if (this.megaLimitDigit < 4)
                {
                    this.megaLimitDigit = 4;
                }

                // Drops three digits per pass, moving through K, M and B, so 1234567 with a limit
                // of 4 becomes 1234K and then 1M.
                while (processString.Length >= this.megaLimitDigit)
                {
                    if (secondSymbole.Equals(string.Empty))
                    {
                        processString = processString.Substring(0, processString.Length - 3);
                        secondSymbole = "K";
                    }
                    else if (secondSymbole.Equals("K"))
                    {
                        processString = processString.Substring(0, processString.Length - 3);
                        secondSymbole = "M";
                    }
                    else if (secondSymbole.Equals("M"))
                    {
                        processString = processString.Substring(0, processString.Length - 3);
                        secondSymbole = "B";
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Other languages skip shortening but still append any suffix read from the original
            // text.
            processString += secondSymbole;
        }
        return processString;
    }

    #endregion
	
	#region override methods
	
	#endregion
}
