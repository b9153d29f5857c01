/*
 * Moves an on-screen joystick knob with the pointer and reports the result through three
 * overridable hooks. Start caches the knob's rest position and a radius, then registers drag,
 * pointer-down and pointer-up handlers on the object's EventTrigger. OnDrag keeps the knob within
 * that radius of its start and passes the offset divided by the radius to TouchMoved. OnPointerUp
 * puts the knob back and passes the last dragged local position to TouchEnded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BaseJoystick : MonoBehaviour
{
    public Image centerJoystick;

    protected RectTransform rectTransform;

    protected Vector2 startCenterPosition;
    protected Vector3 lastCenterPosition;
    protected float maxRadius;

    [SerializeField]
    protected bool lockedCenterY;

    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        startCenterPosition = centerJoystick.rectTransform.position;
        lastCenterPosition = Vector2.zero;
        // Half the control's world-space width; for example, a sizeDelta.x of 200 at lossyScale.x
        // 0.5 gives 50.
        maxRadius = (rectTransform.sizeDelta.x * rectTransform.lossyScale.x) / 2.0f;

        // Start expects an EventTrigger on the same object, since the three entries are added to
        // it.
        EventTrigger eventTrigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entries1 = new EventTrigger.Entry();
        entries1.eventID = EventTriggerType.Drag;
        entries1.callback.AddListener((data) => { OnDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(entries1);

        EventTrigger.Entry entries2 = new EventTrigger.Entry();
        entries2.eventID = EventTriggerType.PointerDown;
        entries2.callback.AddListener((data) => { OnPointerDown((PointerEventData)data); });
        eventTrigger.triggers.Add(entries2);

        EventTrigger.Entry entries3 = new EventTrigger.Entry();
        entries3.eventID = EventTriggerType.PointerUp;
        entries3.callback.AddListener((data) => { OnPointerUp((PointerEventData)data); });
        eventTrigger.triggers.Add(entries3);
    }

    public void OnDrag(PointerEventData data)
    {
        Vector2 vector2Velocity = data.position - startCenterPosition;

        float angle = Mathf.Atan2(vector2Velocity.y, vector2Velocity.x);

        // The distance is capped at maxRadius, so the knob stops at the rim while the angle still
        // follows the pointer.
        float magnitude = Mathf.Min(Vector2.Distance(startCenterPosition, data.position), maxRadius);

        // Worked case: a pointer 120 units straight right of the start with maxRadius 50 puts the
        // knob at start plus (50, 0).
        centerJoystick.rectTransform.position = new Vector2(Mathf.Cos(angle) * magnitude, Mathf.Sin(angle) * magnitude) + startCenterPosition;

        // Zeroing the anchored y keeps the knob on its anchor's horizontal line.
        if (lockedCenterY == true)
            centerJoystick.rectTransform.anchoredPosition = new Vector2(centerJoystick.rectTransform.anchoredPosition.x, 0);

        // This is read back from the knob after any Y lock, so each component stays between -1 and
        // 1; the knob at (50, 0) from the start gives (1, 0).
        Vector2 velocity = new Vector2(centerJoystick.rectTransform.position.x - startCenterPosition.x, centerJoystick.rectTransform.position.y - startCenterPosition.y) / maxRadius;


        lastCenterPosition = centerJoystick.rectTransform.localPosition;

        TouchMoved(data, velocity);
    }

    public void OnPointerDown(PointerEventData data)
    {
        TouchBegan(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        centerJoystick.rectTransform.position = startCenterPosition;

        // The knob has already been reset, so the value saved by the most recent drag is passed on
        // instead.
        TouchEnded(data, lastCenterPosition);
    }

    /// <summary>
    /// These do nothing here, so subclasses override only the ones they need.
    /// </summary>
    public virtual void TouchBegan(PointerEventData data) { }
    public virtual void TouchMoved(PointerEventData data, Vector2 axis) { }
    public virtual void TouchEnded(PointerEventData data, Vector3 pos) { }
}
