// Stand-in for the HSV colour picker plug-in, written for this project: setting the colour raises
// onValueChanged.
using UnityEngine;
using UnityEngine.Events;

public class ColorPicker : MonoBehaviour {
    Color currentColor = new Color(1, 1, 1, 1);
    public UnityEvent<Color> onValueChanged = new UnityEvent<Color>();

    public Color CurrentColor {
        get { return currentColor; }
        set {
            currentColor = value;
            onValueChanged.Invoke(value);
        }
    }
}
