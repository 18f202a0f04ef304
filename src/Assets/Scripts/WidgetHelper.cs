using UnityEngine;

public class WidgetHelper : MonoBehaviour
{
    public UIWidget[] Widgets;
}
