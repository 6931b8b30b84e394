using UnityEngine;

public class ArrowPointForPermeate : MonoBehaviour
{
    public Sprite sprite;
    private SpriteRenderer arrowRenderer;
    //the initial direction which the arrow faces is pointed to the right
    Vector2 startAngle;

    /// <summary>
    /// Start must have run first, or arrowRenderer is still null.
    /// </summary>
    public void renderPermeateArrow(Vector2 arrowDirection, Vector3 playerPosition) {

        arrowRenderer.sprite = sprite;
        //get angle between start angle and direction of arrow point
        Quaternion dir = Quaternion.AngleAxis(
                                Mathf.Atan2(arrowDirection.y, arrowDirection.x) * Mathf.Rad2Deg - 45f, Vector3.forward);
        
        //rotate the arrow point by that much
        gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, dir, 100);
        
        // set position of arrow
        gameObject.transform.position = playerPosition + Vector3.Normalize(arrowDirection);
    }
    
    void Start()
    {
        startAngle = new Vector2(1, 0);
        arrowRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        
    }
}
