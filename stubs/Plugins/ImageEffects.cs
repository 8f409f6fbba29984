// Stands in for the Standard Assets image effects Blur and ColorCorrectionCurves (camera effects of a
// renderer; nothing is drawn here, so they are empty and only get enabled/disabled).
using UnityEngine;

public class Blur : MonoBehaviour
{
}

public class ColorCorrectionCurves : MonoBehaviour
{
}
