using UnityEngine; 
using ArabicSupport;
public class Fix3dTextCS : MonoBehaviour
{
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;
    // Use this for initialization
    void Start()
    {

        // The two flags are passed straight to ArabicFixer.Fix and take effect only here, once, at
        // Start.
        gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
