/*
 * Action that reports an event, named only by analyticsID, through the shared MatomoConnection
 * instance each time it runs. The per-parameter lists are serialized with the action, but the
 * shown Run sends only the ID. AssignValues does nothing, so analyticsID always comes from its
 * serialized value.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace AC
{
	/*
	 * Sends an event to Unity Analytics
	 */
	[System.Serializable]
	public class ActionAnalyticsSendEvent : Action 
	{
		/*
		 * list of types available
		 */
		public enum AnalyticsParameterType
		{
			String,
			Int,
			Float,
			Bool,
			Variable
		};

		public string analyticsID; //unique name as defined in Analytics template
		public int numParameters = 0;
		public int parameterID = -1;
		public List<string> parameterNames = new List<string> ();
		public List<AnalyticsParameterType> parameterTypes = new List<AnalyticsParameterType>();
		public List<int> parameterIntegers = new List<int>();
		public List<float> parameterFloats = new List<float> ();
		public List<string> parameterStrings = new List<string>();
		public List<bool> parameterBools = new List<bool>();

		public List<VariableLocation> parameterVarLocation = new List<VariableLocation> ();
		public List<int> parameterVarID = new List<int> ();
		public List<int> parameterVarParamID = new List<int> ();
		public List<VariableType> parameterVarType = new List<VariableType> ();

		public ActionAnalyticsSendEvent ()
		{
			this.isDisplayed = true;
			category = ActionCategory.Custom;
			title = "Unity Analytics";
			description = "Sends an event to Unity Analytics.";
		}


		override public void AssignValues (List<ActionParameter> parameters)
		{
		}

		/// <summary>
		/// TrackEvent runs before the isRunning check, so it fires on every call, not only the
		/// first. The first call sets isRunning and the next clears it, and both return 0.
		/// </summary>
		override public float Run ()
		{
			MatomoConnection.Instance.TrackEvent (analyticsID);

			if (!isRunning) {
				isRunning = true;
				return 0;
			}
			else {
				isRunning = false;
				return 0;
			}
		}

	}
}
