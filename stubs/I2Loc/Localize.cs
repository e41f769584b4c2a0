// Stand-in for I2 Localization's Localize component (the rest of I2.Loc is in src/I2Loc):
// SetTerm writes prefix + translation + suffix into the text component of its own object.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public enum TermModification
		{
			DontModify,
			ToLower
		}

		public string mTerm = string.Empty;
		public string TermPrefix = string.Empty;
		public string TermSuffix = string.Empty;
		public TermModification PrimaryTermModifier;

		public string Term
		{
			get => mTerm;
			set => SetTerm(value);
		}

		public void SetTerm(string primary)
		{
			mTerm = primary;
			string translation = LocalizationManager.GetTranslation(primary);
			if (PrimaryTermModifier == TermModification.ToLower) translation = translation.ToLower();
			string value = TermPrefix + translation + TermSuffix;

			TMP_Text textMeshPro = GetComponent<TMP_Text>();
			if (textMeshPro != null)
			{
				textMeshPro.text = value;
				return;
			}
			Text text = GetComponent<Text>();
			if (text != null) text.text = value;
		}
	}

	public static class LocalizationManager
	{
		public static string CurrentLanguage = "English";

		public static bool HasLanguage(string language) => language == "English";

		/// <summary>Only the English source is here, and it is the term itself.</summary>
		public static string GetTranslation(string term) => term;
	}
}
