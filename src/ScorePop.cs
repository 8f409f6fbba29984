using UnityEngine;
using UnityEngine.UI;


public class ScorePop : DCObject
{
    /// <summary>
    /// 점수 표시 오브젝트 참조
    /// </summary>
    public Text msgText;

    /// <summary>
    /// 표시 시작
    /// </summary>
    /// <param name="param"></param>
    public override void Startup(object param)
    {
        // Any value that is not a string, and any null, shows empty text.
        string str = param as string;

        if (!string.IsNullOrEmpty(str))
        {
            msgText.text = str;
        }
        else
        {
            msgText.text = string.Empty;
        }

        // The base is started after the text is set, so it begins with the new text.
        base.Startup(param);
    }
}
