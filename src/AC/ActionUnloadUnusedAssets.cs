/*
 * Action that asks Unity to unload unused assets, which starts when parameters are assigned rather
 * than in Run. Run only toggles isRunning, so the action does no other work.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AC
{
    [System.Serializable]
    public class ActionUnloadUnusedAssets : Action
    {

        public int parameterID = -1;

        public ActionUnloadUnusedAssets()
        {
            this.isDisplayed = true;
            category = ActionCategory.Custom;
            title = "ActionUnloadUnusedAssets";
            description = "Unloads unused assets.";
        }


        /// <summary>
        /// Starts unloading before Run, and Run does not wait for the unload to complete.
        /// </summary>
        override public void AssignValues(List<ActionParameter> parameters)
        {
            Resources.UnloadUnusedAssets();
        }


        /// <summary>
        /// Both branches return 0; the first call sets isRunning and the next clears it.
        /// </summary>
        override public float Run()
        {


            if (!isRunning)
            {
                isRunning = true;

                return 0;

            }
            else
            {
                isRunning = false;
                return 0;
            }

        }

    }
}
