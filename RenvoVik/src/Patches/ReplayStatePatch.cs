/*
 * After the game enters replay state, reapplies the saved deck shape to the replay customizer,
 * which the controller handles through its waiting coroutine.
 */
using GameManagement;
using HarmonyLib;

namespace RenvoVik.Patches
{
    public class ReplayStatePatch
    {
        [HarmonyPatch(typeof(ReplayState), nameof(ReplayState.OnEnter))]
        public static class ReplayStateOnEnterPatch
        {
            private static void Postfix()
            {
                Main.RenvoVikController.UpdateBoardValues(false, true, false);
            }
        }
    }
}
