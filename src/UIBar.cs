using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shrinks this rect by the missing fraction of a value. It needs a parent and a grandparent
/// RectTransform.
/// </summary>
public abstract class UIBar : MonoBehaviour
{
    // Transforms to be changed upon valid use
    private RectTransform parentparent;
    private RectTransform parent;
    private RectTransform rect;

    // Height and Width constants of the bars
    private const int height = 50;
    private const int width = 400;

    // Abstract methods to get the datas that the bar needs
    protected abstract float GetData();
    protected abstract float GetMaxData();
    protected abstract int GetTop();

    // Start is called before the first frame update
    void Start()
    {
        parentparent = transform.parent.parent.gameObject.GetComponent<RectTransform>();
        parent = transform.parent.gameObject.GetComponent<RectTransform>();
        rect = gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Readjust the whole bar assembly to keep it in the top left corner in case of
        // aspect ratio changes
        parentparent.offsetMin = new Vector2(10, Screen.height-10-height-GetTop());
        // With the grandparent's anchors stretched over the screen, it stays 400 wide and 50 high
        // at 10 px from the top left. At 1920 wide, the right offset is 400-1920+10 = -1510, so
        // the right edge sits at 410.
        parentparent.offsetMax = new Vector2(width-Screen.width+10, -10-GetTop());
        // Adjust the rect of the internal bar according to the current data val over max
        rect.offsetMax = new Vector2(-(parent.rect.width)*(GetMaxData()-GetData())/GetMaxData(), rect.offsetMax.y);
    }
}
