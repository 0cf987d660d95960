/*
 * Action that halts the player character and then waits once for defaultPauseTime before it
 * finishes.
 */
using UnityEngine;


namespace AC
{
    /*
     * Allow the player's hero to be stopped.
     */
    [System.Serializable]
    public class ActionStopPlayer : Action
    {
        public ActionStopPlayer()
        {
            isDisplayed = true;
            category = ActionCategory.Custom;
            title = "Stop hero";
            description = "This will stop the hero.";
        }

        /// <summary>
        /// Halt(true) runs on every call. The first call returns defaultPauseTime as a wait, and
        /// the following call clears isRunning and returns 0.
        /// </summary>
        override public float Run()
        {
            KickStarter.player.Halt(true);

            if (!isRunning)
            {
                isRunning = true;
                return defaultPauseTime;
            }
            else
            {
                isRunning = false;
                return 0;
            }
        }
    }
}
