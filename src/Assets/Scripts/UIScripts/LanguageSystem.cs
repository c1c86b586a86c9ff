using UnityEngine;
using UnityEngine.UI;

// Shows the name of the chosen language in Settings.
public class LanguageSystem : MonoBehaviour {

	public Text langNameText;

	public void setLangName(int lang){
		// lang indexes GetAllLanguages as in StartScript.changeLanguage; outside the list it
		// throws.
		langNameText.text = I2.Loc.LocalizationManager.GetAllLanguages () [lang];
	}
}
