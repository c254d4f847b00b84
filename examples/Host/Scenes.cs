using UnityEngine;

namespace Host
{
    // The build settings: the scenes the code loads, in order, each with the builder that makes its objects.
    public static class Scenes
    {
        public static void Register()
        {
            Application.bundleIdentifier = "com.example.actiongame";
            Application.productName = "Action Game";
            Engine.SetLayerName(8, "RopeArea");
            Engine.SetLayerName(9, "Pickable2");
            Engine.SetLayerName(10, "Pickable3");
            Engine.RegisterScene("MainMenuScene", MainMenuScene.Build, "MainMenu", "MissionSelection");
            Engine.RegisterScene("GamePlayScene", GamePlayScene.Build, "PlayScene");
        }
    }
}
