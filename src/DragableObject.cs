using UnityEngine;
using UnityEngine.EventSystems;

public class DragableObject : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler{
    //拖拽时 
    public void OnDrag(PointerEventData eventData){
        Vector3 Targetpos = transform.localPosition;
        // The mouse is taken into the parent's space, so only the vertical position follows the
        // pointer, whatever the parent's offset and the canvas's scale.
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform.parent, Input.mousePosition, eventData.pressEventCamera, out localPoint);
        Targetpos.y = localPoint.y;
        transform.localPosition = Targetpos;
    }

    //指针按下时
    public void OnPointerDown(PointerEventData eventData){
        transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
    }
    //指针弹起时
    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = new Vector3(1, 1, 1);
    }
}
