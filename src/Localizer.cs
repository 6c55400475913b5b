/*
 * Sets a TextMesh on the same object to the localized text for KEY once at start, then removes
 * this component; SetSystemLanguage switches the language manager to the device language when it
 * is supported.
 */
using UnityEngine;
using SmartLocalization;

public class Localizer: MonoBehaviour {

	[SerializeField] private string KEY;

	private void Start(){
		TextMesh tm = GetComponent<TextMesh>();
		if(tm != null)
		{
			tm.text = LanguageManager.Instance.GetTextValue(KEY);
		}
		Destroy(this);
	}
		
	public static void SetSystemLanguage()
	{
        SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();

        if(systemLanguage != null)
            LanguageManager.Instance.ChangeLanguage(systemLanguage);
    }
}
