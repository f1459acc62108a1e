/*
 * After the game enters play state, reapplies the saved deck shape to the play customizer through
 * RenvoVikController.
 */
using GameManagement;
using HarmonyLib;

namespace RenvoVik.Patches
{
    public class PlayStatePatch
    {
        [HarmonyPatch(typeof(PlayState), nameof(PlayState.OnEnter))]
        public static class PlayStateOnEnterPatch
        {
            private static void Postfix()
            {
                Main.RenvoVikController.UpdateBoardValues(true, false, false);
            }
        }
    }
}
