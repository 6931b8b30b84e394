/*
 * When the player enters this trigger, builds one styled dialogue from parallel inspector arrays
 * and queues it. The object then destroys itself, so the dialogue is queued only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTriggerWall : MonoBehaviour
{
    public string[] TextBoxContents;
    public bool[] bold;
    public bool[] italic;
    public int[] fontSize;
    public string[] color;
    public FormatString hi;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            FormatString f = new FormatString();
            // Each index i forms one segment, so bold, italic, fontSize and color need at least as
            // many entries as TextBoxContents.
            for(int i = 0; i < TextBoxContents.Length; i++)
            {
                f.Add(TextBoxContents[i], bold[i], italic[i], fontSize[i], color[i]);
            }
            DialogueManager.Add(f);
            Destroy(gameObject);
        }
    }

}
