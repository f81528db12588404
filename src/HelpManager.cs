/*
 * Shows localized help text by index; the last enabled instance is the static target, so ShowHelp
 * needs one enabled and a valid index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
	public List<hlp> helps = new List<hlp>();
	public Text text;
	private static HelpManager instance;

	[System.Serializable]
	public class hlp
	{
		public string text;
	}

	private void OnEnable()
	{
		instance = this;
	}

	public static void ShowHelp(int helpId)
	{
		instance.text.text = I2.Loc.ScriptLocalization.Get(instance.helps[helpId].text);
	}
}
