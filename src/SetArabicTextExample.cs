/*
 * Shows the raw text next to its ArabicFixer.Fix result, with tashkeel and Hindu numerals off, for
 * comparison.
 */
using UnityEngine; 
using ArabicSupport;

public class SetArabicTextExample : MonoBehaviour 
{
	public string text;
	
	void Start () 
	{
		gameObject.GetComponent<GUIText>().text = "This sentence (wrong display):\n"+text+"\n\nWill appear correctly as:\n"+ArabicFixer.Fix(text,false,false);
	}
	
	
	void Update () 
	{
	
	}
}
