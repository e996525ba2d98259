// Stand-in for the engine's built-in UI components: Text, Image, Slider, InputField.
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
}

public class Slider : MonoBehaviour
{
    [SerializeField]
    float m_Value;

    // A new value is kept within 0..1.
    public float value
    {
        get { return m_Value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v != m_Value)
            {
                m_Value = v;
            }
        }
    }
}

public class InputField : MonoBehaviour
{
}
