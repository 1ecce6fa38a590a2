/*
 * Builds the chapter map scene on the shared basics and the menu's effects object. A MonoUtils
 * node holds the chapter button template, which switches to classic mode and opens build index 4,
 * the "Main" scene in Scenes.Register. A WorldController gets the map's RectTransform, a
 * ScrollRect, and a vertical group inside it that stacks chapters 200 units apart.
 */
using CoreGameWords;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The chapter map (build index 2, "WorldMap"): WorldController adds one chapter button per
    /// chapter of the current world.
    /// </summary>
    public static class MapScene
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Basics();
            MenuScene.Effects();

            MonoUtils utils = Host.Build.Node<MonoUtils>("MonoUtils");
            utils.levelButton = Engine.NewPrefab("Chapter");
            utils.levelButton.AddComponent<RectTransform>();
            utils.levelButton.AddComponent<Button>();
            utils.levelButton.AddComponent<ButtonChangeGameMode>().changeToMode = GameController.GAME_MODE.CLASSIC;
            utils.levelButton.AddComponent<ButtonPlay>().gotoIndex = 4;

            GameObject map = Host.Build.Node("Map", canvas);
            WorldController world = Host.Build.Node<WorldController>("WorldController", map);
            world.mainUI = map.AddComponent<RectTransform>();
            // The Scroll node's own RectTransform is the scroll content, and the Chapters group
            // sits inside it as the main content.
            world.scrollRect = Host.Build.Node<ScrollRect>("Scroll", map);
            world.scrollContent = world.scrollRect.gameObject.AddComponent<RectTransform>();
            world.contentGroup = Host.Build.Node<VerticalLayoutGroup>("Chapters", world.scrollRect.gameObject);
            world.contentGroup.spacing = 200f;
            world.mainContent = world.contentGroup.gameObject.AddComponent<RectTransform>();
            Host.Build.Node<Button>("Home", map).gameObject.AddComponent<ButtonPlay>();

            ButtonDialogShow slot = Host.Build.Node<ButtonDialogShow>("ChapterSlot", map);
            slot.dialogType = DialogType.SlotChapter;
            // The listener names OnClick as a string, so a renamed method on ButtonDialogShow
            // would not be caught at compile time.
            slot.gameObject.AddComponent<Button>().onClick.AddPersistentListener(slot, "OnClick");
        }
    }
}
