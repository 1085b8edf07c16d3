using UnityEngine;
using UnityEngine.EventSystems;

// On-screen joystick: delta points from the stick's centre toward the finger.
public class Stick : EventTrigger
{
    [SerializeField]
    private float radius = 100f;

    public Vector2 delta;

    public override void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        delta = Vector2.ClampMagnitude((eventData.position - (Vector2)transform.position) / radius, 1f);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        delta = Vector2.zero;
    }
}
