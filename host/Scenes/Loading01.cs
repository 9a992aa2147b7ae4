using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The loading screen. Its root survives the load of the target scene (DontDestroyOnLoad)
        /// and is destroyed by UILoadingProgress when the progress tween has finished.
        /// </summary>
        private static void Loading01()
        {
            Bootstrap();
            Kit.MainCamera();
            GameObject root = Kit.Obj("LoadingRoot");
            root.AddComponent<DontDestroyOnLoad>();
            UILoading loading = root.AddComponent<UILoading>();
            loading.processInfoLabel = Kit.Label("InfoLabel", root);
            for (int i = 1; i <= 9; i++)
            {
                loading.progressValue.Add(0.25f * i);
            }

            GameObject panel = Kit.Obj("Panel", root);
            GameObject progressObj = Kit.Obj("Progress", panel);
            UILoadingProgress progress = progressObj.AddComponent<UILoadingProgress>();
            progress.spriteBg = Kit.Sprite("SpriteBg", progressObj).gameObject;
            progress.spriteLine = Kit.Sprite("SpriteLine", progressObj).gameObject;
            progress.progressNodes = Kit.Obj("ProgressNodes", progressObj);
            progress.springPanel = progress.progressNodes.AddComponent<SpringPanel>();
            progress.progressNode = ProgressNode(Kit.Obj("Grid", progress.progressNodes));
            // Awake reads the badge's label, so the badge is active in the scene; the stage it names
            // is filled in only when a passed stage lies ahead.
            progress.missedSprite = Kit.Sprite("Missed", progressObj).gameObject;
            Kit.Label("Label", progress.missedSprite);
            progress.missedLvLabel = Kit.Label("MissedLv", progressObj);
        }

        /// <summary>One node of the progress line: ProgressHead, ProgressStar, ProgressSprite/ProgressLabel.</summary>
        private static GameObject ProgressNode(GameObject parent)
        {
            GameObject node = Kit.Obj("ProgressNode", parent);
            UISprite head = Kit.Sprite("ProgressHead", node, "loading_head");
            TweenScale headTween = head.gameObject.AddComponent<TweenScale>();
            headTween.from = Vector3.one * 0.5f;
            headTween.to = Vector3.one;
            headTween.duration = 0.5f;
            headTween.enabled = false;
            UISprite star = Kit.Sprite("ProgressStar", node, "loading_star0");
            TweenScale starTween = star.gameObject.AddComponent<TweenScale>();
            starTween.from = Vector3.one * 2f;
            starTween.to = Vector3.one;
            starTween.duration = 0.5f;
            starTween.enabled = false;
            UISprite sprite = Kit.Sprite("ProgressSprite", node, "loading_node");
            Kit.Label("ProgressLabel", sprite.gameObject);
            return node;
        }
    }
}
