/*
 * Strange view base class that adds an empty overridable hook and a helper that logs an error and
 * then pauses the editor.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class EvliyaBaseView : View
	{

        protected virtual void AdditionalRequirements()
        {
        }
        protected void LogErrorAndBreak(string errorLog)
		{
			Debug.LogError (errorLog);
			Debug.Break();
		}
	}

}
