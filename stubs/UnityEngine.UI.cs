// Stand-in for Unity's UI module: the images, texts and buttons of a canvas.
namespace UnityEngine.UI;

public class Text : Behaviour { }

public class Image : Behaviour
{
    float fill = 1;
    public float fillAmount { get => fill; set { fill = value; Debug.Log($"{gameObject.name} filled to {value:0.##}"); } }
}

public class Button : Behaviour
{
    bool on = true;
    public bool interactable { get => on; set { on = value; Debug.Log(gameObject.name + (value ? " interactable" : " not interactable")); } }
}
