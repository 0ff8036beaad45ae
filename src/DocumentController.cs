/*
 * Lets the player drag a document with the mouse and dismiss it by dropping it onto a trigger
 * area, after which the flashback manager is told and the document snaps back to its start
 * position. Dragging stores a target point that Update eases toward each frame. The Delete flag,
 * set on entering the trigger and cleared on exiting it, decides whether release closes the
 * document and tints it red during the drag.
 */
using UnityEngine;

public class DocumentController : MonoBehaviour
{
    public FlashbackManager Manager;
    Vector3 basePos;
    private Vector3 screenPoint;
    private Vector3 offset;
    Vector3 LastCursorPosition;
    bool IsDragging;

    public SpriteRenderer Doc;

    bool Delete;
    // Start is called before the first frame update
    void Start()
    {
        basePos = gameObject.transform.position;
        LastCursorPosition = transform.position;
    }

    private void OnMouseDown()
    {
        Cursor.lockState = CursorLockMode.Confined;
        LastCursorPosition = transform.position;
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // The offset keeps the grab point under the cursor so the document does not jump to centre
        // on the mouse; screenPoint.z keeps the conversion at the document's depth.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        IsDragging = true;
    }

    void OnMouseDrag()
    {

        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        LastCursorPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;

        if (Delete)
        {
            Doc.color = new Color(1, 0.8f, 0.8f, 1);
        }
        else
        {
            Doc.color = Color.white;
        }
    }
    void OnMouseUp()
    {
        Cursor.lockState = CursorLockMode.None;
        IsDragging = false;
        if (Delete)
        {
            CloseDocumentFunction();
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        Delete = true;
        if (!IsDragging)
        {
            CloseDocumentFunction();
        }


    }

    void OnTriggerExit2D(Collider2D collision)
    {
        Delete = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (IsDragging)
        {
            LastCursorPosition = new Vector3(LastCursorPosition.x, LastCursorPosition.y, transform.position.z);
            // Covers 20% of the remaining gap each frame, with z pinned to the current depth.
            transform.position = Vector3.Lerp(transform.position, LastCursorPosition, 0.2f);
        }
    }

    void CloseDocumentFunction()
    {
        Doc.color = Color.white;
        Manager.CloseDocument();
        transform.position = basePos;
    }
}
