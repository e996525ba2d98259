// Stand-in for the engine's built-in UI components: Text, Image, Slider, InputField, Button.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = Color.white;
}

public class Text : Graphic
{
    public string text = "";
}

public class Image : Graphic
{
    public Sprite sprite;
    public float fillAmount = 1f;
}

public class Slider : MonoBehaviour
{
    [Serializable]
    public class SliderEvent : UnityEvent<float>
    {
    }

    public float minValue = 0f;
    public float maxValue = 1f;
    public SliderEvent onValueChanged = new();
    [SerializeField]
    float m_Value;

    // A new value (kept within min..max) invokes onValueChanged.
    public float value
    {
        get { return m_Value; }
        set
        {
            float v = Mathf.Clamp(value, minValue, maxValue);
            if (v != m_Value)
            {
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

public class InputField : MonoBehaviour
{
    public string text = "";
    public Text textComponent;
}

public class Button : MonoBehaviour
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    public ButtonClickedEvent onClick = new();
}
