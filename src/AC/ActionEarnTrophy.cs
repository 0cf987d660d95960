/*
 * Action that unlocks a trophy through TrophyManager's shared instance. The ID it passes is held
 * in timeToPause, which a linked action parameter can override.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AC
{
    [System.Serializable]
    public class ActionEarnTrophy : Action
    {
        public int timeToPause;
        public int parameterID = -1;


        public ActionEarnTrophy()
        {
            isDisplayed = true;
            category = ActionCategory.Custom;
            title = "ActionEarnTrophy";
            description = "Unlocks a trophy on GameJolt.";
        }


        /// <summary>
        /// If a parameter matches parameterID, its integer replaces timeToPause, and negatives are
        /// clamped, so -3 becomes 0.
        /// </summary>
        override public void AssignValues(List<ActionParameter> parameters)
        {
            timeToPause = AssignInteger(parameters, parameterID, timeToPause);
            timeToPause = Mathf.Max(0, timeToPause);
        }


        /// <summary>
        /// Returns 0 without setting isRunning, so the action does all its work in one call.
        /// </summary>
        override public float Run()
        {
            TrophyManager.instance.EarnTrophy(timeToPause);
            Debug.Log("Earning Trophy: " + timeToPause);
            return 0;
        }

  
    }
}
