/*
 * Makes the joystick float: when a touch begins, its background moves to the touch point, kept
 * inside accessMoveRect, and the drag origin is taken again from the knob. On release the
 * background goes back to where it stood at start. Start runs the base setup, then measures the
 * radius from the background's rect. It looks up the canvas scale through a CanvasScaler found on
 * a MenuInGame object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoveJoystickFloat : MoveJoystick
{
    public RectTransform accessMoveRect;
    public Image bkgJoystick;

    private Vector3 startBkgPosition;

    private CanvasScaler canvasScaler;

    new public void Start()
    {
        base.Start();

        startBkgPosition = bkgJoystick.rectTransform.position;

        // Measuring from the background replaces the radius the base computed from this object's
        // own rect.
        rectTransform = bkgJoystick.GetComponent<RectTransform>();
        maxRadius = (rectTransform.sizeDelta.x * rectTransform.lossyScale.x) / 2.0f;

        MenuInGame menuInGame = GameObject.FindObjectOfType<MenuInGame>();
        if (menuInGame)
        {
            canvasScaler = menuInGame.GetComponent<CanvasScaler>();
        }
    }

    public override void TouchBegan(PointerEventData data)
    {
        Debug.Log("MoveJoystickFloat TouchBegan");

        // This scale converts the area's sizeDelta into screen units; an area 400 wide centred at
        // x 300 with scale 0.5 gives minX 200 and maxX 400.
        float canvasScale = canvasScaler.transform.localScale.x;

        float minX = accessMoveRect.position.x - (accessMoveRect.sizeDelta.x * 0.5f) * canvasScale;
        float maxX = accessMoveRect.position.x + (accessMoveRect.sizeDelta.x * 0.5f) * canvasScale;

        float minY = accessMoveRect.position.y - (accessMoveRect.sizeDelta.y * 0.5f) * canvasScale;
        float maxY = accessMoveRect.position.y + (accessMoveRect.sizeDelta.y * 0.5f) * canvasScale;

        // Clamps the touch into the area, so a touch at x 150 in the case above places the
        // background at x 200.
        float posX = Mathf.Min(Mathf.Max(data.position.x, minX), maxX);
        float posY = Mathf.Min(Mathf.Max(data.position.y, minY), maxY);

         bkgJoystick.rectTransform.position = new Vector3(posX, posY, bkgJoystick.rectTransform.position.z);

        // OnDrag measures from this origin, so it has to be read after the background has moved.
        startCenterPosition = centerJoystick.rectTransform.position;
        lastCenterPosition = Vector2.zero;

        base.TouchBegan(data);
    }

    public override void TouchMoved(PointerEventData data, Vector2 axis)
    {
        Debug.Log("MoveJoystickFloat TouchMoved");
        base.TouchMoved(data, axis);
    }

    public override void TouchEnded(PointerEventData data, Vector3 pos)
    {
        Debug.Log("MoveJoystickFloat TouchEnded");
        bkgJoystick.rectTransform.position = startBkgPosition;

        base.TouchEnded(data, pos);
    }
}
