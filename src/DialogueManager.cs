/*
 * Shows queued styled messages one at a time in an on-screen box, revealing each one character by
 * character. Other code calls the static Add to enqueue a FormatString. Update reveals the front
 * message at a fixed rate, holds it a few seconds once complete, then dequeues it. The two parent
 * images and the text are shown only while the queue is non-empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Static so Add works without an instance reference; Start replaces it with an empty queue.
    /// </summary>
    static Queue<FormatString> dialogues;
    Text text;
    GameObject pp;
    GameObject p;
    float time;
    bool visible;
    const int speed  = 20;
    const float wait = 3f;
    RectTransform parentparent;
    const int width = 500, height = 150;

    // Start is called before the first frame update
    void Start()
    {
        dialogues = new Queue<FormatString>();
        text = GetComponent<Text>();
        p = transform.parent.gameObject;
        pp = p.transform.parent.gameObject;
        time = 0;
        visible = false;
        parentparent = transform.parent.parent.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // The box is re-laid out every frame from the screen size. On a 1920-wide screen the
        // offsets are 460 and -460, which with full-screen anchors gives a box 1000 wide, 150 high
        // and 20 above the bottom.
        parentparent.offsetMin = new Vector2(((Screen.width / 2) - width), 20);
        parentparent.offsetMax = new Vector2(width - (Screen.width / 2), (height + 20) - Screen.height);

        if (dialogues.Count > 0)
        {
            if (!visible)
            {
                pp.GetComponent<Image>().enabled = true;
                p.GetComponent<Image>().enabled = true;
                text.enabled = true;
                visible = true;
            }
            // Dividing by timeScale counts real seconds, so the reveal keeps its pace when the
            // game runs at 0.5; while timeScale is 0 it stops.
            time += Time.timeScale == 0 ? 0 : Time.deltaTime / Time.timeScale;
            text.text = dialogues.Peek().Substring(Mathf.RoundToInt(time * speed));
            // A 40-character message is fully shown after 2 s and dequeued once more than 5 s have
            // passed.
            if (time * speed > dialogues.Peek().Length() + wait * speed)
            {
                dialogues.Dequeue();
                time = 0;
            }
        }
        else if (visible)
        {
            pp.GetComponent<Image>().enabled = false;
            p.GetComponent<Image>().enabled = false;
            text.enabled = false;
            text.text = "";
            time = 0;
            visible = false;
        }
    }

    public static void Add(FormatString dialogue)
    {
        dialogues.Enqueue(dialogue);
    }
}
