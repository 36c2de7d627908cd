// TestScene: the world (TestScene.World.cs), the HUD, the pause menu (TestScene.Menu.cs) and the
// inventory (TestScene.Inventory.cs).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject player, playerCamera, hud;
    static Transform prefabs;

    static void BuildTestScene()
    {
        prefabs = PrefabRoot();
        hud = Make("HUD", null, typeof(RectTransform));
        BuildWorld();
        BuildHud();
        BuildMenu();
        BuildInventory();
        Sun(new Vector3(20, 60, 0));
        GameObject debug = Make("Debug", null, typeof(DebugTextUpdater));
        Field(debug.GetComponent<DebugTextUpdater>(), "debugText", Label("Debug Text", hud.transform));
        EventSystemObject();
    }

    static void BuildHud()
    {
        PlayerInfo info = player.GetComponent<PlayerInfo>();
        Field(info, "TopRightText", Label("Top Right Text", hud.transform));
        Field(info, "TopRightName", Label("Top Right Name", hud.transform));
        Field(info, "healthRect", Make("Health Bar", hud.transform, typeof(RectTransform)).GetComponent<RectTransform>());
        Field(info, "shieldRect", Make("Shield Bar", hud.transform, typeof(RectTransform)).GetComponent<RectTransform>());
        Field(info, "radial", Shader.Find("UI/Radial"));
        foreach (string stat in new[] { "hunger", "thirst", "radiation", "stamina", "hazard" })
            Field(info, stat + "Image", Make(char.ToUpper(stat[0]) + stat.Substring(1) + " Radial", hud.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>());
        Field(info, "hazardText", Label("Hazard Text", hud.transform));
        info.getText = Label("Get Text", hud.transform);
        Label("Input Icons", hud.transform);
    }
}
