using UnityEngine;
using UnityEngine.EventSystems;

public class DragableObject : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler{
    //拖拽时 
    public void OnDrag(PointerEventData eventData){
        Vector3 Targetpos = transform.localPosition;
        // Screen-space mouse y is written straight into local y, so only the vertical position
        // follows the pointer.
        Targetpos.y = Input.mousePosition.y;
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
