/*
 * Localizes text on startup. Every child Text, including inactive ones, has its current text used
 * as a lookup key in the injected localization manager and replaced by the result. Literal
 * backslash-n sequences in that result become real line breaks.
 */
using System;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Localize : strange.extensions.mediation.impl.View {
	[Inject]
	public net.fendenor.mobile.localization.ILocalizationManager localizationManager { get; set; }

	protected override void Start() {
		base.Start();

		Text[] textObjects = GetComponentsInChildren<Text>(true);
		foreach (var textObject in textObjects) {
			textObject.text = ReplaceNewLineChar( localizationManager.GetLocalizedString(textObject.text) );
		}
	}

	private string ReplaceNewLineChar(string str) {
		// Turns the two-character sequence backslash-n into a newline character, for example
		// "a\\nb" becomes two lines.
		return str.Replace("\\n", '\n'.ToString());
	}
}
