using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The guide cartoons: ScenarioLogic on the root, cartoon 1 (PlayAnimation), the cartoons of
        /// guides 2 and 3 (PlayAnimations), and the guide dialog. Each cartoon's last frame sends
        /// PlayFinish, as its animation event does.
        /// </summary>
        private static void Scenario()
        {
            Bootstrap();
            GameObject root = Kit.Obj("ScenarioRoot");
            ScenarioLogic logic = root.AddComponent<ScenarioLogic>();
            Kit.Obj("ScenarioCamera", root).AddComponent<Camera>();

            GameObject cartoon1 = Kit.Obj("Cartoon1", root);
            logic.animator1_1 = Cartoon(cartoon1, "Cartoon1_1");
            PlayAnimation play = cartoon1.AddComponent<PlayAnimation>();
            play.animationName = "Cartoon1_1";

            GameObject cartoons = Kit.Obj("Cartoons", root);
            logic.animationNames = new List<string> { "Cartoon2_1", "Cartoon2_2", "Cartoon3_1", "Cartoon3_2", "Cartoon3_3" };
            logic.animators = Cartoon(cartoons, logic.animationNames.ToArray());
            cartoons.AddComponent<PlayAnimations>();

            logic.rookieGuideDialog = GuideDialog(root);
        }

        /// <summary>An Animator with one idle state and a cartoon state a name, each ending in PlayFinish.</summary>
        private static Animator Cartoon(GameObject go, params string[] names)
        {
            Animator animator = go.AddComponent<Animator>();
            animator.AddState("Idle", 1f, true);
            foreach (string name in names)
            {
                animator.AddState(name, 3f, false, "Idle");
                animator.AddEvent(name, 1f, "PlayFinish");
            }
            animator.enabled = false;
            return animator;
        }

        /// <summary>RookieGuideDialog: Spritebg (tapped to close) with contentLabel and iconSprite.</summary>
        private static RookieGuideDialog GuideDialog(GameObject parent)
        {
            GameObject dialog = Kit.Obj("RookieGuideDialog", parent);
            RookieGuideDialog guide = dialog.AddComponent<RookieGuideDialog>();
            GameObject bg = Kit.Button("Spritebg", dialog);
            Kit.Label("contentLabel", bg);
            Kit.Sprite("iconSprite", bg);
            return guide;
        }
    }
}
